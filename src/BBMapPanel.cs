using UnityEngine;

/// <summary>
/// The map under BBBigMap: puts the player's marker at the character's last map position and
/// moves itself so the marker sits at its parent's centre. The marker is a child of this object.
/// </summary>
public class BBMapPanel : MonoBehaviour {

	Vector2 mapPosition;

	void panelWillAppear() {
		mapPosition = BBGameController.instance.character.mapPosition;
	}

	void panToPosition( GameObject marker ) {
		marker.transform.localPosition = new Vector3( mapPosition.x , mapPosition.y , marker.transform.localPosition.z );
		transform.localPosition = new Vector3( -mapPosition.x , -mapPosition.y , transform.localPosition.z );
	}
}

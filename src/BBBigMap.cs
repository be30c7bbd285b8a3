/*
 * Shows and hides a full-screen map made of a backdrop, the map canvas and an exit button. On
 * showing, it tells its children the panel is appearing and, 0.1 seconds later, asks them to pan
 * to the player marker.
 */
using UnityEngine;

public class BBBigMap : MonoBehaviour {
	public GameObject blackFlag;
	public GameObject imageCanvas;
	public GameObject playerPoint;
	public GameObject exitButton;
		
	private void Start() {
		doCloseMap();
	}

	public void showMap() {
		blackFlag.SetActive(true);
		imageCanvas.SetActive(true);
		exitButton.SetActive(true);
		gameObject.BroadcastMessage("panelWillAppear", SendMessageOptions.DontRequireReceiver);

		Invoke("SnapTo", 0.1f);
	}

	public void SnapTo() {
		gameObject.BroadcastMessage("panToPosition", playerPoint, SendMessageOptions.DontRequireReceiver);
	}

	public void doCloseMap() {
		blackFlag.SetActive(false);
		imageCanvas.SetActive(false);
		exitButton.SetActive(false);
	}
}

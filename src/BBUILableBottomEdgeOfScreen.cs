/*
 * After waiting one frame, sets this object's local y to the bottom of the orthographic camera's
 * view plus positionOffset; e.g. a size of 384 and an offset of 50 give y = -334.
 */
using UnityEngine;

public class BBUILableBottomEdgeOfScreen : MonoBehaviour {
	public Camera renderingCamera;
	
	public float positionOffset = 50f;

	// Use this for initialization
	void Start () {
		BBAnimationHelper.playOnNextFrame(this,() => {
			float halfViewHeight = renderingCamera.orthographicSize;
			Vector3 newPosition = this.transform.localPosition;
			newPosition.y = halfViewHeight * -1;
			newPosition.y += positionOffset;
			this.transform.localPosition = newPosition;
		});
		
	}
	
}

using UnityEngine;

public class BBStandaloneButton : MonoBehaviour {

	public Camera raycastCamera;
	public LayerMask cullingMask;
	private RaycastHit hit = new RaycastHit();

	/// <summary>
	/// A single-finger touch end takes the release; the mouse release that a touch also emulates in
	/// that frame is not counted again.
	/// </summary>
	public void Update () {
		if(Input.touchCount==1){
			if(Input.GetTouch(0).phase == TouchPhase.Ended){
				if(Physics.Raycast(raycastCamera.ScreenPointToRay(Input.GetTouch(0).position), out hit, float.PositiveInfinity, cullingMask.value)){
					didHit(hit.transform.gameObject);
				}
			}
		}
		else if(Input.GetMouseButtonUp(0)){
			if(Physics.Raycast(raycastCamera.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, cullingMask.value)){
				didHit(hit.transform.gameObject);
			}
		}
	}

	public void didHit(GameObject hitObject){
		// Only hits on this exact object count; a hit on a child collider is ignored.
		if(hitObject != this.gameObject) {return;}
		this.gameObject.SendMessage("doTouchUp", SendMessageOptions.DontRequireReceiver);
	}
}

using UnityEngine;

public class BBStandaloneButton : MonoBehaviour {

	public Camera raycastCamera;
	public LayerMask cullingMask;
	private RaycastHit hit = new RaycastHit();

	/// <summary>
	/// A single-finger touch end and a mouse release can both fire in one frame, sending doTouchUp
	/// twice.
	/// </summary>
	public void Update () {
		if(Input.touchCount==1){
			if(Input.GetTouch(0).phase == TouchPhase.Ended){
				if(Physics.Raycast(raycastCamera.ScreenPointToRay(Input.GetTouch(0).position), out hit, float.PositiveInfinity, cullingMask.value)){
					didHit(hit.transform.gameObject);
				}
			}
		}
		if(Input.GetMouseButtonUp(0)){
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

/*
 * Slides the perp list and detail panels sideways when the show and hide notifications arrive.
 * Start sets the distance to two screen widths and parks the detail panel that far to the right.
 * Show moves the list left by the distance and the detail to zero, and hide reverses both moves.
 * isMoving ignores a second request until the lerp's completion callback clears it.
 */
using UnityEngine;

public class BBPerpSlider : MonoBehaviour {

	bool isMoving;
	
	public GameObject perpListObject;
	public GameObject perpDetailObject;

	public float movementDistance = 2048f;
	
	void Start () {
		
		
		movementDistance = 2f * BBOrientationController.screenWidth;
		
		
		
		Vector3 detailPos = Vector3.zero;
		detailPos.x = movementDistance;
		perpDetailObject.transform.localPosition = detailPos;
		
		BBNotificationServer.instance.addObserver( gameObject , "BBShowPerpDetail" );
		BBNotificationServer.instance.addObserver( gameObject , "BBHidePerpDetail" );
		
	}
	


	public void BBShowPerpDetail() {
		if( isMoving == true )
			return;
		isMoving = true;
		
		Vector3 listDest = Vector3.zero;
		listDest.x -= movementDistance;
		
		Vector3 detailDest = Vector3.zero;
		
		BBAnimationHelper.lerpMe( 0.5f , 
		(float lerpValue )=> {
			// Each step lerps from the current position rather than a fixed start, so the panels
			// ease toward their destinations.
			perpListObject.transform.localPosition = Vector3.Lerp(perpListObject.transform.localPosition , listDest , lerpValue );
			perpDetailObject.transform.localPosition = Vector3.Lerp( perpDetailObject.transform.localPosition , detailDest , lerpValue );
		} ,
		() => {isMoving = false;} );
		
	}
	
	public void BBHidePerpDetail() {
		if( isMoving == true )
			return;
		isMoving = true;
		
		Vector3 listDest = Vector3.zero;
		
		Vector3 detailDest = Vector3.zero;
		detailDest.x = movementDistance;
		BBAnimationHelper.lerpMe( 0.5f , 
		(float lerpValue )=> {
			perpListObject.transform.localPosition = Vector3.Lerp(perpListObject.transform.localPosition , listDest , lerpValue );
			perpDetailObject.transform.localPosition = Vector3.Lerp( perpDetailObject.transform.localPosition , detailDest , lerpValue );
		} ,
		() => {isMoving = false;} );
		
	}
	

}

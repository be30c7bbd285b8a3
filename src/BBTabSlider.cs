/*
 * Slides a tab button between its placed position and a parking spot movementDistance higher in
 * world y, in response to show, hide and toggle notifications. Start parks the tab, so it begins
 * hidden with areShowing false. Each animation runs as a coroutine and broadcasts updateMe to the
 * tab's children every frame so they refresh while it moves.
 */
using UnityEngine;
using System.Collections;

public class BBTabSlider : MonoBehaviour {

	public GameObject tabButton;
	public float duration = 0.5f;
	public float movementDistance = 150;
	public float animFPS = 30;
	
	private Vector3 tabShowingPosition;
	private Vector3 tabParkingPosition;
	private bool areShowing;
	
	// Use this for initialization
	void Start () {
		tabShowingPosition = tabButton.transform.position;
		tabParkingPosition = tabShowingPosition;
		// Example: a tab placed at y 40 with the default distance of 150 parks at y 190.
		tabParkingPosition.y += movementDistance;
		tabButton.transform.position = tabParkingPosition;
		tabButton.BroadcastMessage ("updateMe",SendMessageOptions.DontRequireReceiver);
		
		BBNotificationServer.instance.addObserver( gameObject, "BBHideTabButtons" );
		BBNotificationServer.instance.addObserver( gameObject, "BBShowTabButtons" );
		BBNotificationServer.instance.addObserver( gameObject, "BBToggleTabButtons" );
	}
	
	public void BBToggleTabButtons(){
		toggle();
	}
	
	public void BBShowTabButtons(){
		startShow();
	}
	
	public void BBHideTabButtons(){
		startHide();
	}
	
	public void startShow(){
		// Ignores repeat requests; areShowing changes when the animation starts, which ends the
		// other one, so a show and hide never overlap.
		if( areShowing ) return;
		
		StopAllCoroutines();
		areShowing = true;
		StartCoroutine( doShow() );
	}
	
	public void startHide(){
		if( ! areShowing ) return;
		
		StopAllCoroutines();
		areShowing = false;
		StartCoroutine( doHide() );
	}
	
	public void toggle(){
		if( areShowing ){
			startHide();
		} else {
			startShow();
		}
	}
	
	IEnumerator doShow(){
		
		float fStartTime = Time.time;
	    float fLerpLength = duration;
		float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		
		// Each frame moves from the current position toward the target by the elapsed fraction, so
		// the motion eases out; Vector3.Lerp clamps the last fraction above 1 down to 1, which
		// lands the tab exactly on the target before the loop ends.
		while( fCurrLerp <= 1.0f ){
			
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			tabButton.transform.position = Vector3.Lerp( tabButton.transform.position, tabShowingPosition, fCurrLerp );
			tabButton.BroadcastMessage ("updateMe",SendMessageOptions.DontRequireReceiver);
			yield return null;
		}
	}
	
	IEnumerator doHide(){
		
		float fStartTime = Time.time;
	    float fLerpLength = duration;
		float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		
		while( fCurrLerp <= 1.0f ){
			
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			// Uses the same easing as doShow, but moves toward the parking position.
			tabButton.transform.position = Vector3.Lerp( tabButton.transform.position, tabParkingPosition, fCurrLerp );
			tabButton.BroadcastMessage ("updateMe",SendMessageOptions.DontRequireReceiver);
			yield return null;
		}
	}
}

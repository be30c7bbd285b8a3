/*
 * Turns a collider's on-screen rectangle into enter, stay and exit messages sent to a target
 * object. Start projects the collider bounds once through areaCamera and registers the object by
 * notification a quarter second later; BBMouseOverController then calls doMouseOver or doMouseExit
 * every frame.
 */
using UnityEngine;
using System.Collections;

public class BBMouseOverArea : MonoBehaviour {
	
	public string mouseEnterMessage = "doMouseEnter";
	public string mouseExitMessage = "doMouseExit";
	public string mouseStayMessage = "doMouseStay";
	public float stayDelay = 10;
	public Camera areaCamera;
	public Rect screenArea;
	public GameObject target;
	
	private bool isMouseOver;
	// Use this for initialization
	void Start () {
		if( target == null ){
			target = gameObject;
		}
		getScreenArea(true);
		Invoke("registerArea", 0.25f);
		
	}

	/// <summary>
	/// Sends the stay message once, stayDelay seconds after the mouse enters, unless an exit stops
	/// it first.
	/// </summary>
	IEnumerator mouseStay() {
		
		yield return new WaitForSeconds( stayDelay );
		target.SendMessage( mouseStayMessage, SendMessageOptions.DontRequireReceiver );
		
	}
	
	public void registerArea(){
		BBNotificationServer.instance.postNotification( "BBRegisterMouseArea", gameObject );
	}
	
	public Rect getScreenArea( bool resetArea ){
		if( resetArea && collider != null ){
			Vector3 min = areaCamera.WorldToScreenPoint( collider.bounds.min );
			Vector3 max = areaCamera.WorldToScreenPoint( collider.bounds.max );
			// Built from the projected min and max corners of the bounds; without a collider the
			// stored rectangle is returned unchanged.
			screenArea = new Rect( min.x, min.y, max.x - min.x, max.y - min.y );
		}
		return screenArea;
	}
	
	public void doMouseOver(){
		if( isMouseOver == false ){
			target.SendMessage( mouseEnterMessage, SendMessageOptions.DontRequireReceiver );
			isMouseOver = true;
			// Started by name because StopCoroutine with a string only stops coroutines that were
			// started with the string form.
			StartCoroutine("mouseStay");
		}
	}
		
	public void doMouseExit(){
		if( isMouseOver ){
			isMouseOver = false;
			target.SendMessage( mouseExitMessage, SendMessageOptions.DontRequireReceiver );
			StopCoroutine("mouseStay");
		}
	}
}

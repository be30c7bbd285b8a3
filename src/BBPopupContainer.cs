/*
 * Manages a popup's lifetime: a close request or a used bookmark asks frameCamera to start the
 * unpop animation, and when the unpopDidFinish notification arrives the popup clears its sprites,
 * destroys itself and announces that it closed.
 */
using UnityEngine;

public class BBPopupContainer : MonoBehaviour {
	
	public GameObject frameCamera;
	public GameObject backingCamera;
	
	// Use this for initialization
	void Start () {
		BBNotificationServer.instance.addObserver( gameObject, "unpopDidFinish" );
		BBNotificationServer.instance.addObserver( gameObject, "bookmarkUsed" );
	}
	
	public void bookmarkUsed(){
		frameCamera.SendMessage( "startUnpop", gameObject, SendMessageOptions.DontRequireReceiver );
	}

	public void closePopup(){
		frameCamera.SendMessage( "startUnpop", gameObject, SendMessageOptions.DontRequireReceiver );
	}
	
	public void unpopDidFinish(){
		
		BroadcastMessage("deleteSprite", SendMessageOptions.DontRequireReceiver);
			
		gameObject.SetActive( false );
		// Destroy takes effect after the current frame, so the notifications below still post.
		Destroy(gameObject);
		
		BBNotificationServer.instance.postNotification( "BBPopupDidClose" );
		BBNotificationServer.instance.postNotification( "BBCloseBackingPanel" );
		
	}
}

/*
 * Posts a named notification either on press down or, after a 0.1 second delay, on click, as
 * chosen by notifyOnDown.
 */
using UnityEngine;

public class BBNotificationAction : MonoBehaviour {

	public string notification = "BBToggleMute";
	public bool notifyOnDown = false;

	void OnClick () {
		if(notifyOnDown){
			return;
		}
		this.Invoke("doNotify", 0.1f);
	}

	void OnPress(bool pressed){
		if(!notifyOnDown){
			return;
		}
		if(!pressed){
			return;
		}
		doNotify();
	}

	void doNotify(){
		BBNotificationServer.instance.postNotification(notification);
	}
}

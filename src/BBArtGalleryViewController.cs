/*
 * Tells child components to refresh through updateDisplay at late load and on every enable;
 * children without that method are ignored.
 */
using UnityEngine;

public class BBArtGalleryViewController : MonoBehaviour {

	public void Start() {
		BBNotificationServer.instance.registerForLateLoad( gameObject );
	}

	public void lateLoad() {
		BroadcastMessage( "updateDisplay", SendMessageOptions.DontRequireReceiver );
	}

	public void OnEnable() {
		BroadcastMessage( "updateDisplay", SendMessageOptions.DontRequireReceiver );
	}

}

using UnityEngine;

/// <summary>
/// Sits on a BBPopupContainer's frameCamera: shrinks the container away, then posts
/// "unpopDidFinish" so the container closes.
/// </summary>
public class BBPopupFrame : MonoBehaviour {

	public void startUnpop( GameObject container ) {
		BBPopupper.lerpUnpop( container.transform );
		Invoke( "finishUnpop" , BBPopupper.popTime );
	}

	void finishUnpop() {
		BBNotificationServer.instance.postNotification( "unpopDidFinish" );
	}
}

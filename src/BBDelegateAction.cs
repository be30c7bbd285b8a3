/*
 * Forwards a touch-up to a configured object by sending it the configured method name. When the
 * lock flag is set, both setters ignore any change.
 */
using UnityEngine;

public class BBDelegateAction : MonoBehaviour {
	public GameObject delegateObject;
	public string delegateAction;
	public bool disallowDelegateChange;

	private void setButtonDelegateObject(GameObject newDelegate) {
		if (disallowDelegateChange) { return; }
		delegateObject = newDelegate;
	}

	private void setButtonDelegateAction(string newAction) {
		if (disallowDelegateChange) { return; }
		delegateAction = newAction;
	}

	private void doTouchUp() {
		if (delegateObject == null || delegateAction == null) {
			return;
		}
		
		delegateObject.SendMessage(delegateAction, SendMessageOptions.DontRequireReceiver);
	}
}

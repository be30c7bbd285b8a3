/*
 * Posts a notification asking the page buttons to hide when clicked.
 */
using UnityEngine;

public class BBHidePageButtonsAction : MonoBehaviour {	
	private void OnClick() {
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
	}	
}

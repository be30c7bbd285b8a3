/*
 * Turns on free-read mode by adding a temporary config entry and posting a font update. The first
 * press only shows an explanation popup whose button does the activation.
 */
using UnityEngine;
using System.Collections;

public class BBFreeChoiceButtonAction : MonoBehaviour {
	private void doTouchUp() {
		if (PlayerPrefs.GetInt("BBHasSeenFreeChoicePopup", 0) == 1) {
			activateFreeChoice();
			return;
		}
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("free choice popup"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("free choice yes"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "activateFreeChoice", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();	
		
		// The flag is saved as soon as the popup is shown, before its button is pressed, so later
		// presses go straight to activation.
		PlayerPrefs.SetInt("BBHasSeenFreeChoicePopup", 1);
	}

	public void activateFreeChoice() {
		Hashtable tempHash = new Hashtable();
		tempHash["freeReadModeActive"] = "YES";
		BBConfigManager.instance.addTempConfigEntries(tempHash);
		BBNotificationServer.instance.postNotification("BBUpdateFont");
	}
}

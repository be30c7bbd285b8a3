/*
 * Places a bookmark for the current character at the current section's display ID if the character
 * has bookmarks left, and otherwise shows a one-button popup saying there are none. After placing
 * one, it posts a slide-in notification and shows a confirmation popup 0.7 seconds later.
 */
using UnityEngine;

public class BBAddBookmarkAction : MonoBehaviour {	
	private void OnClick() {
		// Nothing is posted or used when no bookmarks remain, so the slide-in never plays for an
		// empty stock.
		if (BBGameController.instance.character.hasBookmarks() == false) {
			showNoBookmarksPopup();
			return;
		}

		BBNotificationServer.instance.postNotification("BBSlideInBookmark");
		BBGameController.instance.saveGameController.useNextBookmarkForCharacter(BBGameController.instance.character, BBGameController.instance.section.displayID);
		
		// wait for the bookmark to animate, then say something
		Invoke("showPopup", 0.7f);
	}

	public void showPopup() {
		// Both popups fill the one shared panel, so each call replaces whatever text and buttons
		// it held before.
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("bookmark placed"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("bookmark placed ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "nop", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	public void showNoBookmarksPopup() {
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("bookmarks empty"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("bookmark placed ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "nop", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
}

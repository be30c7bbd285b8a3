/*
 * Shares the current section's tweet text. On iPhone it opens a tweet page with the text escaped
 * into the URL, and elsewhere it shows an unavailable popup.
 */
using UnityEngine;

public class BBTweetAction : MonoBehaviour {

	private void OnClick() {
		string tweetContent = BBGameController.instance.section.tweetContent;

		// Null or empty text does nothing, not even the popup. Escaping turns "Hi there" into
		// "Hi%20there".
		if (tweetContent == null || tweetContent.Length < 1) return;
		if (Application.platform != RuntimePlatform.IPhonePlayer) showNoTwitterPopup();
		else Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(tweetContent));
	}

	public void showNoTwitterPopup() {
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("twitter unavailable alert"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("twitter alert ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "nop", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
}

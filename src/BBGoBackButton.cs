/*
 * Asks the player to confirm, then steps back one section behind a fade. The game state goes back,
 * the image cache is cleared, and the layout is rebuilt for the restored section and flipped,
 * after which the fader's camera is turned off.
 */
using UnityEngine;

public class BBGoBackButton : MonoBehaviour {
	/// <summary>
	/// Set by doGoBack; fadeOutComplete relies on it, so it only works after doGoBack has run.
	/// </summary>
	BBSimpleFader theFader;

	public void OnClick() {
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("go back popup"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("go back yes"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "doGoBack", gameObject);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("go back no"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "nop", gameObject);
		BBUIPopupPanel.sharedPopupPanel. showPopup();
	}

	public void doGoBack() {
		var fader = GameObject.Find("SimpleFader");

		theFader = fader.GetComponent<BBSimpleFader>();
		theFader.target = null;
		theFader.turnOnCamera();
		// The first delegate does the same steps as fadeOutComplete, and the second turns the
		// fader's camera off again.
		theFader.fadeWithActions(() => {
			BBGameController.instance.goBackOneStep();
			BBMasterLayout layout = FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout;
			layout.imageManager.clearCache();
			layout.reflowWithSection(BBGameController.instance.section);
			layout.pageFlipper.doSectionChangeFlip(false);
		}, () => {
			theFader.turnOffCamera();
		});
	}
	
	public void fadeOutComplete() {
		BBGameController.instance.goBackOneStep();
		BBMasterLayout layout = FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout;
		layout.imageManager.clearCache();
		layout.reflowWithSection(BBGameController.instance.section);
		layout.pageFlipper.doSectionChangeFlip(false);

		theFader.target = theFader.gameObject;
		theFader.action = "turnOffCamera";
		theFader.startFadeIn(true);
	}
}

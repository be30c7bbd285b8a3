/*
 * Decides where the start button sends the player after loading the main book and the character. A
 * new player, or a dead one with no placed bookmarks, restarts the book. A dead player with placed
 * bookmarks gets a popup offering the last bookmark or a restart. Anyone else continues at the
 * character's current section. Every scene change waits delay seconds and needs a scene loader in
 * the scene; without one it logs and stops.
 */
using UnityEngine;

public class BBCheckPlayerStateAction : MonoBehaviour {
	public float delay;
	public string restartLevelName = "GamePage";

	public void OnClick() {
		// the main book has to be loaded before the character
		BBGameController.loadMainBook();

		BBGameController.instance.loadCharacter();

		if (BBConfigManager.instance.boolForKey("backgroundMusicOnlyInMenu")) {
			// Music fades out only when the config restricts it to the menus.
			BBNotificationServer.instance.postNotification("BBCrossfadeToNothing");
		}

		if (BBGameController.instance.character.isNewPlayer()) {
			// new player, start at book intro
			restartBook();
			return;
		}
		
		if (BBGameController.instance.deadPlayer()) {
			// dead character with bookmarks
			if (BBGameController.instance.hasPlacedBookmarks()) {
				showBookmarkPopup();
				return;
			}
			
			// dead character without bookmarks, force to start
			restartBook();
			return;
		}

		// or just continue playing..
		BBGameController.instance.loadCurrentCharacterSection();

		BBSceneLoadController loader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		if (loader == null) {
			print("CANNOT FIND SCENE LOADER!!");
			return;
		}
		
		// The continue path loads the fixed "GamePage" scene, whereas a restart loads
		// restartLevelName.
		BBAnimationHelper.playAfterDelay(this, delay, () => loader.loadLevelInBackground("GamePage"));

	}

	/// <summary>
	/// This is also reached by name as the popup's second button action, so it must keep this name.
	/// </summary>
	public void restartBook() { // duplicate for delegate action
		BBGameController.instance.restartBook();
		BBSceneLoadController loader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		if (loader == null) {
			print("CANNOT FIND SCENE LOADER!!");
			return;
		}

		BBAnimationHelper.playAfterDelay(this, delay, () => loader.loadLevelInBackground(restartLevelName));
	}

	public void showBookmarkPopup() {
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("bookmark endgame"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("bookmark endgame goto last"));
		// Button actions are method names sent to this game object, matching gotoLastBookmark and
		// restartBook below.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "gotoLastBookmark", gameObject);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("bookmark endgame restart"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "restartBook", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	public void gotoLastBookmark() {
		BBGameController.instance.loadLastBookmark();
		BBGameController.instance.loadCurrentCharacterSection();

		BBSceneLoadController loader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		if (loader == null) {
			print("CANNOT FIND SCENE LOADER!!");
			return;
		}

		BBAnimationHelper.playAfterDelay(this, delay, () => loader.loadLevelInBackground("GamePage"));
	}
}

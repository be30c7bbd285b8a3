using UnityEngine;

public class BBExtrasButtonAction : MonoBehaviour {
	/// <summary>
	/// Invoked by name; each button's action must match a method on this object.
	/// </summary>
	private void didPressButton () {
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("main menu extras"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 4;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("main menu rules"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "loadRules", gameObject);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("main menu gallery"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "loadGallery", gameObject);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(2, BBConfigManager.instance.stringForKey("main menu achievements"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(2, "loadAchieves", gameObject);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(3, BBConfigManager.instance.stringForKey("main menu lore"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(3, "loadLore", gameObject);

		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	private void loadRules () {
		loadNonGameBook("rules");
	}

	private void loadLore () {
		loadNonGameBook("lore");
	}

	private void loadGallery () {
		// The gallery and the perps find their images in the main book's folders.
		BBGameController.loadMainBook();
		loadScene("artGallery");
	}

	private void loadAchieves () {
		BBGameController.loadMainBook();
		loadScene("achievements");
	}

	/// <summary>
	/// Opens a book that is not the game at its first section on the game page; the reader's
	/// character is loaded but left unchanged by it.
	/// </summary>
	private void loadNonGameBook (string bookName) {
		BBGameController controller = BBGameController.instance;
		controller.book = BBGameController.bookWithName(bookName);
		controller.nonGameBook = true;
		controller.loadCurrentCharacterSection();
		loadScene("GamePage");
	}

	private void loadScene (string sceneName) {
		BBSceneLoadController loader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		loader.loadLevelInBackground(sceneName);
	}
}

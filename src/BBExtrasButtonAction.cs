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
}

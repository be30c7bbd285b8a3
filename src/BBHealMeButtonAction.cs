/*
 * Offers to heal the character with a confirmation popup showing the current life value. On
 * confirmation it waits 0.65 seconds, raises that value by the configured heal amount, and then
 * reports the new value.
 */
using UnityEngine;

public class BBHealMeButtonAction : MonoBehaviour {
	private void doTouchUp() {
		
		BBInventoryItem healthStat = BBGameController.instance.character.firstItemOfType("lifeStat");
		// The "<insert>" marker in the configured text is replaced with the current quantity.
		string popupContents = BBConfigManager.instance.stringForKey("heal popup").Replace("<insert>", "" + healthStat.quantity);
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(popupContents);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("heal yes"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "doHeal", gameObject);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("heal no"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "nop", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	private void doHeal() {
		Invoke("showLastPopup", 0.65f);
	}

	public void showLastPopup() {
		BBInventoryItem lifeStat = BBGameController.instance.character.firstItemOfType("lifeStat");
		int amt = BBConfigManager.instance.intForKey("heal amount");
		// Example: a quantity of 7 and a heal amount of 5 are reset to 12, and the popup below
		// shows 12. Only the first lifeStat item is changed.
		lifeStat.resetQuantity(lifeStat.quantity + amt);

		Debug.Log("heal amount: " + amt);

		Debug.Log("heal amount: " + lifeStat.gameID);

		string popupContents = BBConfigManager.instance.stringForKey("heal completed").Replace("<insert>", "" + lifeStat.quantity);
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(popupContents);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("heal ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "nop", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
}

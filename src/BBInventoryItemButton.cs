using UnityEngine;
using System.Collections;

/// <summary>
/// A button BBInventoryUsable makes for one usable item: it shows the item and, when pressed, asks to
/// use it. Using one takes the quantity down by one and adds the item's book "amount" to its "statID".
/// </summary>
public class BBInventoryItemButton : MonoBehaviour
{
	public UILabel label;
	BBInventoryItem item;

	public void setInventoryItem(BBInventoryItem anItem)
	{
		item = anItem;
		label.text = item.name + " (" + item.quantity + ")";
	}

	void OnClick()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("use item").Replace("<insert>", item.name));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("use item yes"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "useItem", gameObject);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("use item no"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "nop", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	/// <summary>
	/// Will-be-used comes first so a fight can write its vitality to the stat before the item changes it.
	/// </summary>
	public void useItem()
	{
		BBNotificationServer.instance.postNotification("BBItemWillBeUsedNotification");
		BBCharacter character = BBGameController.instance.character;
		Hashtable record = character.book.gameObjectWithID(item.gameID);
		item.resetQuantity(item.quantity - 1);
		character.pickupItemWithID(record["statID"] as string, BBSystemHelper.intFromHashObject(record["amount"]));
		BBNotificationServer.instance.postNotification("BBItemWasUsedNotification");
	}
}

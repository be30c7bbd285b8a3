/*
 * Shows an inventory stat as its quantity over its slot count, such as 3/5, or an empty label when
 * the character lacks the item.
 */
using UnityEngine;

public class BBInventoryStatWithSlots : BBInventoryItemQuantity
{
	public override void updateDisplay()
	{
		BBInventoryItem item = BBGameController.instance.character.inventoryItem(itemID);
		
		if (item == null)
		{
			Debug.Log("CANNOT FIND " + itemID);
			setLabelContent(string.Empty);
			return;
		}
			
		setLabelContent(string.Empty + item.quantity + "/" + item.slots);
	}
}

using UnityEngine;

/// <summary>
/// A label showing how many of itemID the character carries, refreshed when an item is used and by
/// the updateMe a status tab sends its children.
/// </summary>
public class BBInventoryItemQuantity : MonoBehaviour
{
	public string itemID;

	void Start()
	{
		updateDisplay();
		BBNotificationServer.instance.addObserver(gameObject, "BBItemWasUsedNotification");
	}

	void BBItemWasUsedNotification()
	{
		updateDisplay();
	}

	void updateMe()
	{
		updateDisplay();
	}

	public virtual void updateDisplay()
	{
		setLabelContent(string.Empty + BBGameController.instance.character.inventoryItemQuantity(itemID));
	}

	public void setLabelContent(string content)
	{
		GetComponent<UILabel>().text = content;
	}
}

using UnityEngine;

/// <summary>
/// Base of an inventory list showing the character's items of some types (categories); listLabel is
/// shown instead when there are none.
/// </summary>
public class BBInventoryCategory : MonoBehaviour
{
	public string[] categories;
	public UILabel listLabel;

	public virtual void updateDisplay()
	{
	}

	public void handleEmpty()
	{
		listLabel.text = BBConfigManager.instance.stringForKey("inventory empty");
	}
}

/*
 * Serves as the base for story links that open a popup panel. Subclasses fill in doPopup and
 * performPopupButtonAction, then call finishPopup to tell popupDelegate that the popup is done,
 * and carrying the item named by gameID marks the link as used.
 */
using UnityEngine;
using System.Collections;


public class BBPopupLink : BBStoryLink
{
	public GameObject popupDelegate;
	public string gameID;
	
	public BBPopupLink(Hashtable aRecord) : base(aRecord)
	{
		if (record["gameID"] != null)
		{
			gameID = record["gameID"] as string;
		}
	}
	
	public virtual void doPopup()
	{
	
	}

	public virtual void performPopupButtonAction(int actionIndex)
	{
	
	}

	public override bool isActiveFor(BBCharacter character)
	{
		Debug.Log("is active for " + gameID);
		if (character.carryingItem(gameID))
		{
			return false;
		}
		
		return true;
	}
	
	public void finishPopup()
	{
		popupDelegate.SendMessage("popupRollDidComplete", SendMessageOptions.DontRequireReceiver);
	}
	
	
	protected BBInventoryItem itemWithID(string gameID, int quantity)
	{
		Hashtable bookItem = BBGameController.instance.book.gameObjectWithID(gameID);
		if(bookItem == null)
		{
			Debug.Log("CANNOT FIND GAME ID: " + gameID + ", creating AdHoc Item");
			
			// The item's type and name come from the book record; the result is null when the book
			// has no such object.
			return null;
		}
		
		string bookItemType = bookItem["type"] as string;
		string bookItemName = bookItem["name"] as string;
		
		return new BBInventoryItem(gameID, bookItemType, bookItemName, quantity, 0);
	}
}

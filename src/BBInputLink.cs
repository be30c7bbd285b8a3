using UnityEngine;
using System.Collections;


public class BBInputLink : BBPopupLink
{
	public string inputID;
	
	public BBInputLink(Hashtable aRecord) : base(aRecord)
	{
		if (record["inputID"] != null)
		{
			inputID = record["inputID"] as string;
		}
	}
	
	public override BBLinkType activeLinkType()
	{
		return BBLinkType.RIDDLE;
	}
	
	
	public override void doPopup()
	{
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
	
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("input link content"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("input link ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "acceptTrade", this);
		BBUIPopupPanel.sharedPopupPanel.setInputLabel(BBConfigManager.instance.stringForKey("input link placeholder"));
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	public override void performPopupButtonAction(int actionIndex)
	{
		//	get the text from the input
		//
		string guess = BBUIPopupPanel.sharedPopupPanel.inputString();
		
		Debug.Log("Guess: " + guess);
		
		// An untouched input still holds the placeholder text, so it is replaced by the configured
		// default.
		if (guess == BBConfigManager.instance.stringForKey("input link placeholder"))
		{
			guess = BBConfigManager.instance.stringForKey("input link no input default");
		}
		
		// The typed text is kept as the name of an item under inputID for later lookups.
		BBInventoryItem inputIDItem = new BBInventoryItem(inputID, "playerName", guess);
		BBGameController.instance.character.pickupItem(inputIDItem);
		
		//	The link item is the gameID itself, it's just a flag being picked up.
		//	By carrying the item, we signal this link item is used and won't get
		//	traversed by the visitor.
		//
		BBInventoryItem rollItem = new BBInventoryItem(gameID, "roll", gameID, 1, 0);
		// The gameID flag makes isActiveFor return false, so the link is not offered again.
		BBGameController.instance.character.pickupItem(rollItem);
		
		//	Receipt gratification.  Sadly, it was 4am, I have decided to do a hamfisted
		//	hack on this.  Anyway, this gives you the latest Inventory from the book 
		//	and overwrite the local copy.
		//
		BBGameController.instance.character.refreshStats();
		
		finishPopup();
	}
}

using System;
using UnityEngine;
using System.Collections;


public class BBItemLink : BBPopupLink
{
	
	public int quantity;	
	public string tradeDescription;
	
	public int pickupsAllowed = 1;
	
	public BBItemLink(Hashtable aRecord) : base(aRecord)
	{
		quantity = 1;
		if (record["qty"] != null)
		{
			quantity = BBSystemHelper.intFromHashObject(record["qty"]);
		}
		
		if (record["description"] != null)
		{
			tradeDescription = record["description"] as string;
		}
		
		if (record["pickupsAllowed"] != null)
		{
			pickupsAllowed = BBSystemHelper.intFromHashObject(record["pickupsAllowed"]);
		}
	}
	
	public override BBLinkType activeLinkType()
	{
		return BBLinkType.ITEM;
	}
	
	public override bool isActiveFor(BBCharacter character)
	{
		// The "traded" prefix keeps the count of trades apart from the count of the item itself.
		string tradedGameID = "traded" + gameID;
		// The link closes once the trade count reaches pickupsAllowed, e.g. 1 allows a single
		// trade.
		if (character.inventoryItemQuantity(tradedGameID) >= pickupsAllowed)
		{
			return false;
		}
		
		//	Enforce a not-more-than-one restriction, if the inventory maximumTradesPerSection 
		//	key says so.  The source of the truth is the "tradeWasMade" item.  This key
		//	should be reset everytime the player goes to the next section.  A little
		//	bit confusing, the glossary key for this item is "trade".
		//
		int maxTradesPerSection = BBConfigManager.instance.intForKey("maximumTradesPerSection");
		
		// A value of 0 or less, including an unset key, means no per-section limit.
		if (maxTradesPerSection > 0)
		{
			int tradesThisSection = character.inventoryItemQuantity("tradeWasMade");
			if (tradesThisSection >= maxTradesPerSection)
			{
				return false;
			}
		}
		
		return true;
	}
	
	public void applyTrade(BBCharacter character)
	{
		// Rechecked here so a second accept cannot exceed either limit.
		if (!isActiveFor(character)) return;
		
		// Gives the real item first, then records the trade flags that the limits count.
		character.pickupItemWithID(gameID, quantity);
		// append "traded" to the gameID to represent this item as distinct from other items representing the actual object
		string tradedGameID = "traded" + gameID;
		BBInventoryItem item = new BBInventoryItem(tradedGameID, "trade", tradedGameID);
		character.pickupItem(item);
			
		// Counted against maximumTradesPerSection.
		BBInventoryItem tradeDone = new BBInventoryItem("tradeWasMade", "trade", "tradeWasMade");
		character.pickupItem(tradeDone);
		
		pickupExtraIDs();
	}
	
	public override void doPopup()
	{
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
		
		string popupContents = BBConfigManager.instance.stringForKey("item description").Replace("<insert>", tradeDescription);
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(popupContents);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("item accept"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "acceptTrade", this);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("item cancel"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "cancelTrade", this);
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	public override void performPopupButtonAction(int actionIndex)
	{
		if (actionIndex == 0)
		{
			acceptTrade();
		}
		else
		{
			cancelTrade();
		}
	}
	
	private void acceptTrade()
	{
		applyTrade(BBGameController.instance.character);

		//	Receipt gratification.  Sadly, it was 4am, I have decided to do a hamfisted
		//	hack on this.  Anyway, this gives you the latest Inventory from the book 
		//	and overwrite the local copy.
		//
		BBGameController.instance.character.refreshStats();
		
		finishPopup();
	}
	
	private void cancelTrade()
	{
		finishPopup();
	}
}

using UnityEngine;
using System.Collections;

public class BBCombatLink : BBRollLink
{
	public int zombieCount;
	public int roundCount;
	
	public ArrayList enemies = new ArrayList();
	public ArrayList proxies = new ArrayList();
	
	public BBCombatLink(Hashtable aRecord) : base(aRecord)
	{
		//	If we are given a fixed zombie count, use it instead of rolling 
		//	for a new one.
		//
		if(aRecord["zombieCount"] != null)
		{
			// Stays 0 when the record gives no count.
			zombieCount = BBSystemHelper.intFromHashObject(aRecord["zombieCount"]);
		}
		
		if (aRecord["enemyID"] != null)
		{
			enemies.AddRange(aRecord["enemyID"] as ArrayList);
		}
		
		if (aRecord["proxies"] != null)
		{
			proxies.AddRange(aRecord["proxies"] as ArrayList);
		}
		
		//	How many combat rounds does this combat involve?
		//
		if(aRecord["rounds"] != null)
		{
			roundCount = BBSystemHelper.intFromHashObject(aRecord["rounds"]);
		}
	}
	
	public override bool isSimpleRoll()
	{
		return false;
	}
	
	public override BBLinkType activeLinkType()
	{
		return BBLinkType.COMBAT;
	}
	
	public void pickupLinkItem (bool didWin) {
		
		if (didWin)
		{	
			// Records both the gameID flag and gameID + "WIN" or "LOSE", so story text can branch
			// on the outcome.
			pickupLinkItem("WIN");
		}
		else
		{
			pickupLinkItem("LOSE");
		}
	}
	
	public void pickupLinkItem (string suffix) {
		//	The link item is the gameID itself, it's just a flag being picked up.
		//	By carrying the item, we signal this link item is used and won't get
		//	traversed by the visitor.
		//
		BBInventoryItem rollItem = new BBInventoryItem(gameID, "roll", gameID, 1, 0);
		BBGameController.instance.character.pickupItem(rollItem);
		
		//	The WIN or LOSE status for the link for signaling its success.
		//
		BBInventoryItem winLoseItem = new BBInventoryItem (gameID + suffix, "roll", gameID + suffix, 1, 0);
		BBGameController.instance.character.pickupItem(winLoseItem);
	}
}

/*
 * Applies a dice roll as a change to a modifier item. The total is raised to the dice minimum,
 * offset by a base, scaled by a multiplier and then added to the item, whose quantity is kept from
 * going below zero.
 */
using UnityEngine;
using System.Collections;

public class BBModRollLink : BBRollLink
{
	public int baseValue;
	public string modID;
	public int multiplier;
	
	private int oldStatQuantity;
	private int newStatQuantity;
	
	public BBModRollLink(Hashtable aRecord) : base(aRecord)
	{
		if (record["multiplier"] != null)
		{
			multiplier = BBSystemHelper.intFromHashObject(record["multiplier"]);
		}
		
		if (record["base"] != null)
		{
			baseValue = BBSystemHelper.intFromHashObject(record["base"]);
		}
		
		if (record["modID"] != null)
		{
			modID = record["modID"] as string;
		}
	}
	
	public override void rollDidCompleteWithTotal(int diceResultsTotal)
	{
		//	Sound the mut roll sound, right away.
		//
		
		string modRollSound = BBConfigManager.instance.stringForKey("mod roll sound");
		
		if (modRollSound != null)
		{
			GameObject soundFX = GameObject.Find("SoundFX");
			if (soundFX != null)
			{
				soundFX.SendMessage("playSoundWithKey", "mod roll sound", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// The flag records the raw dice total, before any of the adjustments below.
		pickupLinkItem(diceResultsTotal);
		
		// Each die shows at least 1, so a total below the dice count is lifted to it.
		if (diceResultsTotal < diceCount)
		{
			diceResultsTotal = diceCount;
		}
		
		diceResultsTotal = diceResultsTotal + baseValue;
		diceResultsTotal = diceResultsTotal * multiplier;
		// The popup shows the size of the change; for example, 2 dice totalling 7 with base 1 and
		// multiplier -2 give -16, shown as 16.
		totalRoll = Mathf.Abs(diceResultsTotal);
		
		BBInventoryItem mod = BBGameController.instance.character.inventoryItem(modID);
		if (mod == null)	// Create if there is none
		{
			// A missing item is created with the change itself as its quantity.
			BBGameController.instance.character.pickupItemWithID(modID, diceResultsTotal, 0);
			return;
		}
			
		oldStatQuantity = mod.quantity;
		newStatQuantity = oldStatQuantity + diceResultsTotal;
		// From quantity 10, a change of -16 leaves 0 rather than -6.
		if (newStatQuantity < 0)
		{
			newStatQuantity = 0;
		}
		mod.resetQuantity(newStatQuantity);
	}
	
	public override string simpleRollPopupContent()
	{
		string content = BBConfigManager.instance.stringForKey("roll final");
		content = content.Replace("<insert>", string.Empty + totalRoll);
		
		BBInventoryItem mod = BBGameController.instance.character.inventoryItem(modID);
		
		content = content.Replace("<quantity>", string.Empty + mod.quantity);
		
		return content;
	}
	
	public override string simpleRollPopupOkButton()
	{
		return BBConfigManager.instance.stringForKey("roll finish");
	}
}

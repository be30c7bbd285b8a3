/*
 * Serves as the base for dice-roll links. It reads the dice count and gameID from the record and
 * caps the count at six before rolling. On completion it stores the total as the quantity of the
 * gameID flag item, which also makes the link inactive. Subclasses override the completion step,
 * the popup texts and the sound.
 */
using System;
using UnityEngine;
using System.Collections;


public class BBRollLink : BBStoryLink
{
	public string gameID;
	public int totalRoll;
	public int diceCount = 2;

	//	Constructor
	//
	public BBRollLink(Hashtable aRecord) : base(aRecord)
	{
		if (record["dice"] != null)
		{
			// The count may arrive either as a double or as a string.
			if (record["dice"].GetType() == typeof(double))
			{
				double d = (double) record["dice"];
				diceCount = (int) d;
			}
			else
			{
				diceCount = int.Parse(record["dice"] as string);
			}
		}
		
		if (record["gameID"] != null)
		{
			gameID = record["gameID"] as string;
		}
	}

	//	Funicon(s)
	//
	public override BBLinkType activeLinkType()
	{
		return BBLinkType.ROLL;
	}

	public virtual bool isSimpleRoll()
	{
		return true;
	}

	public override bool isActiveFor(BBCharacter character)
	{
		if (character.carryingItem(gameID))
		{
			return false;
		}
		
		return true;
	}
	
	public virtual void rollWithDiceThrower(BBDiceThrower thrower)
	{
		// The cap is written back to the field, so later rolls use it too.
		if (diceCount > 6)
		{
			diceCount = 6;
		}
		
		thrower.throwDice(diceCount);
	}
	
	public virtual void quickRoll(BBDiceThrower thrower)
	{
		if (diceCount > 6)
		{
			diceCount = 6;
		}
		
		ArrayList diceResults = randomDiceValues(diceCount);
		// Skips the dice animation and hands the results straight to the thrower's delegate.
		thrower.rollDelegate.SendMessage(thrower.delegateMessage, diceResults, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void rollDidCompleteWithTotal(int total)
	{
		totalRoll = total;
		
		// The quantity is the roll total, for example 9 for a 4 and a 5.
		pickupLinkItem(total);
	}
	
	public void pickupLinkItem(int quantity)
	{
		BBInventoryItem rollItem = new BBInventoryItem(gameID, "roll", gameID, quantity, 0);
		BBGameController.instance.character.pickupItem(rollItem);
	}
	
	public virtual string multipartRollPopupIntroContent()
	{
		return BBConfigManager.instance.stringForKey("roll intro");
	}
	
	public virtual string multipartRollPopupIntroOKButton()
	{
		return BBConfigManager.instance.stringForKey("roll intro ok");
	}

	public virtual string simpleRollPopupContent()
	{
		string final = BBConfigManager.instance.stringForKey("roll final");
		final = final.Replace("<insert>", string.Empty + totalRoll);
	
		return final;
	}
	
	public virtual string simpleRollPopupOkButton()
	{
		return BBConfigManager.instance.stringForKey("roll finish");
	}

	public virtual string finalSoundName()
	{
		return null;
	}
	
	//	convenience function
	public static ArrayList randomDiceValues(int diceCount)
	{
		ArrayList diceValues = new ArrayList();
		
		for (int i = 0; i < diceCount; ++i)
		{
			// The upper bound of Range is exclusive for ints, so each value is from 1 to 6.
			diceValues.Add(UnityEngine.Random.Range(1, 7));
		}
		
		return diceValues;
	}
}

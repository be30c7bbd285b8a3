/*
 * Runs a skill test that passes when the dice total falls strictly below the player's stat value.
 * It records the link flag with quantity 1 plus a gameID PASS or FAIL item and keeps the result in
 * didPass. The popup texts, the finish button and the sound are then chosen from stat-specific
 * keys by that result. A config flag decides whether the roll uses the multipart popup.
 */
using System;
using UnityEngine;
using System.Collections;


public class BBSkillLink : BBRollLink
{
	public bool didPass;
	public int diceResultsTotal;
	/// <summary>
	/// Defaults to fitness when the record gives no statID.
	/// </summary>
	public string statID = "fitness";
	
	public BBSkillLink(Hashtable aRecord) : base(aRecord)
	{
		if (record["statID"] != null)
		{
			statID = record["statID"] as string;
		}
	}

	public override BBLinkType activeLinkType()
	{
		return BBLinkType.SKILL;
	}
	
	public override bool isSimpleRoll()
	{
		if (BBConfigManager.instance.boolForKey("skill rolls are multipart"))
		{
			return false;
		}
		return true;
	}
	
	public override void rollDidCompleteWithTotal(int resultsTotal)
    {
    	diceResultsTotal = resultsTotal;
		// The flag quantity is always 1 here; the outcome is held in the PASS or FAIL item.
		pickupLinkItem(1);
    	
    	didPass = false;
    	
    	BBInventoryItem stat = BBGameController.instance.character.inventoryItem(statID);
    	
    	// The comparison is strict: with stat 8, a roll of 7 passes but a roll of 8 fails.
    	if (diceResultsTotal < stat.quantity)
    	{
			string passID = gameID + "PASS";
			didPass = true;
			
			BBInventoryItem pass = new BBInventoryItem(passID, "roll", passID, 1, 0);
			BBGameController.instance.character.pickupItem(pass);
		}
		else
		{
			string failID = gameID + "FAIL";
			
			BBInventoryItem fail = new BBInventoryItem(failID, "roll", failID, 1, 0);
			BBGameController.instance.character.pickupItem(fail);
		}
    }
	
	public override string multipartRollPopupIntroContent()
	{
		//	The intro museum string plus inserted numbers.
		//
		string labelID = statID + " roll intro";
		string intro = BBConfigManager.instance.stringForKey(labelID);
		
		if (intro == null || intro == string.Empty)
		{
			intro = BBConfigManager.instance.stringForKey("skill roll intro");
		}
		
		return intro;
	}

	public override string multipartRollPopupIntroOKButton()
	{
		string labelID = statID + " roll ok";
		string str = BBConfigManager.instance.stringForKey(labelID);
		
		if (str == null || str == string.Empty)
		{
			str = BBConfigManager.instance.stringForKey("skill roll ok");
		}
		
		return str;
	}
	
	public override string simpleRollPopupContent()
	{
		BBInventoryItem stat = BBGameController.instance.character.inventoryItem(statID);
		
		string labelID = statID + " roll pass";
		if (!didPass)
		{
			labelID = statID + " roll fail";
		}
				
		string statQuantity = string.Empty + stat.quantity;
		string rollResults = string.Empty + diceResultsTotal;
		
		string final = BBConfigManager.instance.stringForKey(labelID);
		
		// <statValue> gets the stat and <rollValue> the dice total; unlike the intro, no generic
		// fallback key is tried here.
		return final.Replace("<statValue>", statQuantity).Replace("<rollValue>", rollResults);
	}

	public override string simpleRollPopupOkButton()
	{
		if (!didPass)
		{
			return BBConfigManager.instance.stringForKey(statID + " roll fail finish");
		}
		
		return BBConfigManager.instance.stringForKey(statID + " roll pass finish");
	}
	
	public override string finalSoundName()
	{
		string labelID = statID + " roll pass sound";
		if (!didPass)
		{
			labelID = statID + " roll fail sound";
		}
		
		// The plain string lookup only checks that the key exists; one entry of the array is then
		// picked at random.
		if (BBConfigManager.instance.stringForKey(labelID) == null)
		{
			return null;
		}
		
		string[] soundArray = BBConfigManager.instance.stringArrayForKey(labelID);
		int j = UnityEngine.Random.Range(0, soundArray.Length);
		return soundArray[j];
	}
}

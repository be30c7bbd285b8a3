/*
 * Runs a stat check where the dice total is added to the player's current value of a chosen stat.
 * The intro, result and button texts are looked up under keys built from the stat ID, and fall
 * back to generic difficulty keys when the stat-specific key is null or empty. The combined total
 * is stored as the quantity of the link's flag item, and the sound is chosen by comparing that
 * same sum with a configured cutoff.
 */
using UnityEngine;
using System.Collections;

public class BBDifficultyLink : BBRollLink
{
	public int diceResultsTotal;
	/// <summary>
	/// Defaults to fitness when the record gives no statID.
	/// </summary>
	public string statID = "fitness";
	
	public BBDifficultyLink(Hashtable aRecord) : base(aRecord)
	{
		if (record["statID"] != null)
		{
			statID = record["statID"] as string;
		}
	}
	
	public override BBLinkType activeLinkType()
	{
		return BBLinkType.SKILL;
		//	this is the same linktype used by exam links, so I'm basing this on 
		//	the exam link and letting them share the same look, feel, and piece of code.
	}
	
	public override string multipartRollPopupIntroContent()
	{
		//	The intro museum string plus inserted numbers.
		//
		string labelID = statID + " roll intro";
		string intro = BBConfigManager.instance.stringForKey(labelID);
		
		if (intro == null || intro == string.Empty)
		{
			intro = BBConfigManager.instance.stringForKey("difficulty roll intro");
		}
		
		// Expects the character to carry the stat item named by statID.
		intro = intro.Replace("<skillValue>", string.Empty + BBGameController.instance.character.inventoryItem(statID).quantity);
		intro = intro.Replace("<passValue>", BBConfigManager.instance.stringForKey(statID + " pass value"));
		
		return intro;
	}
	
	public override string multipartRollPopupIntroOKButton()
	{
		string labelID = statID + " roll intro ok";
		string str = BBConfigManager.instance.stringForKey(labelID);
		
		if (str == null || str == string.Empty)
		{
			str = BBConfigManager.instance.stringForKey("difficulty roll ok");
		}
		
		return str;
	}
	
	public override void rollDidCompleteWithTotal(int resultsTotal)
	{
		diceResultsTotal = resultsTotal;
		
		BBInventoryItem stat = BBGameController.instance.character.inventoryItem(statID);
		// The link flag's quantity records the sum; for example, stat 4 plus dice 7 stores 11.
		pickupLinkItem(stat.quantity + resultsTotal);
	}
	
	public override string simpleRollPopupContent()
	{
		BBInventoryItem stat = BBGameController.instance.character.inventoryItem(statID);
		
		string labelID = statID + " roll final";
		string final = BBConfigManager.instance.stringForKey(labelID);
		
		if (final == null || final == string.Empty)
		{
			final = BBConfigManager.instance.stringForKey("difficulty roll final");
		}
		
		int total = stat.quantity + diceResultsTotal;
			
		string statQty = string.Empty + stat.quantity;
		string diceTotal = string.Empty + diceResultsTotal;
		string results = string.Empty + total;
		
		// <insert> gets the dice total, <insert2> the stat and <insert3> their sum.
		return final.Replace("<insert>", diceTotal).Replace("<insert2>", statQty).Replace("<insert3>", results);
	}
	
	public override string simpleRollPopupOkButton()
	{
		string labelID = statID + " roll ok final";
		string ok = BBConfigManager.instance.stringForKey(labelID);
		
		if (ok == null || ok == string.Empty)
		{
			ok = BBConfigManager.instance.stringForKey("difficulty roll ok");
		}
		
		return ok;
	}
	
	public override string finalSoundName()
	{
		BBInventoryItem stat =	BBGameController.instance.character.inventoryItem(statID);
		int total = stat.quantity + diceResultsTotal;
		
		int passCutoff = BBConfigManager.instance.intForKey("difficultyCheckPassCutoff");
		// A cutoff of 0 turns these sounds off entirely.
		if (passCutoff == 0)
		{
			return null;
		}
		
		string soundKey = statID + " roll fail sound";
		// Passing is inclusive: with cutoff 10, stat 4 and dice 6 give 10, which picks the pass
		// sound.
		if(total >= passCutoff)
		{
			soundKey = statID + " roll pass sound";
		}
		
		// The plain string lookup only checks that the key exists, before it is read as an array
		// and one entry is picked at random.
		if (BBConfigManager.instance.stringForKey(soundKey) == null)
		{
			return null;
		}
		
		string[] soundArray = BBConfigManager.instance.stringArrayForKey(soundKey);
		int j = Random.Range(0, soundArray.Length);
		return soundArray[j];
	}
}

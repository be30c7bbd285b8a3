using UnityEngine;
using System;
using System.Collections;

public class BBStatRollLink : BBRollLink
{
	public int baseValue;
	public string statID;
	
	private int newStatQuantity;
	
	public BBStatRollLink(Hashtable aRecord) : base(aRecord)
	{
		if (record["base"] != null)
		{
			if (record["base"].GetType() == typeof(double))
			{
				double d = (double) record["base"];
				baseValue = (int) d;
			}
			else
			{
				baseValue = int.Parse(record["base"] as string);
			}
		}
		
		if (record["statID"] != null)
		{
			statID = record["statID"] as string;
		}
	}

	public override BBLinkType activeLinkType()
	{
		return BBLinkType.STAT;
	}
	
	public override void rollDidCompleteWithTotal(int diceResultsTotal)
    {
		pickupLinkItem(1);
    	
    	// Raised to at least one per die, e.g. 3 dice count as no less than 3.
    	if (diceResultsTotal < diceCount)
    	{
			diceResultsTotal = diceCount;
		}
		
	    // The popup shows the dice alone; base is added after this.
	    totalRoll = diceResultsTotal;
    	
	    diceResultsTotal = diceResultsTotal + baseValue;
    	
    	newStatQuantity = diceResultsTotal;
    	// Sets the stat to base plus roll, e.g. roll 7 and base 3 gives 10.
    	BBGameController.instance.character.pickupItemWithID(statID, newStatQuantity, newStatQuantity);
    }
    
    public override string simpleRollPopupContent()
    {
    	string final = BBConfigManager.instance.stringForKey("stat roll final");
		final = final.Replace("<insert>", string.Empty + totalRoll);
		final = final.Replace("<base>", string.Empty + baseValue);
		final = final.Replace("<total>", string.Empty + newStatQuantity);

		Hashtable bookItem = BBGameController.instance.book.gameObjectWithID(statID);

		//	Try to localize the item name using the book.  Since the item is added using
		//  the passed statID, if we can't find it in the book, that's sad.  However, it
		//	may be the player's name, so leave it unattended.  (yewtupe temporary code, just
		//	reusing the localized world "statID" does not provide correct grammar in all
		//	cases and languages).
		//
		final = final.Replace("<statID>", string.Empty + (bookItem == null ? null : bookItem["name"]));
		
		// Without a book entry <name> stays in the text unreplaced.
		if(bookItem == null)
		{
			Debug.Log("CANNOT FIND GAME ID: " + statID + ", this could be bad");
		}
		else
		{
			string bookItemName = bookItem["name"] as string;
		
			final = final.Replace("<name>", bookItemName);
		}
	
    	return final;
    }
}

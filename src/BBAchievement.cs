using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Achievement definition built from a record: either owning one gameID or holding at least count
/// of each required ID.
/// </summary>
public class BBAchievement  {

	public string wallImage = null;
	public string description = null;
	public string gameID = null;
	public string imageRequired = null;
	public bool gainedAchievement = false;

	public List<string> gameIDsRequired = new List<string>();
	public int count = 1;
	
	public BBAchievement(Hashtable record)
	{
		ArrayList gameIds = record["required"] as ArrayList;
		if (gameIds != null) {
			foreach(string requiredId in gameIds) {
				gameIDsRequired.Add(requiredId);
			}
		}

		if (record["type"] as string == "imageAchievement") {
			imageRequired = record["file"] as string;
			if (imageRequired == null && record["image"] != null) {
				imageRequired = record["image"] as string;
			}
		}
		
		wallImage = record["thumbnail"] as string;
		description = record["name"] as string;
		gainedAchievement = false;
		gameID = record["gameID"] as string;
		if (record.ContainsKey("count")) {
			count = BBSystemHelper.intFromHashObject(record["count"]);
		}
	}
	
	public void dump()
	{
		Debug.Log(" desc:" + description + " required:" + imageRequired + " thumb:" + wallImage);
	}
	
	public string shortName()
	{
		// The short name is the text before the first ':'; without a colon it is the whole
		// description.
		string[] chunks = description.Split(new char[] {":"[0]});
		return chunks[0];
	}
	
	public static string idKeyWithAchievement(BBAchievement anAchievement)
	{
		return "ACH" + anAchievement.gameID;
	}
	
	public static string idKeyWithID(int anInt)
	{
		return "ACH" + anInt;
	}
	
	/// <summary>
	/// allItemSet maps item IDs to counts stored as boxed ints; a non-int value makes the cast
	/// throw.
	/// </summary>
	public bool didGainAchievement(Hashtable allItemSet)
	{
		string idKey = idKeyWithAchievement(this);

		//if we have it, we have it
		if (allItemSet.ContainsKey(idKey)) {
			return true;
		}

		//The old way..
		//If we have no required gameIDs,
		//we only have the gameID
		if (gameIDsRequired.Count == 0) {
			if (allItemSet.ContainsKey(gameID)) {
				return true;
			} else {
				return false;
			}
		}

		//otherwise, we count the required ID's and return false
		//if they don't have enough of any one required id
		foreach(string anID in gameIDsRequired) { 
			if (allItemSet.ContainsKey(anID) == false) {
				return false;
			}
			int theCount = (int)allItemSet[anID];
			if (theCount < count) {
				return false;
			}
		}
			
		//otherwise, they have all the ingredients.
		return true;
	}	
}

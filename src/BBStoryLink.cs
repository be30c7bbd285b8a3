using UnityEngine;
using System.Collections;

/// <summary>
/// A link out of a section, parsed from its record: the text shown ("link"), the section it leads
/// to ("sectionID") and the master layout action a click starts (empty for a plain jump).
/// Subclasses are the roll and popup links.
/// </summary>
public class BBStoryLink
{
	public Hashtable record;
	public string text;
	public int sectionID;
	/// <summary>
	/// The number shown for the target; it differs from sectionID when display IDs are random.
	/// </summary>
	public int displaySection;
	public string delegateAction = string.Empty;

	public BBStoryLink(Hashtable aRecord)
	{
		record = aRecord;
		text = record["link"] as string;
		sectionID = BBSystemHelper.intFromHashObject(record["sectionID"]);
		displaySection = sectionID;
	}

	public BBLinkType type
	{
		get { return activeLinkType(); }
	}

	public virtual BBLinkType activeLinkType()
	{
		return BBLinkType.TURNTO;
	}

	public virtual bool isActiveFor(BBCharacter character)
	{
		return true;
	}

	/// <summary>
	/// The map is keyed by the section ID as a string; a section missing from it keeps its own number.
	/// </summary>
	public void setDisplaySectionWithMap(Hashtable sectionMap)
	{
		if (sectionMap[string.Empty + sectionID] != null)
		{
			displaySection = BBSystemHelper.intFromHashObject(sectionMap[string.Empty + sectionID]);
		}
	}

	/// <summary>
	/// Picks up one of each gameID the record lists under "extraIDs".
	/// </summary>
	public void pickupExtraIDs()
	{
		ArrayList extraIDs = record["extraIDs"] as ArrayList;
		if (extraIDs == null)
		{
			return;
		}

		foreach (string extraID in extraIDs)
		{
			BBGameController.instance.character.pickupItemWithID(extraID, 1);
		}
	}
}

using System.Collections;

/// <summary>
/// A luck test: a skill roll against the character's "luck" unless the record names another stat.
/// </summary>
public class BBLuckRollLink : BBSkillLink
{
	public BBLuckRollLink(Hashtable aRecord) : base(aRecord)
	{
		if (record["statID"] == null)
		{
			statID = "luck";
		}
	}
}

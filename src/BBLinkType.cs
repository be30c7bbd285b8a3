/// <summary>
/// The kind of a story link, which picks its click sound; TURNTO is a plain link to a section.
/// </summary>
public enum BBLinkType
{
	TURNTO,
	COMBAT,
	ROLL,
	SKILL,
	STAT,
	TRADE,
	ITEM,
	RIDDLE
}

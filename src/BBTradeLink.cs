using System.Collections;

/// <summary>
/// An item link shown and sounded as a trade.
/// </summary>
public class BBTradeLink : BBItemLink
{
	public BBTradeLink(Hashtable aRecord) : base(aRecord)
	{
	}

	public override BBLinkType activeLinkType()
	{
		return BBLinkType.TRADE;
	}
}

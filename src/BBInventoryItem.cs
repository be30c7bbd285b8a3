/// <summary>
/// One thing a character carries: a book item, a stat, or a flag a link picks up to mark itself used.
/// </summary>
public class BBInventoryItem
{
	public string gameID;
	public string type;
	public string name;
	public int quantity;
	public int slots;

	public BBInventoryItem(string aGameID, string aType, string aName) : this(aGameID, aType, aName, 1, 0)
	{
	}

	public BBInventoryItem(string aGameID, string aType, string aName, int aQuantity, int theSlots)
	{
		gameID = aGameID;
		type = aType;
		name = aName;
		quantity = aQuantity;
		slots = theSlots;
	}

	public void resetQuantity(int newQuantity)
	{
		quantity = newQuantity;
	}
}

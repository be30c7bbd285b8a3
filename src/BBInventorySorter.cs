using System.Collections;

/// <summary>
/// Picks out of a character's items those whose type is one of the given categories, in carrying order.
/// </summary>
public static class BBInventorySorter
{
	public static ArrayList filteredList(BBCharacter character, string[] categories)
	{
		ArrayList result = new ArrayList();
		foreach (BBInventoryItem item in character.items) {
			if (System.Array.IndexOf(categories, item.type) >= 0) {
				result.Add(item);
			}
		}
		return result;
	}
}

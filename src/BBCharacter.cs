using UnityEngine;
using System.Collections;

/// <summary>
/// The player: the items carried (stats, book items and the flags links pick up), kept by gameID, the
/// stash, the current section and step, the map position and death; saved through archiveRepresentation.
/// </summary>
public class BBCharacter
{
	public BBBook book;
	public int currentSectionID;
	public Vector2 mapPosition;
	public ArrayList items = new ArrayList();
	public ArrayList stash = new ArrayList();
	int steps;
	bool dead;

	public BBCharacter()
	{
	}

	public BBCharacter(Hashtable archive)
	{
		currentSectionID = BBSystemHelper.intFromHashObject(archive["currentSectionID"]);
		steps = BBSystemHelper.intFromHashObject(archive["stepNumber"]);
		dead = BBSystemHelper.intFromHashObject(archive["dead"]) == 1;
		mapPosition = new Vector2(System.Convert.ToSingle(archive["mapX"]), System.Convert.ToSingle(archive["mapY"]));
		unarchiveItems(archive["items"] as ArrayList, items);
		unarchiveItems(archive["stash"] as ArrayList, stash);
	}

	public Hashtable archiveRepresentation()
	{
		Hashtable archive = new Hashtable();
		archive["currentSectionID"] = currentSectionID;
		archive["stepNumber"] = steps;
		archive["dead"] = dead ? 1 : 0;
		archive["mapX"] = mapPosition.x;
		archive["mapY"] = mapPosition.y;
		archive["items"] = archiveItems(items);
		archive["stash"] = archiveItems(stash);
		return archive;
	}

	ArrayList archiveItems(ArrayList list)
	{
		ArrayList result = new ArrayList();
		foreach (BBInventoryItem item in list) {
			Hashtable entry = new Hashtable();
			entry["gameID"] = item.gameID;
			entry["type"] = item.type;
			entry["name"] = item.name;
			entry["quantity"] = item.quantity;
			entry["slots"] = item.slots;
			result.Add(entry);
		}
		return result;
	}

	void unarchiveItems(ArrayList archived, ArrayList list)
	{
		foreach (Hashtable entry in archived) {
			list.Add(new BBInventoryItem(entry["gameID"] as string, entry["type"] as string, entry["name"] as string,
				BBSystemHelper.intFromHashObject(entry["quantity"]), BBSystemHelper.intFromHashObject(entry["slots"])));
		}
	}

	/// <summary>
	/// An old engine save entry, {"sectionID": 12, "inventory": {"sword": 1, "life": 8}}, belonged to a
	/// player who had started, so it is marked as created. Needs book set first.
	/// </summary>
	public void loadFromOldEngineFile(Hashtable info)
	{
		currentSectionID = BBSystemHelper.intFromHashObject(info["sectionID"]);
		Hashtable inventory = info["inventory"] as Hashtable;
		foreach (string gameID in inventory.Keys) {
			addItem(items, bookItem(gameID, BBSystemHelper.intFromHashObject(inventory[gameID]), 0));
		}
		addItem(items, bookItem("CharacterFullyCreated", 1, 0));
	}

	public string name()
	{
		BBInventoryItem nameItem = firstItemOfType("playerName");
		if (nameItem == null) {
			return BBConfigManager.instance.stringForKey("input link no input default");
		}
		return nameItem.name;
	}

	BBInventoryItem itemIn(ArrayList list, string gameID)
	{
		foreach (BBInventoryItem item in list) {
			if (item.gameID == gameID) {
				return item;
			}
		}
		return null;
	}

	public BBInventoryItem inventoryItem(string gameID)
	{
		return itemIn(items, gameID);
	}

	public int inventoryItemQuantity(string gameID)
	{
		BBInventoryItem item = inventoryItem(gameID);
		return item == null ? 0 : item.quantity;
	}

	public bool carryingItem(string gameID)
	{
		return inventoryItemQuantity(gameID) > 0;
	}

	public BBInventoryItem firstItemOfType(string type)
	{
		foreach (BBInventoryItem item in items) {
			if (item.type == type) {
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// An item already in the list only gains the new quantity; a new one is kept as given.
	/// </summary>
	void addItem(ArrayList list, BBInventoryItem item)
	{
		BBInventoryItem held = itemIn(list, item.gameID);
		if (held == null) {
			list.Add(item);
			return;
		}
		held.resetQuantity(held.quantity + item.quantity);
	}

	public void pickupItem(BBInventoryItem item)
	{
		addItem(items, item);
		BBAchievementController.instance.didPickup(item, this);
	}

	public void pickupItemWithID(string gameID, int quantity)
	{
		pickupItem(bookItem(gameID, quantity, 0));
	}

	/// <summary>
	/// With slots given (a stat roll), a stat already held is set to quantity and slots.
	/// </summary>
	public void pickupItemWithID(string gameID, int quantity, int slots)
	{
		BBInventoryItem held = inventoryItem(gameID);
		if (held != null) {
			held.slots = slots;
			held.resetQuantity(0);
		}
		pickupItem(bookItem(gameID, quantity, slots));
	}

	/// <summary>
	/// Type and name come from the book's meta item; an id the book lacks is a hidden flag named by
	/// itself (e.g. "CharacterFullyCreated").
	/// </summary>
	BBInventoryItem bookItem(string gameID, int quantity, int slots)
	{
		Hashtable record = book.gameObjectWithID(gameID);
		if (record == null) {
			return new BBInventoryItem(gameID, "hidden", gameID, quantity, slots);
		}
		return new BBInventoryItem(gameID, record["type"] as string, record["name"] as string, quantity, slots);
	}

	public void refreshStats()
	{
		foreach (BBInventoryItem item in items) {
			Hashtable record = book.gameObjectWithID(item.gameID);
			if (record == null) {
				continue;
			}
			item.type = record["type"] as string;
			item.name = record["name"] as string;
		}
	}

	/// <summary>
	/// Entering a section is one step: the per-section items are cleared, then the section's meta
	/// chunks apply in order, except those after a filter that checkFilter marks active. Showing the
	/// section the character is already in (continue, a loaded save, a back step) changes nothing.
	/// </summary>
	public void modifyWithSection(BBSection section)
	{
		if (section.sectionID == currentSectionID) {
			return;
		}
		currentSectionID = section.sectionID;
		steps++;
		purgeTemporaryItems(0);
		bool filtered = false;
		foreach (Hashtable chunk in section.metaList) {
			if (chunk["type"].Equals("filter")) {
				filtered = BBConfigManager.checkFilter(chunk);
			} else if (!filtered) {
				applyChunk(chunk["type"] as string, chunk);
			}
		}
	}

	/// <summary>
	/// "value" names the item (or the command); "qty" defaults to 1; a map position gives "x" and "y".
	/// A drop to zero or below loses the item; a minus stops a stat at zero.
	/// </summary>
	void applyChunk(string type, Hashtable chunk)
	{
		string value = chunk["value"] as string;
		int qty = chunk["qty"] == null ? 1 : BBSystemHelper.intFromHashObject(chunk["qty"]);
		BBInventoryItem item = inventoryItem(value);
		BBInventoryItem stashed = itemIn(stash, value);
		if (type == "pickup" || (type == "plus" && item == null)) {
			pickupItem(bookItem(value, qty, BBSystemHelper.intFromHashObject(chunk["slots"])));
		} else if (type == "plus") {
			item.resetQuantity(item.quantity + qty);
		} else if (type == "minus" && item != null) {
			item.resetQuantity(Mathf.Max(0, item.quantity - qty));
		} else if (type == "drop" && item != null) {
			item.resetQuantity(item.quantity - qty);
			if (item.quantity < 1) {
				items.Remove(item);
			}
		} else if (type == "stash" && item != null) {
			items.Remove(item);
			addItem(stash, item);
		} else if (type == "unstash" && stashed != null) {
			stash.Remove(stashed);
			addItem(items, stashed);
		} else if (type == "gameEngineCommand" && value == "die") {
			die();
		} else if (type == "mapPosition") {
			mapPosition = new Vector2(System.Convert.ToSingle(chunk["x"]), System.Convert.ToSingle(chunk["y"]));
		}
	}

	/// <summary>
	/// Sets the per-section items (the "tradeWasMade" count BBItemLink limits trades by) to count.
	/// </summary>
	public void purgeTemporaryItems(int count)
	{
		BBInventoryItem trades = inventoryItem("tradeWasMade");
		if (trades != null) {
			trades.resetQuantity(count);
		}
	}

	public int stepNumber()
	{
		return steps;
	}

	public void die()
	{
		dead = true;
	}

	public bool isDead()
	{
		return dead;
	}

	public bool isNewPlayer()
	{
		return !carryingItem("CharacterFullyCreated");
	}

	public ArrayList bookmarks()
	{
		return BBInventorySorter.filteredList(this, new string[] {"bookmark"});
	}

	public void clearBookmarks()
	{
		foreach (BBInventoryItem item in bookmarks()) {
			items.Remove(item);
		}
	}

	/// <summary>
	/// Counts the bookmarks carried and those a save already moved into "BBUnusedBookmarkCount".
	/// </summary>
	public bool hasBookmarks()
	{
		int count = PlayerPrefs.GetInt("BBUnusedBookmarkCount", 0);
		foreach (BBInventoryItem item in bookmarks()) {
			count += item.quantity;
		}
		return count > 0 || carryingItem("canHaveUnlimitedBookmarks");
	}
}

/*
 * Drives the sample book through Game and Program to check how a character moves between sections,
 * changes its inventory, is autosaved, bookmarked and restored, and how characters from an older
 * save file are imported. Most tests click through screens and read the text the host prints. The
 * later tests build a bare BBCharacter with sampleCharacter and feed it hand-written sections,
 * checking modifyWithSection rule by rule. Saves are read back through one path: a named
 * BBSavedGame is turned back into a character, and the autosave is simply the save under its fixed
 * key.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The character, inventory, saved games, bookmarks and old saves, played on the sample book.</summary>
public class CharacterTests
{
	/// <summary>
	/// Rebuilds the character stored under a save name; the old-save test expects null for the
	/// autosave before anything has been imported.
	/// </summary>
	static BBCharacter saved(string name)
	{
		return new BBSavedGame(name).savedCharacter();
	}

	static BBCharacter autosaved()
	{
		return saved("BBAutosaveBookmarkNameKeyUNITY");
	}

	/// <summary>
	/// Opens the heal popup, confirms it, then closes the result popup; each heal in the sample
	/// book adds 4 to life.
	/// </summary>
	static string heal()
	{
		return Game.run("click Heal", "click 0", "click 0");
	}

	/// <summary>
	/// Loads the main book and hands it to a fresh character, so section rules can be applied
	/// without playing through screens.
	/// </summary>
	static BBCharacter sampleCharacter()
	{
		Game.start();
		BBGameController.loadMainBook();
		BBCharacter c = new BBCharacter();
		c.book = BBGameController.instance.book;
		return c;
	}

	/// <summary>
	/// Builds a section from JSON chunk text, decoded into the ArrayList form that BBJSONParser
	/// produces.
	/// </summary>
	static BBSection section(int id, string chunks)
	{
		return new BBSection(id, (ArrayList)BBJSONParser.JsonDecode(chunks), null);
	}

	/// <summary>
	/// Writes JSON into the savegames file in the documents directory, which holds saves in the
	/// older format.
	/// </summary>
	static void writeOldSaves(string json)
	{
		File.WriteAllText(BBSystemHelper.documentsDirectory() + "savegames", json);
	}

	/// <summary>
	/// Holds two characters in the old format: the autosave key without the UNITY suffix at section
	/// 3 with a sword, and a named mark at section 2.
	/// </summary>
	const string oldSaves = "{\"BBAutosaveBookmarkNameKey\":{\"sectionID\":3,\"inventory\":{\"life\":8,\"talent\":5,\"sword\":1}},"
		+ "\"Old mark\":{\"sectionID\":2,\"inventory\":{\"life\":9}}}";

	[Fact]
	public void ContinueWithNewPlayerStartsSectionOne()
	{
		// A new player goes through the cover to section 1, at step 1, with the book's starting
		// life of 10.
		Game.start();
		Assert.Contains("== bookCover", Game.run("click Skip", "click Play"));
		Assert.Contains("quiet valley", Game.run("click FullScreenImage", "click Autoplay_bookCover"));
		Assert.Equal(1, Game.character.currentSectionID);
		Assert.Equal(1, Game.character.stepNumber());
		Assert.False(Game.character.isNewPlayer());
		Assert.Equal(10, Game.character.inventoryItemQuantity("life"));
		Game.noExceptions();
	}

	[Fact]
	public void ContinueWithLivingPlayerReturnsToSavedSection()
	{
		// The link leads to section 2, then Program.start relaunches, so Play must resume from the
		// autosave rather than the cover.
		Game.toFirstSection();
		Game.run("click Autoplay_activeLink#3");
		Program.start(Game.dataPath);
		Assert.Contains("At the crossroads", Game.run("click Skip", "click Play"));
		Assert.Equal(2, Game.character.stepNumber());
		Assert.Equal(10, Game.character.inventoryItemQuantity("life"));
		Game.noExceptions();
	}

	[Fact]
	public void ContinueWithDeadPlayerOffersLastBookmarkOrRestart()
	{
		Game.toFirstSection();
		// A bookmark is placed at section 2 before the two links that kill the player and return
		// to the main menu, so the dead player has a bookmark to offer.
		Game.run("click Autoplay_activeLink#3", "click Bookmark", "click 0");
		Assert.Contains("== mainMenu", Game.run("click Autoplay_activeLink#6", "click Autoplay_activeLink#1"));
		Assert.True(Game.character.isDead());
		string screen = Game.run("click Play");
		Assert.Contains("popup: Your adventure is over.", screen);
		Assert.Contains("[1] Start again", screen);
		// Choosing the first button restores the living character from that bookmark at section 2.
		Assert.Contains("At the crossroads", Game.run("click 0"));
		Assert.False(Game.character.isDead());
		Assert.Equal(2, Game.character.currentSectionID);
		Game.noExceptions();
	}

	[Fact]
	public void ContinueWithDeadPlayerWithoutBookmarksRestarts()
	{
		Game.toFirstSection();
		Game.run("click Autoplay_activeLink#3", "click Autoplay_activeLink#6", "click Autoplay_activeLink#1");
		// With no bookmark, the autosave holds the dead character, and Play restarts from the
		// cover at section 1, step 1.
		Assert.True(autosaved().isDead());
		Assert.Contains("== bookCover", Game.run("click Play"));
		Assert.False(Game.character.isDead());
		Assert.Equal(1, Game.character.currentSectionID);
		Assert.Equal(1, Game.character.stepNumber());
		Game.noExceptions();
	}

	[Fact]
	public void EnteringSectionChangesCharacterAndAutosavesItUnderItsStep()
	{
		Game.toFirstSection();
		Game.run("click Autoplay_activeLink#3", "click Autoplay_activeLink#6");
		// Sections reached by links 3 and 6 take life from 10 to 8 and set the map position.
		Assert.Equal(8, Game.character.inventoryItemQuantity("life"));
		Assert.Equal(new Vector2(120, 80), Game.character.mapPosition);
		BBSaveGamesController saves = BBGameController.instance.saveGameController;
		// Each section entered is autosaved under its step number; step 3 is section 8.
		Assert.True(saves.saveGames.Contains("BBAutosaveBookmarkStep_1"));
		BBCharacter step = saved("BBAutosaveBookmarkStep_3");
		Assert.Equal(8, step.currentSectionID);
		Assert.Equal(8, step.inventoryItemQuantity("life"));
		// saveGameNames lists only named saves, so the step autosaves do not appear in it.
		Assert.Empty(saves.saveGameNames());
		Assert.Equal(3, autosaved().stepNumber());
		Game.noExceptions();
	}

	[Fact]
	public void SaveButtonPauseAndQuitSave()
	{
		Game.toFirstSection();
		// Each heal adds 4, so the autosave reads 14, 18 and 22 after the Save button, an
		// application pause and quitting; each value shows that the event wrote a new save.
		heal();
		Game.run("click Save");
		Assert.Equal(14, autosaved().inventoryItemQuantity("life"));
		heal();
		Engine.SendToAll("OnApplicationPause", true);
		Assert.Equal(18, autosaved().inventoryItemQuantity("life"));
		heal();
		Program.quit();
		Assert.Equal(22, autosaved().inventoryItemQuantity("life"));
		Game.noExceptions();
	}

	[Fact]
	public void BookmarksArePlacedListedAndRunOut()
	{
		Game.toFirstSection();
		// The book starts with two bookmarks; the first one placed at section 2 is listed as
		// "Section 2" and the second as "Section 2 #2".
		Assert.Contains("2 bookmarks left.", Game.run("click Autoplay_activeLink#3", "click SettingsButton"));
		Assert.Contains("popup: Bookmark placed.", Game.run("click CloseSettings", "click Bookmark"));
		string list = Game.run("click 0", "click SettingsButton");
		Assert.Contains("1 bookmark left.", list);
		Assert.Contains("] Section 2\n", list);
		list = Game.run("click CloseSettings", "click Bookmark", "click 0", "click SettingsButton");
		Assert.Contains("You have no bookmarks left.", list);
		Assert.Contains("] Section 2 #2", list);
		// With no bookmarks left, the Bookmark button only shows a popup, and the count stays at
		// two saves.
		Assert.Contains("popup: You have no bookmarks left.", Game.run("click CloseSettings", "click Bookmark"));
		Assert.Equal(2, BBGameController.instance.saveGameController.saveGameNames().Count);
		Game.noExceptions();
	}

	[Fact]
	public void OldCharactersAreRescuedIntoSavesOnlyOnce()
	{
		// Game.start already sets the rescue flag, so an old file written afterwards is ignored on
		// the next launch.
		Game.start();
		Assert.True(PlayerPrefs.HasKey("BBHasRescuedCharacters"));
		writeOldSaves(oldSaves);
		Program.start(Game.dataPath);
		Assert.Null(autosaved());
		// With the flag cleared, the next launch imports both old characters: the old autosave
		// becomes the current autosave at section 3 with life 8, and the sword is resolved to the
		// book's item.
		PlayerPrefs.DeleteKey("BBHasRescuedCharacters");
		Program.start(Game.dataPath);
		Assert.True(BBGameController.instance.saveGameController.saveGameNames().Contains("Old mark"));
		Assert.Contains("Stalls crowd the square", Game.run("click Skip", "click Play"));
		Assert.Equal(8, Game.character.inventoryItemQuantity("life"));
		Assert.Equal("Sword", Game.character.inventoryItem("sword").name);
		Assert.Equal(9, saved("Old mark").inventoryItemQuantity("life"));
		// A further launch does not import again, so changing the old file to section 5 leaves the
		// autosave at section 3.
		writeOldSaves(oldSaves.Replace("\"sectionID\":3", "\"sectionID\":5"));
		Program.start(Game.dataPath);
		Assert.Equal(3, autosaved().currentSectionID);
		Game.noExceptions();
	}

	[Fact]
	public void HealAddsTheConfiguredAmountToLife()
	{
		Game.toFirstSection();
		// Heal shows the current life and adds the configured amount: 10 becomes 14.
		Assert.Contains("popup: Your life is 10. Heal?", Game.run("click Heal"));
		Assert.Contains("popup: Your life is now 14.", Game.run("click 0"));
		Assert.Equal(14, Game.character.inventoryItemQuantity("life"));
		Game.noExceptions();
	}

	[Fact]
	public void HealButtonMovesWhilePressedAndComesBackAfterTheReleaseOrATouchEndingOffIt()
	{
		Game.toFirstSection();
		Transform heal = GameObject.Find("Heal").transform;
		Vector3 rest = heal.localPosition;
		Vector2 on = HostScreen.screenPosition(heal.gameObject);
		// The touch is tried twice, first released 45 units below the button and then on it. Only
		// a release over the button opens the heal popup, and in both cases the button moves by
		// its press offset and then returns to its rest position.
		foreach (bool endsOnIt in new[] { false, true }) {
			Vector2 end = endsOnIt ? on : on + new Vector2(0, 45);
			Engine.SetTouches(new Touch { position = on, phase = TouchPhase.Began });
			Game.run("wait 1");
			Assert.Equal(rest + heal.GetComponent<BBMoveOnPress>().movementVector, heal.localPosition);
			Engine.SetTouches(new Touch { position = end, phase = TouchPhase.Ended });
			Assert.Equal(endsOnIt, Game.run("wait 1").Contains("popup: Your life is 10. Heal?"));
			Assert.Equal(rest, heal.localPosition);
		}
		Game.noExceptions();
	}

	[Fact]
	public void StatusShowsLifeTalentAndLifeSlots()
	{
		Game.toFirstSection();
		// After the sections reached by links 3 and 6, life is 8 of its 10 slots and talent is 5.
		string screen = Game.run("click Autoplay_activeLink#3", "click Autoplay_activeLink#6", "click Status");
		Assert.Contains("Life: 8 / Talent: 5", screen);
		Assert.Contains("Life slots: 8/10", screen);
		Game.noExceptions();
	}

	[Fact]
	public void InventoryListsUsableItemsAndUsesOne()
	{
		Game.toFirstSection();
		// The single healing potion adds 4 to life and is removed, so the list shows "Nothing
		// here." right away and again after reopening.
		Assert.Contains("[UsableItem(Clone)] Healing Potion (1)", Game.run("click Inventory"));
		Assert.Contains("popup: Use Healing Potion?", Game.run("click UsableItem(Clone)"));
		string screen = Game.run("click 0");
		Assert.Contains("Nothing here.", screen);
		Assert.DoesNotContain("Healing Potion", screen);
		Assert.Equal(14, Game.character.inventoryItemQuantity("life"));
		Assert.False(Game.character.carryingItem("potion"));
		Assert.Contains("Nothing here.", Game.run("click CloseInventory", "click Inventory"));
		Game.noExceptions();
	}

	[Fact]
	public void PickupAddsToHeldItemAndDropBelowZeroLosesIt()
	{
		BBCharacter c = sampleCharacter();
		// Pickups stack on the held item, so 1 + 2 = 3 swords. Dropping rope, which is not
		// carried, adds nothing, so the sword is the only item.
		c.modifyWithSection(section(3, "[{\"type\":\"pickup\",\"value\":\"sword\"},{\"type\":\"pickup\",\"value\":\"sword\",\"qty\":2},{\"type\":\"drop\",\"value\":\"rope\"}]"));
		Assert.Single(c.items);
		Assert.Equal(3, c.inventoryItemQuantity("sword"));
		c.modifyWithSection(section(4, "[{\"type\":\"drop\",\"value\":\"sword\",\"qty\":2}]"));
		Assert.Equal(1, c.inventoryItemQuantity("sword"));
		// Dropping 4 from 1 removes the item entirely instead of leaving a negative count.
		c.modifyWithSection(section(5, "[{\"type\":\"drop\",\"value\":\"sword\",\"qty\":4}]"));
		Assert.Null(c.inventoryItem("sword"));
	}

	[Fact]
	public void PlusAndMinusChangeAStatThatStopsAtZero()
	{
		BBCharacter c = sampleCharacter();
		// A plus without qty adds 1, so talent is 2 + 1 = 3 and is created with type talentStat; a
		// minus on a stat that is not held creates nothing.
		c.modifyWithSection(section(3, "[{\"type\":\"plus\",\"value\":\"talent\",\"qty\":2},{\"type\":\"plus\",\"value\":\"talent\"},{\"type\":\"minus\",\"value\":\"charm\"}]"));
		Assert.Equal(3, c.inventoryItemQuantity("talent"));
		Assert.Equal("talentStat", c.inventoryItem("talent").type);
		Assert.Null(c.inventoryItem("charm"));
		// Taking 5 from 3 leaves talent at 0, and the item is kept.
		c.modifyWithSection(section(4, "[{\"type\":\"minus\",\"value\":\"talent\",\"qty\":5}]"));
		Assert.Equal(0, c.inventoryItem("talent").quantity);
	}

	[Fact]
	public void StashKeepsAnItemUntilUnstashed()
	{
		BBCharacter c = sampleCharacter();
		c.pickupItemWithID("sword", 2);
		// Stashing moves the whole sword stack out of the inventory; stashing rope, which is not
		// carried, adds nothing to the stash.
		c.modifyWithSection(section(5, "[{\"type\":\"stash\",\"value\":\"sword\"},{\"type\":\"stash\",\"value\":\"rope\"}]"));
		Assert.False(c.carryingItem("sword"));
		Assert.Single(c.stash);
		// The second unstash finds nothing, so the stack comes back once with its quantity of 2.
		c.modifyWithSection(section(2, "[{\"type\":\"unstash\",\"value\":\"sword\"},{\"type\":\"unstash\",\"value\":\"sword\"}]"));
		Assert.Equal(2, c.inventoryItemQuantity("sword"));
		Assert.Empty(c.stash);
	}

	[Fact]
	public void SectionAppliesOncePerVisitAndCountsAStep()
	{
		BBCharacter c = sampleCharacter();
		// Here the filter on gamebookPrefix=other keeps rope from being picked up, and the empty
		// filter after it lets lantern through.
		BBSection market = section(3, "[{\"type\":\"pickup\",\"value\":\"sword\"},{\"type\":\"filter\",\"value\":\"gamebookPrefix=other\"},"
			+ "{\"type\":\"pickup\",\"value\":\"rope\"},{\"type\":\"filter\",\"value\":\"\"},{\"type\":\"pickup\",\"value\":\"lantern\"}]");
		// tradeWasMade is set before entry and reads 0 afterwards, so entering a section clears
		// it.
		c.pickupItemWithID("tradeWasMade", 1);
		c.modifyWithSection(market);
		Assert.Equal(0, c.inventoryItemQuantity("tradeWasMade"));
		Assert.False(c.carryingItem("rope"));
		Assert.True(c.carryingItem("lantern"));
		// Entering the same section again at once applies nothing and counts no step, leaving step
		// 1 and one sword.
		c.modifyWithSection(market);
		Assert.Equal(1, c.stepNumber());
		Assert.Equal(1, c.inventoryItemQuantity("sword"));
		// With another section in between, the market applies again, giving step 3 and two swords.
		c.modifyWithSection(section(2, "[]"));
		c.modifyWithSection(market);
		Assert.Equal(3, c.stepNumber());
		Assert.Equal(2, c.inventoryItemQuantity("sword"));
	}

	[Fact]
	public void ArchiveRoundTripKeepsTheCharacter()
	{
		BBCharacter c = sampleCharacter();
		// The round trip goes through JSON text, so everything kept must survive encoding. The die
		// command marks the character dead, and the rope ends up in the stash.
		c.modifyWithSection(section(8, "[{\"type\":\"pickup\",\"value\":\"life\",\"qty\":8,\"slots\":10},{\"type\":\"pickup\",\"value\":\"rope\"},"
			+ "{\"type\":\"stash\",\"value\":\"rope\"},{\"type\":\"mapPosition\",\"x\":120,\"y\":80},{\"type\":\"gameEngineCommand\",\"value\":\"die\"}]"));
		c.pickupItem(new BBInventoryItem("playerName", "playerName", "Alice"));
		BBCharacter back = new BBCharacter((Hashtable)BBJSONParser.JsonDecode(BBJSONParser.JsonEncode(c.archiveRepresentation())));
		Assert.Equal(8, back.currentSectionID);
		Assert.Equal(1, back.stepNumber());
		Assert.True(back.isDead());
		Assert.Equal(new Vector2(120, 80), back.mapPosition);
		Assert.Equal(10, back.inventoryItem("life").slots);
		Assert.Equal("lifeStat", back.inventoryItem("life").type);
		Assert.Equal("Alice", back.name());
		Assert.Equal("rope", ((BBInventoryItem)back.stash[0]).gameID);
	}

	[Fact]
	public void HasBookmarksCountsCarriedAndSavedBookmarks()
	{
		// hasBookmarks counts carried bookmark items, the BBUnusedBookmarkCount preference and the
		// unlimited-bookmarks item.
		BBCharacter c = sampleCharacter();
		BBGameController.instance.character = c;
		Assert.False(c.hasBookmarks());
		c.pickupItemWithID("bookmark", 2);
		Assert.True(c.hasBookmarks());
		// After the autosave, bookmarks() is empty but hasBookmarks stays true; setting the
		// preference to 0 makes it false, so the count is read from that preference.
		BBGameController.instance.saveGameController.autosaveCharacter(c);
		Assert.Empty(c.bookmarks());
		Assert.True(c.hasBookmarks());
		PlayerPrefs.SetInt("BBUnusedBookmarkCount", 0);
		Assert.False(c.hasBookmarks());
		c.pickupItemWithID("canHaveUnlimitedBookmarks", 1);
		Assert.True(c.hasBookmarks());
	}

	[Fact]
	public void BookmarkNameTakenAgainGetsTheNextNumber()
	{
		Game.toFirstSection();
		BBSaveGamesController saves = BBGameController.instance.saveGameController;
		// With unlimited bookmarks, repeated names get " #2" and " #3" in order, another section
		// gets its own plain name, and the unused count stays 0.
		Game.character.pickupItemWithID("canHaveUnlimitedBookmarks", 1);
		for (int i = 0; i < 3; i++) saves.useNextBookmarkForCharacter(Game.character, 14);
		saves.useNextBookmarkForCharacter(Game.character, 9);
		Assert.Equal(new ArrayList { "Section 14", "Section 14 #2", "Section 14 #3", "Section 9" }, saves.saveGameNames());
		Assert.Equal(0, PlayerPrefs.GetInt("BBUnusedBookmarkCount"));
	}
}

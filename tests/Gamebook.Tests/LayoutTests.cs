/*
 * Drives the gamebook with scripted input commands and checks the screen text, scene names,
 * PlayerPrefs and live objects that result. It covers the intro and menu, paging, links, display
 * IDs, death, going back, bookmarks, font and skin settings, images and the extras menu. Most
 * tests first reach a known page through Game.toFirstSection or toCrossroads. They then pass
 * commands such as "click Name", "type", "drag" or "wait" to Game.run and search the screen text
 * it returns. Several tests change book configuration through config or PlayerPrefs before the
 * step that should read it, so the order of setup and clicks matters. Most finish with
 * Game.noExceptions.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>The start, the page layout, links, flips, back steps, bookmarks, fonts, skins, images and the extras menu.</summary>
public class LayoutTests
{
	/// <summary>
	/// Looked up on every access, so it finds whichever BBMasterLayout the current scene holds. The
	/// as-cast makes it null when there is none.
	/// </summary>
	static BBMasterLayout layout { get { return Object.FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout; } }

	/// <summary>
	/// Adds one key/value pair to the book configuration. Later reads of that key see the new
	/// value, which the random display ID and zoom tests rely on.
	/// </summary>
	static void config(string key, string value)
	{
		BBConfigManager.instance.addBookConfigEntries(new Hashtable { { key, value } });
	}

	/// <summary>
	/// Follows the third active link of section one to the crossroads page, section 2, as the
	/// bookmark and go-back tests confirm, and returns that page's screen text.
	/// </summary>
	static string toCrossroads()
	{
		Game.toFirstSection();
		return Game.run("click Autoplay_activeLink#3");
	}

	[Fact]
	public void GameOpensThroughTheIntroOrItsSkipToTheMenuAndContinueShowsSectionOne()
	{
		// Game.start lands on the intro scene, and Skip goes straight to the main menu with its
		// Play button.
		Assert.Contains("== introScene", Game.start());
		Assert.Contains("[Play] Play", Game.run("click Skip"));
		// Play passes through the full-screen cover image and the book cover before section one,
		// which fits on a single page.
		string page = Game.run("click Play", "click FullScreenImage", "click Autoplay_bookCover");
		Assert.Contains("== GamePage  page 1/1", page);
		Assert.Contains("You wake at the edge of a quiet valley.", page);

		// With BBSkipIntro set, a fresh Program.start loads mainMenu directly instead of the
		// intro.
		PlayerPrefs.SetInt("BBSkipIntro", 1);
		Program.start(Game.dataPath);
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Game.noExceptions();
	}

	[Fact]
	public void ReadingJoinsTheNameAndFlipsPagesSplitAtThePagebreak()
	{
		string page = Game.toFirstSection();
		// Section one splices the configured default for an empty name input into its text. The
		// expected string is therefore built from that config value rather than written out.
		Assert.Contains("calls out: " + BBConfigManager.instance.stringForKey("input link no input default") + ", are you ready?", page);
		Game.run("click Autoplay_activeLink#3");
		// Link 7 from the crossroads leads to a section split by a page break. Its first page
		// holds neither the text after the break nor the spacer.
		string first = Game.run("click Autoplay_activeLink#7");
		Assert.Contains("page 1/2", first);
		Assert.DoesNotContain("after a page break", first);
		Assert.DoesNotContain("Spacer(Clone)", first);
		string last = Game.run("click NextPage");
		Assert.Contains("page 2/2", last);
		Assert.Contains("This page came after a page break.", last);
		// The dump lists the spacer with a value after "="; the retro skin test expects
		// retroSpacer there instead.
		Assert.Contains("Spacer(Clone)=spacer", last);
		// Each input path is checked in both directions: the buttons, the side tap zones, and a
		// horizontal drag, where -100 in x moves forward and +100 moves back.
		Assert.Contains("page 1/2", Game.run("click PrevPage"));
		Assert.Contains("page 2/2", Game.run("click TapRight"));
		Assert.Contains("page 1/2", Game.run("click TapLeft"));
		Assert.Contains("page 2/2", Game.run("drag TapCenter -100 0"));
		Assert.Contains("page 1/2", Game.run("drag TapCenter 100 0"));
		Game.noExceptions();
	}

	[Fact]
	public void LinksApplyTheirSectionAndAUsedOneIsShownUsedAndNotFollowed()
	{
		Game.toFirstSection();
		// Link 1 asks for a name. After Alice is typed and confirmed, the link turns inactive but
		// stays on the page.
		Game.run("click Autoplay_activeLink#1", "type Alice");
		Assert.Contains("[inactiveLink] Tell us your name", Game.run("click 0"));
		// Clicking the used link opens no popup and leaves the character in section 1.
		string page = Game.run("click inactiveLink");
		Assert.DoesNotContain("popup:", page);
		Assert.Contains("You wake at the edge", page);
		Assert.Equal(1, Game.character.currentSectionID);
		Game.run("click Autoplay_activeLink#2");
		// Reaching the market applies its section, seen as one sword in the inventory.
		Assert.Contains("Stalls crowd the square.", Game.run("click Autoplay_activeLink#1"));
		Assert.Equal(1, Game.character.inventoryItemQuantity("sword"));
		Game.noExceptions();
	}

	[Fact]
	public void RandomDisplayIdsAreShownWhenConfigured()
	{
		Game.toFirstSection();
		// The setting is added after section one is already shown, so it first affects the
		// crossroads page loaded next. The page number reads 14 and the links show 23 and 100, yet
		// link 1 still leads to the market.
		config("use random display IDs", "YES");
		string page = Game.run("click Autoplay_activeLink#3");
		Assert.Contains("  14\n", page);
		Assert.Contains("Visit the market (23)", page);
		Assert.Contains("Take the long road home (100)", page);
		Assert.Contains("Stalls crowd the square.", Game.run("click Autoplay_activeLink#1"));
		Game.noExceptions();
	}

	[Fact]
	public void DeathLeadsToTheMenuAndContinueOffersTheBookmarkOrARestart()
	{
		toCrossroads();
		// A bookmark is set and confirmed at the crossroads before link 6. The next link from
		// there ends in death and returns to the menu.
		Game.run("click Bookmark", "click 0", "click Autoplay_activeLink#6");
		Assert.Contains("== mainMenu", Game.run("click Autoplay_activeLink#1"));
		Assert.True(Game.character.isDead());
		// Play for a dead character offers the last bookmark (0) or a restart (1). The restart
		// clears the dead state and opens the book cover.
		string popup = Game.run("click Play");
		Assert.Contains("Your adventure is over.", popup);
		Assert.Contains("[0] Last bookmark", popup);
		Assert.Contains("== bookCover", Game.run("click 1"));
		Assert.False(Game.character.isDead());
		Game.noExceptions();
	}

	[Fact]
	public void GoBackConfirmsAndFadesToThePreviousSection()
	{
		toCrossroads();
		Game.run("click Autoplay_activeLink#1");
		// GoBack asks for confirmation: button 1 declines and keeps the market page, and button 0
		// accepts.
		Assert.Contains("Go back to the previous section?", Game.run("click GoBack"));
		Assert.Contains("Stalls crowd", Game.run("click 1"));
		string page = Game.run("click GoBack", "click 0");
		Assert.Contains("At the crossroads", page);
		Assert.DoesNotContain("popup:", page);
		// Once the fade back has finished, the fade camera is switched off again.
		Assert.False(GameObject.Find("FadeCamera").GetComponent<Camera>().enabled);
		Game.noExceptions();
	}

	[Fact]
	public void ABookmarkFromTheListShowsItsSectionAndClosesTheSettings()
	{
		toCrossroads();
		// After section 2 is bookmarked and left, the settings panel lists it as a row. Confirming
		// that row jumps back and closes the panel.
		Game.run("click Bookmark", "click 0", "click Autoplay_activeLink#1", "click SettingsButton");
		Assert.Contains("Use Section 2?", Game.run("click BookmarkRow(Clone)"));
		string page = Game.run("click 0");
		Assert.Contains("At the crossroads", page);
		Assert.DoesNotContain("[CloseSettings]", page);
		// A closed settings panel is scaled to 0.001 in x rather than deactivated, which is why
		// GameObject.Find, which sees only active objects, still finds it.
		Assert.Equal(0.001f, GameObject.Find("SettingsPanel").transform.localScale.x);
		Assert.Equal(2, Game.character.currentSectionID);
		Game.noExceptions();
	}

	[Fact]
	public void FontSizeFontStyleAndSkinEachReLayThePage()
	{
		Game.toFirstSection();
		Game.run("click SettingsButton");
		// A text object held from before a setting change compares equal to null afterwards,
		// because Unity treats destroyed objects as null. That shows the page was laid out again.
		GameObject word = GameObject.Find("Text(Clone)");
		Assert.Contains("11 [FontSmaller]", Game.run("click FontBigger"));
		Assert.True(word == null);
		word = GameObject.Find("Text(Clone)");
		// One FontBigger step from the default gives 11, and each text clone's x scale equals the
		// font size.
		Assert.Equal(11f, word.transform.localScale.x);
		// FontStyle cycles Sans, Typewriter, then back to Serif, and the layout's regular font
		// follows the choice.
		Assert.Contains("[FontStyle] Sans", Game.run("click FontStyle"));
		Assert.True(word == null);
		Assert.Equal("sans", layout.regularFont.dynamicFont.name);
		Assert.Contains("[FontStyle] Typewriter", Game.run("click FontStyle"));
		Assert.Contains("[FontStyle] Serif", Game.run("click FontStyle"));
		word = GameObject.Find("Text(Clone)");
		// The retro skin swaps the spacer and paper objects and rebuilds the text as well.
		Assert.Contains("Spacer(Clone)=retroSpacer", Game.run("click RetroSkin"));
		Assert.True(word == null);
		Assert.True(GameObject.Find("PaperRetro") != null && GameObject.Find("PaperNormal") == null);
		Game.noExceptions();
	}

	[Fact]
	public void InlineImagesZoomAndTheFullScreenImageCloses()
	{
		Game.start();
		string cover = Game.run("click Skip", "click Play");
		// The book cover shows the cover image full screen with a touch handler, and clicking it
		// removes it.
		Assert.Contains("images: cover", cover);
		Assert.Contains("touch: FullScreenImage", cover);
		Assert.DoesNotContain("FullScreenImage", Game.run("click FullScreenImage"));
		Game.run("click Autoplay_bookCover", "click Autoplay_activeLink#3");
		string page = Game.run("click Autoplay_activeLink#1");
		// The market page carries a 600x300 inline image. Clicking it opens BigImageCanvas, and
		// clicking that canvas closes it.
		Assert.Contains("market 600x300", page);
		Assert.Contains("BigImageCanvas=", Game.run("click InlineImage(Clone)"));
		Assert.DoesNotContain("BigImageCanvas", Game.run("click BigImageCanvas"));
		Game.noExceptions();
	}

	[Fact]
	public void ExtrasOpenTheRulesGalleryAchievementsAndLore()
	{
		Game.start();
		Game.run("click Skip");
		// The extras popup offers four choices, as the later clicks show: 0 rules, 1 gallery, 2
		// achievements and 3 lore.
		Assert.Contains("[3] Lore", Game.run("click Extras"));
		Assert.Contains("== achievements", Game.run("click 2"));
		Game.run("click Back", "click Extras");
		// Rules open as a GamePage and are left through Menu, while the other extras are left
		// through Back.
		string rules = Game.run("click 0");
		Assert.Contains("== GamePage", rules);
		Assert.Contains("Read each section", rules);
		Game.run("click Menu", "click Extras");
		Assert.Contains("== artGallery", Game.run("click 1"));
		Assert.Contains("BigImageCanvas=", Game.run("click Zoom"));
		Game.run("click BigImageCanvas", "click Back", "click Extras");
		Assert.Contains("Long ago the valley", Game.run("click 3"));
		Game.noExceptions();
	}

	[Fact]
	public void PagesFollowTheFontSize()
	{
		toCrossroads();
		// At the default size the crossroads fits one page. Raising BBFontSize to 40 and posting
		// BBUpdateFont splits it onto two pages without any click.
		Assert.Equal(1, layout.pageCount);
		PlayerPrefs.SetFloat("BBFontSize", 40f);
		BBNotificationServer.instance.postNotification("BBUpdateFont");
		Assert.Equal(2, layout.pageCount);
		// Two NextPage clicks from page 1 of 2 still end on the last page, so paging stops there.
		string last = Game.run("click NextPage", "click NextPage");
		Assert.Contains("page " + layout.pageCount + "/" + layout.pageCount, last);
		Assert.Contains("Take the long road home", last);
		Assert.Contains("Spacer(Clone)", last);
		// Dropping the size to 10 brings the page back to one.
		PlayerPrefs.SetFloat("BBFontSize", 10f);
		BBNotificationServer.instance.postNotification("BBUpdateFont");
		Assert.Equal(1, layout.pageCount);
	}

	[Fact]
	public void DisplayIdsComeFromTheMapWhenRandomElseTheSectionsOwn()
	{
		Game.start();
		// Two turnto chunks link to sections 3 and 7, while the map has entries only for 2 and 3.
		ArrayList chunks = (ArrayList)BBJSONParser.JsonDecode("[{\"type\":\"turnto\",\"value\":{\"link\":\"a\",\"sectionID\":3}},{\"type\":\"turnto\",\"value\":{\"link\":\"b\",\"sectionID\":7}}]");
		Hashtable map = new Hashtable { { "2", "14" }, { "3", "23" } };
		BBSection plain = new BBSection(2, chunks, map);
		// Without the random-ID setting the map is ignored, and both displayID and the link
		// display numbers are the real IDs.
		Assert.Equal(2, plain.displayID);
		Assert.Equal(3, ((BBStoryLink)plain.tokenList[0]).displaySection);
		config("use random display IDs", "YES");
		BBSection random = new BBSection(2, chunks, map);
		// With the setting on, 2 maps to 14 and 3 to 23. Section 7 has no map entry, so it shows
		// as itself, and its real sectionID is unchanged either way.
		Assert.Equal(14, random.displayID);
		Assert.Equal(23, ((BBStoryLink)random.tokenList[0]).displaySection);
		Assert.Equal(7, ((BBStoryLink)random.tokenList[1]).displaySection);
		Assert.Equal(7, ((BBStoryLink)random.tokenList[1]).sectionID);
		// Section 5 has no map entry either, so its displayID stays 5.
		Assert.Equal(5, new BBSection(5, chunks, map).displayID);
	}

	[Fact]
	public void LinkToMinusOneOnlyClosesANonGameBook()
	{
		Game.toFirstSection();
		// Menu, Extras, 0 opens the rules book. Linking to -1 there returns to the main menu
		// without killing the character.
		Game.run("click Menu", "click Extras", "click 0");
		layout.linkActionTo(-1);
		// Time is let pass before the scene name is read.
		Program.settle(1f);
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Assert.False(Game.character.isDead());
		Game.noExceptions();
	}

	[Fact]
	public void GoingBackRestoresThePreviousSectionsCharacterButNotBeforeTheFirstStep()
	{
		toCrossroads();
		// Link 6 from the crossroads costs 2 life (10 to 8). Going back restores the character as
		// it was at section 2, and the autosave holds section 2 at step 2.
		Game.run("click Autoplay_activeLink#6");
		Assert.Equal(8, Game.character.inventoryItemQuantity("life"));
		Game.run("click GoBack", "click 0");
		Assert.Equal(10, Game.character.inventoryItemQuantity("life"));
		Assert.Equal(2, Game.character.currentSectionID);
		BBCharacter autosave = BBGameController.instance.saveGameController.loadAutosavedCharacter();
		Assert.Equal(2, autosave.currentSectionID);
		Assert.Equal(2, autosave.stepNumber());
		// One more go back reaches section 1 at step 1. A further one changes nothing, and the
		// character-creation flag survives.
		Game.run("click GoBack", "click 0");
		Assert.Contains("You wake at the edge", Game.run("click GoBack", "click 0"));
		Assert.Equal(1, Game.character.currentSectionID);
		Assert.Equal(1, Game.character.stepNumber());
		Assert.True(Game.character.carryingItem("CharacterFullyCreated"));
		Game.noExceptions();
	}

	[Fact]
	public void FontSizeIsClampedToTheConfiguredRange()
	{
		Game.toFirstSection();
		Game.run("click SettingsButton");
		// The ends of the range are written straight to PlayerPrefs. A step past 16 or below 8
		// leaves the value unchanged, so 8 to 16 is the accepted range here.
		PlayerPrefs.SetFloat("BBFontSize", 16f);
		Assert.Contains("16 [FontSmaller]", Game.run("click FontBigger"));
		Assert.Equal(16f, PlayerPrefs.GetFloat("BBFontSize"));
		PlayerPrefs.SetFloat("BBFontSize", 8f);
		Assert.Contains("8 [FontSmaller]", Game.run("click FontSmaller"));
		Assert.Equal(8f, GameObject.Find("Text(Clone)").transform.localScale.x);
	}

	[Fact]
	public void AZoomExceptionOrForbiddenZoomLeavesTheImageUnzoomable()
	{
		toCrossroads();
		// With market in the comma-separated exception list, clicking the market image opens no
		// zoom canvas.
		config("image zoom exception list", "sphinx,market");
		string page = Game.run("click Autoplay_activeLink#1", "click InlineImage(Clone)");
		Assert.Contains("market 600x300", page);
		Assert.DoesNotContain("BigImageCanvas", page);
		// The exception list is then emptied and zooming is turned off in general, which also
		// keeps the image from zooming.
		config("image zoom exception list", "");
		config("allow image zooming", "NO");
		Game.run("click Autoplay_activeLink#4", "click Autoplay_activeLink#1");
		Assert.DoesNotContain("BigImageCanvas", Game.run("click InlineImage(Clone)"));
	}
}

/*
 * Plays the sample book and the extras screens to check achievements: item counts, image views,
 * dice results, the popup queue and saved counts. It also checks the perps list with its tally
 * marks, the art gallery and big-image view, the map marker, sharing, analytics events and the
 * autoplayer modes. Achievements are driven either through the game's screens or directly on the
 * controller singleton: incrementItem records counts, checkItemAchievements or a gain call turns
 * counts into achievements, and has looks up the stored record. Time moves through
 * Engine.RunSeconds or "wait" commands, so popups and the autoplayer advance between checks.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Achievements, perps and tally, gallery, map, sharing, analytics and the autoplayer.</summary>
public class ExtrasTests
{
	static BBAchievementController achievements { get { return BBAchievementController.instance; } }

	static bool has(string achievementID)
	{
		// Gained achievements are stored as counts under their ID with an "ACH" prefix, so
		// has("achSword") reads "ACHachSword".
		return achievements.hasGainedAchievement("ACH" + achievementID);
	}

	static string extras(int button)
	{
		// Skips the intro, opens Extras and presses a numbered button; in these tests, 1 leads to
		// the gallery and 2 to the achievements and perps list.
		return Game.run("click Skip", "click Extras", "click " + button);
	}

	static string extrasWith(string gameID, int count, int button)
	{
		// Restarts the game, adds count to one item and lets the controller check item
		// achievements before opening the extras button, so the screen reflects that count.
		Game.start();
		achievements.incrementItem(gameID, count);
		achievements.checkItemAchievements(null);
		return extras(button);
	}

	static StringWriter captureLog()
	{
		StringWriter log = new StringWriter();
		Engine.Log = log;
		return log;
	}

	static GameObject child(string parent, string name)
	{
		// Finds a direct child by name. Transform.Find returns null for a missing child, so
		// reading .gameObject then throws.
		return GameObject.Find(parent).transform.Find(name).gameObject;
	}

	static string popupText()
	{
		return child("BBAchievementPopup", "Label").GetComponent<UILabel>().text;
	}

	static string marks()
	{
		List<string> names = new List<string>();
		// Collects the sprite name of every tally mark object, joined by commas in the order
		// FindObjectsOfType returns them.
		foreach (BBTallyMark mark in Object.FindObjectsOfType(typeof(BBTallyMark))) names.Add(mark.GetComponent<UISprite>().spriteName);
		return string.Join(",", names);
	}

	[Fact]
	public void ItemAchievementPopsUpOnceWithItsSound()
	{
		Game.toFirstSection();
		PlayerPrefs.SetInt("BBSoundEffectsOn", 1);
		// The sound object is told directly that the settings changed, so it uses the new
		// preference before the market page is entered.
		GameObject.Find("SoundFX").SendMessage("BBSoundSettingsChanged");
		StringWriter log = captureLog();
		// Taking the market page's first link picks up a sword, which gains Armed with a popup and
		// its sound.
		string market = Game.run("click Autoplay_activeLink#3", "click Autoplay_activeLink#1");
		Assert.Contains("Achievement gained: Armed: You found a sword.", market);
		Assert.Contains("[audio] play achievementGained", log.ToString());
		Assert.DoesNotContain("Armed", Game.run("wait 4"));
		// A second sword raises the sword count to 2 without gaining Armed again; the
		// achievement's own record stays at 1.
		string again = Game.run("click Autoplay_activeLink#4", "click Autoplay_activeLink#1");
		Assert.DoesNotContain("Achievement gained", again);
		Assert.Equal(2, achievements.itemCount("sword"));
		Assert.Equal(1, achievements.itemCount("ACHachSword"));
		// The counts are written to the allItemsWithCountsUNITY file in the data folder as a
		// quoted key followed by its count.
		Assert.Contains("\"ACHachSword\":1", File.ReadAllText(Path.Combine(Game.dataPath, "allItemsWithCountsUNITY")));
		Game.noExceptions();
	}

	[Fact]
	public void SeeingAnImageGainsItsAchievementWithoutAPopup()
	{
		Game.toFirstSection();
		// Reaching the sphinx page shows its image, which gains imgSphinx without any popup.
		string sphinx = Game.run("click Autoplay_activeLink#3", "click Autoplay_activeLink#3");
		Assert.DoesNotContain("Achievement gained", sphinx);
		Assert.True(has("imgSphinx"));
		Game.noExceptions();
	}

	[Fact]
	public void AchievementsScreenListsTheConfiguredOrderEarnedOnesAsThumbnails()
	{
		Game.start();
		// With auto-sort off, the configured order is used. The unknown ID "nothing" is skipped,
		// so three entries fill slots 0 to 2 and no slot 3 exists.
		BBConfigManager.instance.addTempConfigEntries(new Hashtable { { "autoSortAchievements", "NO" }, { "achievementOrder", "achExplorer,achSword,nothing,luckyRoller" } });
		achievements.incrementItem("sword", 1);
		achievements.checkItemAchievements(null);
		string screen = extras(2);
		// An earned achievement shows as its thumbnail and an unearned one by its name.
		Assert.Contains("[Achievement0] Explorer [Achievement1] (achSwordThumb) [Achievement2] Lucky Roller", screen);
		Assert.Null(HostScreen.find("Achievement3"));
		// Clicking an unearned achievement shows its popup as a preview without gaining it.
		Assert.Contains("Achievement gained: Explorer: You carry a lantern and a rope.", Game.run("click Achievement0"));
		Assert.False(has("achExplorer"));
		Game.noExceptions();
	}

	[Fact]
	public void SavedCountsAreReadBackAndCheckedWhenTheMenuOpens()
	{
		Game.start();
		achievements.incrementItem("lantern", 1);
		achievements.incrementItem("rope", 1);
		achievements.gainAchievementWithID("luckyRoller", false);
		// Restarting on the same data folder reloads the saved counts. Item achievements are not
		// checked at load, only on the Skip into the menu, which is when Explorer is gained.
		Program.start(Game.dataPath);
		Assert.Equal(1, achievements.itemCount("rope"));
		Assert.False(has("achExplorer"));
		Assert.Contains("Achievement gained: Explorer", Game.run("click Skip"));
		Assert.True(has("achExplorer"));
		string screen = Game.run("wait 4", "click Extras", "click 2");
		Assert.Contains("[Achievement0] Armed [Achievement1] (achExplorerThumb) [Achievement2] (luckyRollerThumb)", screen);
		Assert.Contains("[Achievement3] Unlucky Roller", screen);
		Game.noExceptions();
	}

	[Fact]
	public void AchievementNeedsEachRequiredIdAtItsCountAndIsGainedOnce()
	{
		// Explorer needs both lantern and rope. Adding 0 rope leaves rope short. Rope at 1 with
		// lantern lowered back to 0 is still short. Lantern raised by 2 meets both.
		Game.start();
		achievements.incrementItem("lantern", 1);
		achievements.incrementItem("rope", 0);
		achievements.checkItemAchievements(null);
		Assert.False(has("achExplorer"));
		achievements.incrementItem("rope", 1);
		achievements.incrementItem("lantern", -1);
		achievements.checkItemAchievements(null);
		Assert.False(has("achExplorer"));
		achievements.incrementItem("lantern", 2);
		achievements.checkItemAchievements(null);
		// Checking a second time does not gain Explorer again: both ACHachExplorer and the plain
		// achExplorer count stay at 1.
		achievements.checkItemAchievements(null);
		Assert.Equal(1, achievements.itemCount("ACHachExplorer"));
		Assert.Equal(1, achievements.itemCount("achExplorer"));
		Game.noExceptions();
	}

	[Fact]
	public void PopupsQueueInTheOrderGained()
	{
		Game.start();
		// A popup requested for an unknown ID shows no name, and the expected list below has no
		// entry for it.
		BBAchievementPopup.popupWithAchievement("noSuchAchievement");
		achievements.incrementItem("rope", 1);
		achievements.incrementItem("lantern", 1);
		achievements.incrementItem("sword", 1);
		achievements.checkItemAchievements(null);
		achievements.gainAchievementWithID("luckyRoller", true);
		List<string> shown = new List<string>();
		// Samples the popup label every quarter second for 15 seconds and records a name only when
		// it differs from the last one recorded.
		for (int i = 0; i < 60; i++, Engine.RunSeconds(0.25f)) {
			string name = popupText().Split(':')[1].Trim();
			if (shown.Count == 0 || shown[shown.Count - 1] != name) shown.Add(name);
		}
		// Armed and Explorer come from one check and Lucky Roller from a later gain, and the
		// popups show one at a time in that order.
		Assert.Equal(new List<string> { "Armed", "Explorer", "Lucky Roller" }, shown);
		Game.noExceptions();
	}

	[Fact]
	public void LuckyAndUnluckyRollersNeedThreeSixesOrThreeOnes()
	{
		Game.start();
		// Two sixes and two ones among five dice gain neither achievement. Three ones gain Unlucky
		// Roller even mixed with sixes. Four sixes gain Lucky Roller, so three or more of a face
		// is enough.
		achievements.diceDidRollWithResults(new ArrayList { 6, 6, 1, 1, 5 });
		Assert.False(has("luckyRoller"));
		Assert.False(has("unluckyRoller"));
		achievements.diceDidRollWithResults(new ArrayList { 1, 6, 1, 6, 1 });
		Assert.False(has("luckyRoller"));
		Assert.True(has("unluckyRoller"));
		achievements.diceDidRollWithResults(new ArrayList { 6, 6, 6, 6 });
		Assert.True(has("luckyRoller"));
		Game.noExceptions();
	}

	[Fact]
	public void ImageAchievementIsGainedSilentlyThenItemsAreChecked()
	{
		Game.start();
		achievements.incrementItem("lantern", 1);
		achievements.incrementItem("rope", 1);
		// Viewing the market image gains imgMarket and then runs the item check, which gains
		// Explorer from the counts above and shows its popup.
		achievements.gainAchievementWithImage("market");
		Assert.True(has("imgMarket"));
		Assert.True(has("achExplorer"));
		Assert.StartsWith("Achievement gained: Explorer", popupText());
		achievements.incrementItem("sword", 1);
		// An unknown image gains nothing for itself but still triggers the item check, so the new
		// sword gains achSword.
		achievements.gainAchievementWithImage("noSuchImage");
		Assert.True(has("achSword"));
		Assert.False(has("imgSphinx"));
		Game.noExceptions();
	}

	[Fact]
	public void CaughtPerpSlidesInItsDetail()
	{
		// One goblinFightWIN marks the perp as caught. Its row shows a thumbnail, and the detail
		// text stays hidden until the row is clicked.
		string screen = extrasWith("goblinFightWIN", 1, 2);
		Assert.Contains("[Perp0] (achSurvivorThumb)", screen);
		Assert.DoesNotContain("Beaten at last.", screen);
		string detail = Game.run("click Perp0");
		// The detail lines are joined with " / " on screen, so that separator is removed before
		// matching.
		Assert.Contains("Beaten at last. It guarded the old road until you came.", detail.Replace(" / ", " "));
		Assert.NotNull(child("PerpDetail", "Picture").GetComponent<UITexture>().mainTexture);
		Assert.DoesNotContain("Beaten at last.", Game.run("click PerpBack"));
		Game.noExceptions();
	}

	[Fact]
	public void PerpAtLargeShowsItsStatus()
	{
		// With no win counted, the perp is at large and shows its name, then a status line instead
		// of the detail text.
		Game.start();
		Assert.Contains("[Perp0] Survivor", extras(2));
		string status = Game.run("click Perp0");
		Assert.Contains("The Goblin / STATUS: AT LARGE.", status);
		Assert.DoesNotContain("Beaten at last.", status);
		Game.noExceptions();
	}

	[Fact]
	public void TallyMarksBreakTheBodyCountInto500s50s5sAndTheRest()
	{
		// A count of 13 breaks into two marks of 5 and a mark of 3.
		extrasWith("goblinFightWIN", 13, 2);
		Assert.Equal("mark5,mark5,mark3", marks());
		// 1200 shows twelve marks (two of 500, one of 50 and nine of 5), and 230 also shows twelve
		// (two of 50 and ten of 5). The suffix is built by turning each of n x characters into
		// ",mark5".
		extrasWith("goblinFightWIN", 1200, 2);
		Assert.Equal("mark500,mark500,mark50" + new string('x', 9).Replace("x", ",mark5"), marks());
		extrasWith("goblinFightWIN", 230, 2);
		Assert.Equal("mark50,mark50" + new string('x', 10).Replace("x", ",mark5"), marks());
		Game.noExceptions();
	}

	[Fact]
	public void GalleryShowsGainedArtBigOnItsBackdropAndClosesIt()
	{
		Game.start();
		// Only market is gained, so Art0 gets its thumbnail and Art1 gets an empty sprite name.
		achievements.gainAchievementWithImage("market");
		string gallery = extras(1);
		Assert.Contains("[Art0] Market Day [Art1] Riddler", gallery);
		Assert.Equal("marketThumb", child("Art0", "Thumb").GetComponent<UISprite>().spriteName);
		Assert.Equal("", child("Art1", "Thumb").GetComponent<UISprite>().spriteName);
		// Gained art opens the big image on a black backdrop, scaled to 576 by 768.
		Assert.Contains("BigImageCanvas", Game.run("click Art0"));
		BBBigImage big = Object.FindObjectOfType(typeof(BBBigImage)) as BBBigImage;
		Assert.Equal(Color.black, big.blackFlag.GetComponent<Renderer>().material.color);
		Assert.Equal(new Vector3(576, 768, 1), big.imageCanvas.transform.localScale);
		// Clicking the canvas closes it, and clicking the locked Art1 does not reopen it.
		Assert.DoesNotContain("BigImageCanvas", Game.run("click BigImageCanvas"));
		Game.run("click Art1");
		Assert.False(big.imageCanvas.activeSelf);

		// Clearing isColor on the button makes the backdrop white instead of black.
		GameObject.Find("Art0").GetComponent<BBBotZArtGalleryButton>().isColor = false;
		Game.run("click Art0");
		Assert.Equal(Color.white, big.blackFlag.GetComponent<Renderer>().material.color);
		Game.noExceptions();
	}

	[Fact]
	public void LockedCoverShowsItsAchievementUntilGained()
	{
		Game.start();
		// The locked cover shows the Riddler popup of the achievement that unlocks it, instead of
		// the big image.
		string locked = Game.run("click Skip", "click Extras", "click 1", "click CoverArt");
		Assert.Contains("Achievement gained: Riddler: You saw the sphinx.", locked);
		Assert.DoesNotContain("BigImageCanvas", locked);

		// Once imgSphinx is gained and its popup has cleared, the cover opens the altCover image
		// at 512 by 768 with no popup.
		achievements.gainImageAchievementWithID("imgSphinx");
		string shown = Game.run("wait 4", "click Back", "click Extras", "click 1", "click CoverArt");
		Assert.Contains("BigImageCanvas=altCover", shown);
		Assert.DoesNotContain("Achievement gained", shown);
		BBBigImage big = Object.FindObjectOfType(typeof(BBBigImage)) as BBBigImage;
		Assert.Equal(new Vector3(512, 768, 1), big.imageCanvas.transform.localScale);
		Game.noExceptions();
	}

	[Fact]
	public void MapShowsThePlayerWhereTheSectionPutsHim()
	{
		Game.toFirstSection();
		// The marker's local position changes per section (40,60 on section 1, 120,80 after link
		// 3), while its world position stays at the origin, so its parent moves around it.
		Assert.Contains("You are here", Game.run("click MapButton"));
		Transform marker = GameObject.Find("PlayerMarker").transform;
		Assert.Equal(new Vector3(40, 60, 0), marker.localPosition);
		Assert.Equal(Vector2.zero, (Vector2)marker.position);
		Assert.DoesNotContain("You are here", Game.run("click CloseMap"));
		Game.run("click Autoplay_activeLink#3", "click MapButton");
		Assert.Equal(new Vector3(120, 80, 0), marker.localPosition);
		Assert.Equal(Vector2.zero, (Vector2)marker.position);
		Game.noExceptions();
	}

	[Fact]
	public void TweetOpensTwitterOnlyOnIPhone()
	{
		Game.toFirstSection();
		Game.run("click Autoplay_activeLink#3", "click Autoplay_activeLink#6");
		// On the default platform the tweet button only shows a not-available popup.
		Assert.Contains("popup: Twitter is not available.", Game.run("click Tweet"));
		Game.run("click 0");
		StringWriter log = captureLog();
		// The platform is switched for one click and restored in finally, so a failed assertion
		// cannot carry it into later tests.
		Application.platform = RuntimePlatform.IPhonePlayer;
		try {
			Assert.DoesNotContain("popup:", Game.run("click Tweet"));
		} finally {
			Application.platform = RuntimePlatform.Android;
		}
		// On iPhone the tweet opens a URL carrying the page's message, percent-encoded, and the
		// URL is written to the log.
		Assert.Contains("[OpenURL] https://twitter.com/intent/tweet?text=I%20stood%20at%20the%20edge%20of%20the%20pit%20and%20lived.", log.ToString());
		Game.noExceptions();
	}

	[Fact]
	public void AnalyticsSendTheSessionDeviceAndButtonEvents()
	{
		Game.start();
		// Events are cleared before the restart so the list holds only the three device events, in
		// order. The website button then adds a fourth event at index 3.
		FlurryAndroid.events.Clear();
		StringWriter log = captureLog();
		Program.start(Game.dataPath);
		Assert.Contains("[Flurry] session sample-flurry-key", log.ToString());
		Assert.Equal(new string[] { "Device_Name {value=Stand-in device}", "Device_Model {value=Stand-in model}", "Device_OS {value=Stand-in OS}" }, FlurryAndroid.events.ToArray());
		Game.run("click Skip", "click Website");
		Assert.Equal("button_metric {value=website}", FlurryAndroid.events[3]);
		Game.noExceptions();
	}

	static List<int> sectionsPlayed(float maxSeconds)
	{
		List<int> seen = new List<int>();
		// Advances time in quarter seconds up to maxSeconds and records each section ID seen on
		// the game page, skipping repeats of the last one. It stops once anything has been
		// recorded and the main menu is loaded.
		for (float t = 0; t < maxSeconds && (seen.Count == 0 || Application.loadedLevelName != "mainMenu"); t += 0.25f) {
			Engine.RunSeconds(0.25f);
			BBSection section = BBGameController.instance.section;
			if (Application.loadedLevelName == "GamePage" && (seen.Count == 0 || seen[seen.Count - 1] != section.sectionID)) seen.Add(section.sectionID);
		}
		return seen;
	}

	[Fact]
	public void AutoplayerPlaysTheBookFromTheMenuTakingNumberedScreenshots()
	{
		Game.start();
		BBConfigManager.instance.addTempConfigEntries(new Hashtable { { "cheatsOn", "YES" } });
		Game.run("click Skip");
		// Seed 3 fixes the autoplayer's run: it starts at section 1, ends at section 8 with the
		// player dead, and returns to the menu.
		Engine.Seed(3);
		BBAutoPlayer.instance.takeScreenshots = true;
		BBAutoPlayer.instance.screenShotDirectory = "shots/";
		Game.run("click Autoplay");
		List<int> seen = sectionsPlayed(20);
		Assert.Equal(1, seen[0]);
		Assert.Equal(8, seen[seen.Count - 1]);
		Assert.True(seen.Count > 4);
		Assert.True(Game.character.isDead());
		Assert.Equal("mainMenu", Application.loadedLevelName);
		// Back at the menu, the autoplayer starts again and reaches section 1 within 6 seconds.
		Assert.Equal(new List<int> { 1 }, sectionsPlayed(6));
		string[] shots = Directory.GetFiles(Path.Combine(Game.dataPath, "shots"));
		Assert.True(shots.Length > 4);
		// The newest screenshot is named with the count minus one, which holds when shots are
		// numbered from 0 without gaps.
		Assert.Contains(Path.Combine(Game.dataPath, "shots", "Screenshot_" + (shots.Length - 1) + ".png"), shots);
		Game.noExceptions();
	}

	[Fact]
	public void AutoplayerModesReadTheBookOrItsImagesThenStopAtTheMenu()
	{
		Game.toFirstSection();
		BBAutoPlayer.instance.BBStartAutoplayReadLikeBookNotification();
		List<int> read = sectionsPlayed(30);
		// Read-like-a-book mode ends with sections 1 to 10 in order, then returns to the main
		// menu.
		Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, read.GetRange(read.Count - 10, 10));
		Game.run("wait 3");
		Assert.Equal("mainMenu", Application.loadedLevelName);

		Game.run("click Play", "click Autoplay_bookCover");
		BBAutoPlayer.instance.BBStartAutoplayAllImagesNotification();
		// All-images mode visits only sections 1, 3 and 5 of this book.
		Assert.Equal(new List<int> { 1, 3, 5 }, sectionsPlayed(30));
		Game.run("wait 3");
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Game.noExceptions();
	}

	[Fact]
	public void AutoplayerWalksTheGalleryAndTheAchievements()
	{
		Game.start();
		achievements.gainAchievementWithImage("market");
		extras(1);
		// Started on the gallery, the autoplayer shows a big image at least once before leaving
		// for the main menu.
		BBAutoPlayer.instance.BBStartAutoplayStopAtMainMenuNotification();
		bool bigShown = false;
		for (int i = 0; i < 40 && Application.loadedLevelName == "artGallery"; i++) {
			Engine.RunSeconds(0.25f);
			bigShown |= HostScreen.show().Contains("BigImageCanvas");
		}
		Assert.True(bigShown);
		Assert.Equal("mainMenu", Application.loadedLevelName);

		Game.run("click Extras", "click 2");
		// Started on the achievements screen, it shows five distinct popups, one of them the perp
		// status with its lines joined by a newline, before the menu loads.
		BBAutoPlayer.instance.BBStartAutoplayStopAtMainMenuNotification();
		List<string> popups = new List<string>();
		for (int i = 0; i < 60 && Application.loadedLevelName == "achievements"; i++) {
			Engine.RunSeconds(0.25f);
			if (popupText().Length > 0 && !popups.Contains(popupText())) popups.Add(popupText());
		}
		Assert.Equal(5, popups.Count);
		Assert.Contains("The Goblin\nSTATUS: AT LARGE.", popups);
		Game.run("wait 3");
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Game.noExceptions();
	}
}

/*
 * Plays the sample book through typed host commands and checks dice rolls, skill and difficulty
 * checks, and the trade, riddle and input popups. It checks both what they show on screen and what
 * they leave in the character's inventory. Each test starts a fresh game through toSection or
 * Game.toFirstSection, clicks a link, answers the popup with "click 0" (or "click 1" to cancel),
 * and reads the roll back from the screen text with rolled. Engine.Seed fixes the dice where a
 * test asserts exact totals. soundOn redirects the engine log so audio lines can be checked. Every
 * test ends with Game.noExceptions.
 */
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Dice rolls and popup links of the sample book, played through the master layout's handlers.</summary>
public class DiceTests
{
	/// <summary>
	/// Restarts at section 1, follows its third link, then follows the given link on the page that
	/// opens, and returns the screen after that. The argument is a link index on that page, not a
	/// section number.
	/// </summary>
	static string toSection(int link)
	{
		Game.toFirstSection();
		return Game.run("click Autoplay_activeLink#3", "click Autoplay_activeLink#" + link);
	}

	static int rolled(string screen)
	{
		// Takes the first number after "rolled " in the screen text. If the phrase is missing, the
		// group's Value is empty and int.Parse throws, so a missing roll fails the test.
		return int.Parse(Regex.Match(screen, @"rolled (\d+)").Groups[1].Value);
	}

	static int qty(string id)
	{
		// Current quantity of an inventory item on the player's character; pass and fail flags and
		// stats are all read this way.
		return Game.character.inventoryItemQuantity(id);
	}

	/// <summary>Clicks, then steps frame by frame until the popup shows; true if a die was seen rolling.</summary>
	static bool clickWatchingDice(string name)
	{
		// Clicks the object directly instead of through Game.run, so the frames after the click
		// can be stepped one at a time.
		Program.click(HostScreen.find(name));
		bool rolling = false;
		string screen = "";
		// Steps at most 300 frames and stops on the first frame whose screen shows a popup. The
		// flag records whether any frame before it showed a rolling die, so a quick roll with no
		// animation leaves it false.
		for (int i = 0; i < 300 && !screen.Contains("popup:"); i++) {
			Engine.Step();
			screen = HostScreen.show();
			rolling |= screen.Contains("(die rolling)");
		}
		// Lets one more second of game time pass before the caller reads the screen.
		Program.settle(1f);
		return rolling;
	}

	static StringWriter soundOn()
	{
		// Turns sound effects on and posts the settings-changed notification so listeners pick up
		// the new value. The engine log then goes to a fresh writer, so only lines logged after
		// this call are captured.
		PlayerPrefs.SetInt("BBSoundEffectsOn", 1);
		BBNotificationServer.instance.postNotification("BBSoundSettingsChanged");
		StringWriter log = new StringWriter();
		Engine.Log = log;
		return log;
	}

	static string[] sounds(StringWriter log)
	{
		// Splits the log into lines so Assert.Contains and DoesNotContain match a whole line such
		// as "[audio] play trade", not a substring.
		return log.ToString().Split('\n');
	}

	[Fact]
	public void RollLinkThrowsDiceShowsTotalPicksItUpAndIsUsed()
	{
		toSection(2);
		Assert.True(clickWatchingDice("Autoplay_activeLink#2"));
		string screen = HostScreen.show();
		int total = 0;
		// Sums the values on the thrower's dice after they stop; the popup total and the stored
		// diceGame quantity must both equal this sum.
		foreach (BBDie die in GameObject.Find("DiceThrower").GetComponent<BBDiceThrower>().dice) total += die.value;
		Assert.Contains("popup: You rolled " + total + ".", screen);
		Assert.Equal(total, qty("diceGame"));
		// Dismissing the popup closes it and leaves the link inactive, so the roll link can be
		// used only once.
		screen = Game.run("click 0");
		Assert.DoesNotContain("popup:", screen);
		Assert.Contains("[inactiveLink] Play at dice", screen);
		Game.noExceptions();
	}

	[Fact]
	public void QuickDiceRollWithoutAnimation()
	{
		toSection(2);
		// Set after reaching the page and before the click, so this roll is quick and no
		// rolling-die frame is expected.
		PlayerPrefs.SetInt("BBQuickdiceOn", 1);
		Assert.False(clickWatchingDice("Autoplay_activeLink#2"));
		int total = rolled(HostScreen.show());
		// The 3 to 18 range matches the totals 18 and 3 that the achievement test below gets from
		// three sixes and three ones on this link.
		Assert.InRange(total, 3, 18);
		Assert.Equal(total, qty("diceGame"));
		Game.noExceptions();
	}

	[Fact]
	public void LuckRollPassesUnderLuck()
	{
		toSection(2);
		// The skill roll is multipart: the first popup only states the check, and the dice are
		// rolled on the following "click 0".
		Assert.Contains("popup: Roll under your skill.", Game.run("click Autoplay_activeLink#3"));
		string screen = Game.run("click 0");
		int roll = rolled(screen);
		Assert.Contains("your luck of 7", screen);
		// A roll strictly under luck 7 picks up luckTestPASS, otherwise luckTestFAIL, so exactly
		// one of the two ends at 1. A roll of 6 passes; a roll of 7 fails.
		Assert.Equal(roll < 7 ? 1 : 0, qty("luckTestPASS"));
		Assert.Equal(roll < 7 ? 0 : 1, qty("luckTestFAIL"));
		Assert.Contains("[inactiveLink] Test your luck", Game.run("click 0"));
		Game.noExceptions();
	}

	[Fact]
	public void StatRollSetsAHeldStatToBasePlusRoll()
	{
		Game.toFirstSection();
		// Gives the player a charm of 10 before the roll, so the stat is already held when the
		// link is taken.
		Game.character.pickupItemWithID("charm", 10);
		string screen = Game.run("click Autoplay_activeLink#2");
		int roll = rolled(screen);
		// The result replaces the held 10 rather than adding to it. A roll of 4 gives 6 in the
		// text, in the quantity and in the item's slots.
		Assert.Contains("With 2 added, your Charm is now " + (roll + 2) + ".", screen);
		Assert.Equal(roll + 2, qty("charm"));
		Assert.Equal(roll + 2, Game.character.inventoryItem("charm").slots);
		Assert.Contains("[inactiveLink] Roll for your charm", Game.run("click 0"));
		Game.noExceptions();
	}

	[Fact]
	public void ModRollTakesTheRollFromLife()
	{
		toSection(2);
		// Link 6 rolls 1 to 6, subtracts it from life (10 here) and stores the roll in well. A
		// roll of 4 leaves life at 6.
		int roll = rolled(Game.run("click Autoplay_activeLink#6"));
		Assert.InRange(roll, 1, 6);
		Assert.Equal(10 - roll, qty("life"));
		Assert.Equal(roll, qty("well"));
		Assert.Contains("[inactiveLink] Drink from the murky well", Game.run("click 0"));
		Game.noExceptions();
	}

	[Fact]
	public void SkillCheckPicksUpPassOrFail()
	{
		toSection(2);
		Assert.Contains("popup: Roll under your skill.", Game.run("click Autoplay_activeLink#4"));
		string screen = Game.run("click 0");
		int roll = rolled(screen);
		// Same multipart flow as the luck roll, but against fitness 8: a roll of 7 passes and a
		// roll of 8 fails.
		Assert.Contains(roll < 8 ? "under your fitness of 8: you pass." : "not under your fitness of 8: you fail.", screen);
		Assert.Equal(roll < 8 ? 1 : 0, qty("climbPASS"));
		Assert.Equal(roll < 8 ? 0 : 1, qty("climbFAIL"));
		Assert.Contains("[inactiveLink] Climb the wall", Game.run("click 0"));
		Game.noExceptions();
	}

	[Fact]
	public void DifficultyCheckAddsStatAndSoundsPassOrFail()
	{
		toSection(2);
		StringWriter log = soundOn();
		// Seed 11 makes the roll 4; the check adds the player's 8 to it, and the total of 12 is
		// stored in river.
		Engine.Seed(11);
		Assert.Contains("You rolled 4; with your 8 that makes 12.", Game.run("click Autoplay_activeLink#5"));
		Assert.Equal(12, qty("river"));
		Game.run("click 0");
		// Once the popup is dismissed, the total of 12 is expected to pass, which logs the
		// rollPass sound.
		Assert.Contains("[audio] play rollPass", sounds(log));
		Game.noExceptions();
	}

	[Fact]
	public void ThreeSixesOrThreeOnesGainTheRollerAchievements()
	{
		// Seeds pair by index with the expected outcome. The first gives 18 and Lucky Roller; the
		// second gives 3 and Unlucky Roller.
		int[] seeds = { 79, 62 };
		string[] gained = { "luckyRoller", "unluckyRoller" }, names = { "Lucky Roller", "Unlucky Roller" };
		for (int i = 0; i < 2; i++) {
			// toSection restarts with a new data folder, so the second pass does not see the
			// achievement gained in the first.
			toSection(2);
			Engine.Seed(seeds[i]);
			string screen = Game.run("click Autoplay_activeLink#2");
			Assert.Contains(i == 0 ? "You rolled 18." : "You rolled 3.", screen);
			Assert.Contains("Achievement gained: " + names[i], screen);
			Assert.True(BBAchievementController.instance.hasGainedAchievement("ACH" + gained[i]));
			// The other achievement must stay ungained, so each pass checks both.
			Assert.False(BBAchievementController.instance.hasGainedAchievement("ACH" + gained[1 - i]));
		}
		Game.noExceptions();
	}

	[Fact]
	public void ItemLinkCancelKeepsItAndAcceptTakesTheItem()
	{
		toSection(1);
		StringWriter log = soundOn();
		// Link 2 of this page opens a trade popup and logs the plain linkClick sound.
		string screen = Game.run("click Autoplay_activeLink#2");
		Assert.Contains("popup: Trade: a brass lantern", screen);
		Assert.Contains("[audio] play linkClick", sounds(log));
		// Button 1 cancels the trade: no lantern, no trade flag, and the link stays active.
		// Summing the two quantities asserts that both are zero.
		screen = Game.run("click 1");
		Assert.Equal(0, qty("lantern") + qty("tradeWasMade"));
		Assert.Contains("[Autoplay_activeLink#2] Take the lantern", screen);
		// Accepting with button 0 gives the lantern plus the tradedlantern and tradeWasMade flags,
		// and turns the link inactive.
		screen = Game.run("click Autoplay_activeLink#2", "click 0");
		Assert.Equal(1, qty("lantern"));
		Assert.Equal(1, qty("tradedlantern"));
		Assert.Equal(1, qty("tradeWasMade"));
		Assert.Contains("[inactiveLink#1] Take the lantern", screen);
		Game.noExceptions();
	}

	[Fact]
	public void TradeLinkPlaysTheTradeSounds()
	{
		toSection(1);
		StringWriter log = soundOn();
		// A trade link logs both tradeClick and trade, unlike the item link above, which logs
		// linkClick.
		Assert.Contains("popup: Trade: a coil of strong rope", Game.run("click Autoplay_activeLink#3"));
		Assert.Contains("[audio] play tradeClick", sounds(log));
		Assert.Contains("[audio] play trade", sounds(log));
		Game.noExceptions();
	}

	[Fact]
	public void TradeLimitsClosePerLinkAndPerSection()
	{
		toSection(1);
		// After one accepted trade, the rope trade on the same page shows as inactive.
		string screen = Game.run("click Autoplay_activeLink#2", "click 0");
		Assert.Contains("[inactiveLink#2] Trade for a rope", screen);
		// After two more clicks on link 1, the used lantern link stays inactive while the rope
		// trade is offered again.
		screen = Game.run("click Autoplay_activeLink#1", "click Autoplay_activeLink#1");
		Assert.Contains("[inactiveLink] Take the lantern", screen);
		Assert.Contains("[Autoplay_activeLink#2] Trade for a rope", screen);
		Game.noExceptions();
	}

	[Fact]
	public void RiddleWrongGuessesShowHintsAtTheirCountsThenFail()
	{
		toSection(3);
		string screen = Game.run("click Autoplay_activeLink#2");
		Assert.Contains("popup: What has keys but opens no locks?", screen);
		// No hint shows before the first wrong guess.
		Assert.DoesNotContain("Hint:", screen);
		// Each guess is typed and then submitted with button 0; the first wrong guess shows the
		// first hint.
		screen = Game.run("type harp", "click 0");
		Assert.Contains("Hint: It makes music.", screen);
		screen = Game.run("type drum", "click 0");
		// The second wrong guess replaces the first hint rather than adding to it.
		Assert.Contains("Hint: You play it with both hands.", screen);
		Assert.DoesNotContain("It makes music.", screen);
		// The third wrong guess ends the riddle: the popup closes, sphinxFAIL is picked up and
		// sphinxPASS stays 0.
		screen = Game.run("type flute", "click 0");
		Assert.DoesNotContain("popup:", screen);
		Assert.Equal(1, qty("sphinxFAIL"));
		Assert.Equal(0, qty("sphinxPASS"));
		Assert.Contains("[inactiveLink] Answer the sphinx", screen);
		Game.noExceptions();
	}

	[Fact]
	public void RiddleRightGuessPassesWhateverTheCase()
	{
		toSection(3);
		// An upper-case answer still passes, and one submission closes the popup and gives both
		// sphinxPASS and sphinx.
		string screen = Game.run("click Autoplay_activeLink#2", "type A PIANO", "click 0");
		Assert.DoesNotContain("popup:", screen);
		Assert.Equal(1, qty("sphinxPASS"));
		Assert.Equal(1, qty("sphinx"));
		Game.noExceptions();
	}

	[Fact]
	public void SpecialLinkOfARollClassTakesTheRollPath()
	{
		toSection(3);
		// Link 4 is a special link whose class routes it to the roll path; its popup total equals
		// the stored bones quantity.
		string screen = Game.run("click Autoplay_activeLink#4");
		Assert.Contains("popup: You rolled " + qty("bones") + ".", screen);
		screen = Game.run("click 0");
		Assert.Contains("[inactiveLink] Roll the sphinx's bones", screen);
		Game.noExceptions();
	}

	[Fact]
	public void InputLinkStoresTheTypedName()
	{
		Game.toFirstSection();
		Assert.Contains("popup: Write your answer.", Game.run("click Autoplay_activeLink#1"));
		// The typed text is stored as the name of the playerName item, and a later link reads that
		// name back into its text.
		string screen = Game.run("type Alice", "click 0");
		Assert.Equal("Alice", Game.character.inventoryItem("playerName").name);
		Assert.Contains("[inactiveLink] Tell us your name", screen);
		Assert.Contains("Good luck, Alice.", Game.run("click Autoplay_activeLink#2"));
		Game.noExceptions();
	}

	[Fact]
	public void InputLinkLeftUntouchedGivesTheDefault()
	{
		Game.toFirstSection();
		// Confirming with nothing typed stores the configured default string as the name.
		Game.run("click Autoplay_activeLink#1", "click 0");
		Assert.Equal(BBConfigManager.instance.stringForKey("input link no input default"), Game.character.inventoryItem("playerName").name);
		Game.noExceptions();
	}

	[Fact]
	public void MultipartRollShowsItsIntroBeforeTheDice()
	{
		toSection(2);
		Assert.Contains("popup: You rolled", Game.run("click Autoplay_activeLink#2"));
		// With default config, the dice link rolls at once, but the skill link first shows its
		// intro and climb stays 0.
		string screen = Game.run("click 0", "click Autoplay_activeLink#3");
		Assert.Contains("popup: Roll under your skill.", screen);
		Assert.Equal(0, qty("climb"));
		// With multipart skill rolls turned off in the temporary config, the skill link clicked
		// after the open popups close rolls straight away and climb becomes 1.
		BBConfigManager.instance.addTempConfigEntries(new Hashtable { { "skill rolls are multipart", "NO" } });
		Assert.Contains("popup: You rolled", Game.run("click 0", "click 0", "click Autoplay_activeLink#3"));
		Assert.Equal(1, qty("climb"));
		Game.noExceptions();
	}

	[Fact]
	public void ModRollNeverTakesAStatBelowZero()
	{
		toSection(2);
		// Life is set to 1 and seed 0 gives a roll above 1, so the subtraction would go negative;
		// life must stop at 0.
		Game.character.inventoryItem("life").resetQuantity(1);
		Engine.Seed(0);
		int roll = rolled(Game.run("click Autoplay_activeLink#6"));
		Assert.True(roll > 1);
		Assert.Equal(0, qty("life"));
		Game.noExceptions();
	}

	[Fact]
	public void SkillRollEqualToTheStatFails()
	{
		toSection(2);
		// Seed 3 gives a roll of 7, equal to luck 7, which fails because the check is strictly
		// under.
		Engine.Seed(3);
		Assert.Contains("You rolled 7, not under your luck of 7", Game.run("click Autoplay_activeLink#3", "click 0"));
		Assert.Equal(1, qty("luckTestFAIL"));
		// Reseeding repeats the roll of 7 for the next skill link, where it is under fitness 8 and
		// passes.
		Engine.Seed(3);
		Assert.Contains("You rolled 7, under your fitness of 8", Game.run("click 0", "click Autoplay_activeLink#3", "click 0"));
		Assert.Equal(1, qty("climbPASS"));
		Game.noExceptions();
	}

	[Fact]
	public void DifficultyCutoffOfZeroPlaysNoSound()
	{
		toSection(2);
		StringWriter log = soundOn();
		// A cutoff of 0 in the temporary config makes the difficulty check play neither the pass
		// nor the fail sound, though the total is still stored.
		BBConfigManager.instance.addTempConfigEntries(new Hashtable { { "difficultyCheckPassCutoff", 0 } });
		Game.run("click Autoplay_activeLink#5", "click 0");
		Assert.True(qty("river") > 0);
		Assert.DoesNotContain("[audio] play rollPass", sounds(log));
		Assert.DoesNotContain("[audio] play rollFail", sounds(log));
		Game.noExceptions();
	}
}

/*
 * Plays the sample book's fights through the combat controller's popups and checks each exchange
 * against a small model of the dice. toSection reaches a fight section with quick dice on. fight
 * seeds the engine so the rolls repeat. exchange reads the dice shown on screen and works out
 * whether the blow lands, whether it was critical and how much damage follows, then compares that
 * with the vitality printed before and after. toEnd clicks through a whole fight while collecting
 * its turn lines, so tests can compare the turn order as one string, and endFight checks the
 * outcome item and the closed fight.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The sample book's fights (sections 6 and 7), played through the combat controller's own popups.</summary>
public class CombatTests
{
	/// <summary>
	/// Looked up anew on each use, since the controller belongs to the loaded scene.
	/// </summary>
	static GACombatController combat { get { return Object.FindObjectOfType(typeof(GACombatController)) as GACombatController; } }

	static void toSection(int path)
	{
		Game.toFirstSection();
		// Quick dice stay on, so clicks return without the dice animation;
		// QuickDiceSkipTheDiceAnimation compares both settings.
		PlayerPrefs.SetInt("BBQuickdiceOn", 1);
		Game.run("click Autoplay_activeLink#3", "click Autoplay_activeLink#" + path);
	}

	static string fight(int link, int seed)
	{
		// Seeding first makes every roll in the fight the same on each run, and the fixed turn
		// strings below depend on that.
		Engine.Seed(seed);
		string screen = Game.run("click Autoplay_activeLink#" + link);
		Assert.Contains("popup: A fight begins.", screen);
		return screen;
	}

	static int qty(string id)
	{
		return Game.character.inventoryItemQuantity(id);
	}

	static int vitality(string screen, string name)
	{
		// Reads the number after "name / " on the screen, which can be negative once a side has
		// fallen.
		return int.Parse(Regex.Match(screen, name + @" / (-?\d+)").Groups[1].Value);
	}

	static int[] shown(string side)
	{
		List<int> values = new List<int>();
		// Each die's value is the digit at index 3 of its sprite name.
		foreach (GADiceDisplay die in GameObject.Find(side).GetComponentsInChildren<GADiceDisplay>())
			values.Add(die.GetComponent<UISprite>().spriteName[3] - '0');
		// Sorting in descending order puts the best die first, so index i on each side pairs best
		// against best.
		values.Sort();
		values.Reverse();
		return values.ToArray();
	}

	static int sum(int[] dice)
	{
		int total = 0;
		foreach (int d in dice) total += d;
		return total;
	}

	static bool beats(int[] hit, int[] block, int bonus)
	{
		// Dice are compared in pairs from the best. The hit wins at the first pair where its die
		// plus the bonus is greater or the defender has no die left, loses where it is smaller,
		// and moves on after a tie. For example, 5,3,2 against 5 ties, then finds no block die and
		// lands; 4,3,1 against 6,2 loses at once. If every pair ties, the blow misses.
		for (int i = 0; i < hit.Length; i++) {
			int d = i < block.Length ? block[i] : 0;
			if (d == 0 || hit[i] + bonus > d) return true;
			if (hit[i] + bonus < d) return false;
		}
		return false;
	}

	static bool critical(int[] hit, int against, int bonus)
	{
		// A negative bonus rules out a critical. With a positive bonus any six is enough;
		// otherwise it takes more sixes than the defender's die count, or as many sixes plus more
		// hit dice than that count. The player's three dice against the goblin's one are critical
		// with a single six, while an enemy's two dice against 2 can never qualify.
		int sixes = 0;
		foreach (int d in hit) if (d == 6) sixes++;
		return bonus >= 0 && (bonus > 0 && sixes > 0 || sixes > against || sixes == against && hit.Length > against);
	}

	static string exchange(string screen, bool you, int bonus)
	{
		string target = you ? "Goblin" : "Traveller";
		// Only the player's attack gets the fitness bonus.
		if (!you) bonus = 0;
		int before = vitality(screen, target);
		screen = Game.run("click 0");
		// A critical hit skips the defend step, so a missing Defend button marks a critical.
		bool skipped = !screen.Contains("[0] Defend");
		if (!skipped) {
			Assert.Contains(you ? "popup: Goblin defends." : "popup: Defend against Goblin.", screen);
			screen = Game.run("click 0");
		}
		int[] hit = shown(you ? "PlayerDice" : "EnemyDice"), block = shown(you ? "EnemyDice" : "PlayerDice");
		// The player rolls three dice and the goblin two. The defender rolls one as the goblin,
		// two as the player, and none when the defence is skipped.
		Assert.Equal(you ? 3 : 2, hit.Length);
		Assert.Equal(skipped ? 0 : you ? 1 : 2, block.Length);
		Assert.Equal(critical(hit, you ? 1 : 2, bonus), skipped);
		Assert.Equal(skipped, screen.Contains("Critical!"));
		if (skipped && !screen.Contains("[0] Continue")) Assert.Contains("Critical hit: " + hit.Length + " more damage.", screen);
		// A landed blow deals the sum of its dice plus the bonus, and a critical adds one per hit
		// die: 6,4,1 as a critical with no bonus deals 11 + 3 = 14. A blocked blow deals 0.
		int damage = skipped || beats(hit, block, bonus) ? sum(hit) + bonus + (skipped ? hit.Length : 0) : 0;
		Assert.Equal(before - damage, vitality(screen, target));
		if (damage == 0) Assert.Contains(target + " is missed.", screen);
		return screen;
	}

	static string toEnd(ref string screen)
	{
		List<string> turns = new List<string>();
		// At most 200 clicks are made, and each screen is scanned for lines starting with "popup:
		// " or two spaces that mention attack or defend, cut before any button bracket. The fight
		// ends when Continue shows; otherwise the test fails instead of looping on.
		for (int i = 0; i < 200; i++) {
			foreach (Match m in Regex.Matches(screen, @"(?m)^(?:popup: |  )([^\[\n]*(?:attack|defend|Defend)[^\n]*)$")) turns.Add(m.Groups[1].Value);
			if (screen.Contains("[0] Continue")) return string.Join(" | ", turns);
			screen = Game.run("click 0");
		}
		throw new Xunit.Sdk.XunitException("The fight never ended.");
	}

	static string endFight(string screen, string link, string outcome)
	{
		// The outcome item must already be set before Continue; afterwards no popup or Critical!
		// remains, and the fight's link is inactive.
		Assert.Equal(1, qty(outcome));
		screen = Game.run("click 0");
		Assert.DoesNotContain("popup:", screen);
		Assert.DoesNotContain("Critical!", screen);
		Assert.Contains("[inactiveLink] " + link, screen);
		Game.noExceptions();
		return screen;
	}

	[Fact]
	public void OneEnemyFightTakesTurnsHitsBestAgainstBestAndWritesTheOutcomeBack()
	{
		toSection(4);
		// Section 4's second link is the goblin fight, seeded with 5.
		string screen = fight(2, 5);
		Assert.Contains("Traveller / 10", screen);
		Assert.Contains("Goblin / 5", screen);
		Assert.Contains("[1] Use fitness", screen);
		int turn = 0;
		// Turns alternate and start with the player: even turns attack the goblin, odd turns
		// defend.
		for (; !screen.Contains("[0] Continue"); turn++) {
			if (turn > 0) Assert.Contains(turn % 2 == 0 ? "You attack Goblin." : "Goblin attacks you.", screen);
			screen = exchange(screen, turn % 2 == 0, 0);
		}
		Assert.True(turn > 2);
		int left = vitality(screen, "Traveller");
		bool won = screen.Contains("popup: You beat Goblin.");
		Assert.True(won || screen.Contains("popup: Goblin beats you."));
		Assert.Equal(1, qty("goblinFight"));
		Assert.Equal(0, qty(won ? "goblinFightLOSE" : "goblinFightWIN"));
		screen = endFight(screen, "Fight the goblin", won ? "goblinFightWIN" : "goblinFightLOSE");
		Assert.DoesNotContain("Goblin / ", screen);
		// The traveller's final vitality is written back as life.
		Assert.Equal(left, qty("life"));
		Assert.True(Game.character.carryingItem("goblin"));
		// Hiding the sheet and showing it again must bring it back to full scale once its
		// animation is done.
		combat.SendMessage("hideCombatSheet");
		combat.SendMessage("showCombatSheet", true);
		Engine.RunSeconds(0.3f);
		Assert.Equal(Vector3.one, combat.transform.localScale);
	}

	[Fact]
	public void FitnessButtonCostsAPointAndAddsItsBonusOrPenaltyToTheAttack()
	{
		// The fitness roll gives the attack +1 under 8 and −1 otherwise, and the shown indicator
		// follows it; fitness reads 7 afterwards.
		foreach (int seed in new int[] { 1, 2 }) {
			toSection(4);
			string screen = fight(2, seed);
			screen = Game.run("click 1");
			int rolled = int.Parse(Regex.Match(screen, @"You rolled (\d+):").Groups[1].Value);
			int bonus = rolled < 8 ? 1 : -1;
			Assert.Contains(bonus > 0 ? "your fitness helps." : "your fitness fails you.", screen);
			Assert.Equal(bonus > 0 ? "plus" : "minus", combat.fitnessBonusIndicator.spriteName);
			Assert.Equal(7, combat.player.fitness);
			Assert.Contains("[0] Attack", screen);
			exchange(screen, true, bonus);
		}
		Game.noExceptions();
	}

	[Fact]
	public void TwoEnemiesAttackInTurnAfterThePlayerAndBothMustFall()
	{
		toSection(5);
		// The dog's quantity is set to 0, so the player fights alone and no proxy joins.
		Game.character.inventoryItem("dog").resetQuantity(0);
		string screen = fight(2, 1);
		Assert.DoesNotContain("Loyal Dog /", screen);
		// The fixed order shows the player attacking first, then each wolf attacking in turn, with
		// Grey Wolf gone after the second attack on it.
		Assert.Equal("Grey Wolf defends. | Grey Wolf attacks you. | Defend against Grey Wolf. | Black Wolf attacks you. | Defend against Black Wolf."
			+ " | You attack Grey Wolf. | Black Wolf attacks you. | Defend against Black Wolf. | You attack Black Wolf. | Black Wolf defends."
			+ " | Black Wolf attacks you. | Defend against Black Wolf. | You attack Black Wolf. | Black Wolf defends.", toEnd(ref screen));
		Assert.Contains("popup: You beat Black Wolf.", screen);
		endFight(screen, "Fight the wolves", "wolfFightWIN");
		Assert.True(Game.character.carryingItem("wolf") && Game.character.carryingItem("wolf2"));
		Assert.Equal(4, qty("life"));
	}

	[Fact]
	public void ProxyAttacksFirstAndTakesTheBlowsUntilItFalls()
	{
		toSection(5);
		// While the dog is held, it enters at 6 and defends against the wolf's blows until it
		// falls; the fitness option is not offered.
		string screen = fight(2, 14);
		Assert.Contains("Loyal Dog / 6", screen);
		Assert.DoesNotContain("Use fitness", screen);
		Assert.Equal("You attack Black Wolf. | Black Wolf defends. | Black Wolf attacks you. | Loyal Dog defends."
			+ " | You attack Black Wolf. | Black Wolf defends. | Black Wolf attacks you. | Defend against Black Wolf.", toEnd(ref screen));
		Assert.Contains("popup: Black Wolf beats you.", screen);
		int dog = vitality(screen, "Loyal Dog");
		Assert.True(dog < 1);
		endFight(screen, "Fight the wolves", "wolfFightLOSE");
		// The dog's final vitality, below 1, is written back as its quantity.
		Assert.Equal(dog, qty("dog"));
	}

	[Fact]
	public void NoPlayerFightIsFoughtByTheProxyAloneAndLeavesLifeAsItWas()
	{
		toSection(5);
		// Link 3 sends the dog alone, so no traveller row appears and life stays at 10.
		string screen = fight(3, 1);
		Assert.DoesNotContain("Traveller /", screen);
		Assert.DoesNotContain("Use fitness", screen);
		Assert.Equal("Grey Wolf defends. | Grey Wolf attacks you. | Loyal Dog defends.", toEnd(ref screen));
		Assert.Contains("popup: Grey Wolf beats you.", screen);
		int dog = vitality(screen, "Loyal Dog");
		endFight(screen, "Send the dog after a wolf", "dogFightLOSE");
		Assert.Equal(dog, qty("dog"));
		Assert.Equal(10, qty("life"));
	}

	[Fact]
	public void RoundLimitEndsInADrawInTheLastRound()
	{
		toSection(4);
		// Link 3 in section 4 is the three-round spar; after the last round nobody has won, so
		// only the DRAW item is set, and life reads 2.
		string screen = fight(3, 25);
		Assert.Equal("Goblin defends. | Goblin attacks you. | Defend against Goblin. | You attack Goblin. | Goblin defends."
			+ " | Goblin attacks you. | Defend against Goblin. | You attack Goblin. | Goblin defends.", toEnd(ref screen));
		Assert.Contains("popup: Neither you nor Goblin wins.", screen);
		Assert.Equal(0, qty("goblinSparWIN") + qty("goblinSparLOSE"));
		endFight(screen, "Spar with the goblin for three rounds", "goblinSparDRAW");
		Assert.Equal(2, qty("life"));
	}

	[Fact]
	public void LifeIsNeverWrittenBackBelowZero()
	{
		toSection(4);
		// Life starts at 1 so the goblin's blows drive vitality negative, while the value written
		// back stops at 0.
		Game.character.inventoryItem("life").resetQuantity(1);
		string screen = fight(2, 5);
		toEnd(ref screen);
		Assert.Contains("popup: Goblin beats you.", screen);
		Assert.True(vitality(screen, "Traveller") < 0);
		endFight(screen, "Fight the goblin", "goblinFightLOSE");
		Assert.Equal(0, qty("life"));
	}

	[Fact]
	public void ForcedAttackAndDefendValuesFromTheConfigurationSetThePlayersDice()
	{
		toSection(4);
		// Forced values come from temp config: attack 1 makes the player roll one die, and defend
		// 6 gives six defence dice, which here is enough for the goblin to miss.
		BBConfigManager.instance.addTempConfigEntries(new Hashtable { { "GA Combat Force Player Attack Value", 1 }, { "GA Combat Force Player Defend Value", 6 } });
		fight(2, 1);
		Game.run("click 0", "click 0");
		Assert.Single(shown("PlayerDice"));
		string screen = Game.run("click 0", "click 0");
		Assert.Contains("popup: Traveller is missed.", screen);
		Assert.Equal(6, shown("PlayerDice").Length);
		Game.noExceptions();
	}

	static bool clickWatchingDice(string name)
	{
		// Steps 60 frames after the click, records whether any frame showed a rolling die, then
		// settles.
		Program.click(HostScreen.find(name));
		bool rolling = false;
		for (int i = 0; i < 60; i++) {
			Engine.Step();
			rolling |= HostScreen.show().Contains("(die rolling)");
		}
		Program.settle(1f);
		return rolling;
	}

	[Fact]
	public void QuickDiceSkipTheDiceAnimation()
	{
		toSection(4);
		PlayerPrefs.SetInt("BBQuickdiceOn", 0);
		fight(2, 5);
		Assert.True(clickWatchingDice("0"));
		Assert.Contains("popup: Goblin defends.", HostScreen.show());
		PlayerPrefs.SetInt("BBQuickdiceOn", 1);
		Assert.False(clickWatchingDice("0"));
		Assert.Matches("popup: (Goblin is missed|Goblin takes|You beat)", HostScreen.show());
		Game.noExceptions();
	}

	[Fact]
	public void HealingPotionUsedFromTheOptionsRaisesTheShownVitality()
	{
		toSection(4);
		// Clicks on until the traveller is hit. At vitality 2 the potion adds 4, so the shown
		// vitality and life both read 6, and closing the options returns to the same attack
		// prompt.
		string screen = fight(2, 25);
		while (!screen.Contains("Traveller takes")) screen = Game.run("click 0");
		Assert.Contains("Traveller / 2", screen);
		screen = Game.run("click 2");
		Assert.DoesNotContain("popup:", screen);
		Assert.Contains("[CombatUsableItem(Clone)] Healing Potion (1)", screen);
		screen = Game.run("click CombatUsableItem(Clone)", "click 0");
		Assert.Contains("Traveller / 6", screen);
		Assert.Equal(6, qty("life"));
		Assert.Equal(0, qty("potion"));
		screen = Game.run("click CloseOptions");
		Assert.DoesNotContain("CloseOptions", screen);
		Assert.Contains("popup: You attack Goblin.\n  [0] Attack", screen);
		Assert.Contains("[2] Options", screen);
		Game.noExceptions();
	}

	[Fact]
	public void CombatMusicCrossfadesInAndBackOut()
	{
		toSection(4);
		// Music is switched on and the settings notice is posted so the audio sources react.
		PlayerPrefs.SetInt("BBMusicOn", 1);
		BBNotificationServer.instance.postNotification("BBSoundSettingsChanged");
		AudioSource background = GameObject.Find("MusicBackground").GetComponent<AudioSource>();
		AudioSource battle = GameObject.Find("MusicCombat").GetComponent<AudioSource>();
		Game.run("wait 1");
		Assert.True(background.isPlaying && !battle.isPlaying);
		fight(2, 3);
		Assert.True(battle.isPlaying && !background.isPlaying);
		// Starting a fight crossfades to the battle track at volume 0.65, and two more clicks
		// bring the background track back at 0.65.
		Assert.Equal(0.65f, battle.volume, 2);
		Game.run("click 0", "click 0");
		Assert.True(background.isPlaying && !battle.isPlaying);
		Assert.Equal(0.65f, background.volume, 2);
		BBSoundFader fader = background.GetComponent<BBSoundFader>();
		// Fading out and fading back in 0.2 seconds later still leaves the track playing at 0.65.
		fader.fadeOut();
		Engine.RunSeconds(0.2f);
		fader.fadeIn();
		Game.run("wait 1");
		Assert.True(background.isPlaying);
		Assert.Equal(0.65f, background.volume, 2);
		Game.noExceptions();
	}
}

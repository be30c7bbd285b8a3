/*
 * Builds GACombatDiceResults by hand and checks its hit and guaranteed-hit rules between two sets
 * of combat dice.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>The first commit's own rules: the combat dice.</summary>
public class RuleTests
{
	/// <summary>
	/// Gives the results six GADiceDisplay children, each with a UISprite, sets the rolled values,
	/// and only then sets the fitness bonus.
	/// </summary>
	static GACombatDiceResults dice(int fitnessBonus, params int[] values)
	{
		GameObject go = new GameObject("dice");
		GACombatDiceResults results = go.AddComponent<GACombatDiceResults>();
		results.dice = new GADiceDisplay[6];
		for (int i = 0; i < 6; i++) {
			GameObject die = new GameObject("die" + i);
			die.transform.parent = go.transform;
			die.AddComponent<UISprite>();
			results.dice[i] = die.AddComponent<GADiceDisplay>();
		}
		ArrayList list = new ArrayList(values);
		results.setDiceResults(list);
		results.fitnessBonus = fitnessBonus;
		return results;
	}

	[Fact]
	public void DiceHitBestAgainstBestAndCriticalsFollowTheSixes()
	{
		Game.start();
		// A single 4 against a 4 misses. An extra die or a +1 fitness bonus turns that tie into a
		// hit.
		Assert.True(dice(0, 5, 2).doesHit(dice(0, 4, 6)));
		Assert.False(dice(0, 4, 2).doesHit(dice(0, 4, 3)));
		Assert.False(dice(0, 4).doesHit(dice(0, 4)));
		Assert.True(dice(0, 4, 1).doesHit(dice(0, 4)));
		Assert.True(dice(1, 4).doesHit(dice(0, 4)));

		// One six needs a second die beside it to guarantee a hit against one die. A +1 bonus lets
		// one six guarantee a hit against two dice, and a -1 bonus cancels even three sixes.
		Assert.True(dice(0, 6, 6).guaranteedHitVsDiceCount(1));
		Assert.True(dice(0, 6, 3).guaranteedHitVsDiceCount(1));
		Assert.False(dice(0, 6).guaranteedHitVsDiceCount(1));
		Assert.True(dice(1, 6).guaranteedHitVsDiceCount(2));
		Assert.False(dice(-1, 6, 6, 6).guaranteedHitVsDiceCount(1));
		Game.noExceptions();
	}
}

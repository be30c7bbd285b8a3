using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>The first commit's own rules: achievements and the combat dice.</summary>
public class RuleTests
{
	static BBAchievement achievement(string json)
	{
		return new BBAchievement((Hashtable)BBJSONParser.JsonDecode(json));
	}

	[Fact]
	public void AchievementIsGainedByItsOwnIdOrByEnoughOfEachRequiredId()
	{
		BBAchievement owned = achievement("{\"gameID\":\"achSword\",\"name\":\"Armed\"}");
		Assert.False(owned.didGainAchievement(new Hashtable()));
		Assert.True(owned.didGainAchievement(new Hashtable { { "achSword", 1 } }));

		BBAchievement counted = achievement("{\"gameID\":\"achBoth\",\"required\":[\"a\",\"b\"],\"count\":2}");
		Assert.False(counted.didGainAchievement(new Hashtable { { "a", 2 } }));
		Assert.False(counted.didGainAchievement(new Hashtable { { "a", 2 }, { "b", 1 } }));
		Assert.True(counted.didGainAchievement(new Hashtable { { "a", 2 }, { "b", 3 } }));
		Assert.True(counted.didGainAchievement(new Hashtable { { "ACHachBoth", 1 } }));
	}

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
		Assert.True(dice(0, 5, 2).doesHit(dice(0, 4, 6)));
		Assert.False(dice(0, 4, 2).doesHit(dice(0, 4, 3)));
		Assert.False(dice(0, 4).doesHit(dice(0, 4)));
		Assert.True(dice(0, 4, 1).doesHit(dice(0, 4)));
		Assert.True(dice(1, 4).doesHit(dice(0, 4)));

		Assert.True(dice(0, 6, 6).guaranteedHitVsDiceCount(1));
		Assert.True(dice(0, 6, 3).guaranteedHitVsDiceCount(1));
		Assert.False(dice(0, 6).guaranteedHitVsDiceCount(1));
		Assert.True(dice(1, 6).guaranteedHitVsDiceCount(2));
		Assert.False(dice(-1, 6, 6, 6).guaranteedHitVsDiceCount(1));
		Game.noExceptions();
	}
}

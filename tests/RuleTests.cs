/*
 * Checks Controller's counters and keyed values directly, without playing. Each setter or getter
 * call advances its counter one step, and Sequence records those steps in order.
 */
using System;
using System.Linq;
using Xunit;

public class RuleTests : Play {

	/// <summary>
	/// Calls next count times in order, so the array holds the successive results of the stateful
	/// call.
	/// </summary>
	private static int[] Sequence(Func<int> next, int count){
		return Enumerable.Range(0, count).Select(i => next()).ToArray();
	}

	[Fact]
	public void ControllersCyclesAndSequencesRunInTheirOrder(){
		Start();
		Assert.Equal(new[] { 0, 1, 2, 0 }, Sequence(Controller.GetBeginSoundValue, 4));
		Assert.Equal(new[] { 0, 1, 2, 0 }, Sequence(Controller.GetHitSoundValue, 4));
		Assert.Equal(new[] { 0, 1, 2, 0 }, Sequence(Controller.GetKillSoundValue, 4));
		Assert.Equal(new[] { 1, 0, 1 }, Sequence(() => { Controller.UpdateCombinationValue(); return Controller.GetCombinationValue(); }, 3));
		Assert.Equal(new[] { 1, 2, 3, 0 }, Sequence(() => { Controller.SetDayTimeValue(); return Controller.GetDayTimeValue(); }, 4));
		Assert.Equal(new[] { 1, 0, 1 }, Sequence(() => { Controller.SetPlayerAttackType(); return Controller.GetPlayerAttackType(); }, 3));
		// The reward grows by 200 with each update and stays at 1000 after the fifth.
		Assert.Equal(new[] { 200, 400, 600, 800, 1000, 1000 }, Sequence(() => { Controller.UpdateRewardVideoValue(); return Controller.GetRewardVideoValue(); }, 6));
	}

	[Fact]
	public void KillAndLevelKeysKeepEachTypeAndLevelApart(){
		Start();
		Controller.UpdateKills(3, 2);
		Controller.UpdateKills(9, 1);
		// UpdateKills(3, 2) and UpdateKills(9, 1) change only types 3 and 9, and the total sums
		// them to 3.
		Assert.Equal(new[] { 0, 0, 2, 0, 0, 0, 0, 0, 1 }, Enumerable.Range(1, 9).Select(Controller.GetKills));
		Assert.Equal(3, Controller.GetTotalKills());

		Assert.True(Controller.IsAdventureUnlocked(1));
		Assert.False(Controller.IsAdventureUnlocked(2));
		Controller.UnlockAdventure(2);
		// Unlocking leaves the level at -1 stars, and unlocking again after stars are set keeps
		// the 3.
		Assert.Equal(-1, Controller.GetLevelStars(2));
		Controller.SetAventureStars(2, 3);
		Controller.UnlockAdventure(2);
		Assert.Equal(3, Controller.GetLevelStars(2));
		Assert.False(Controller.IsAdventureUnlocked(3));
	}
}

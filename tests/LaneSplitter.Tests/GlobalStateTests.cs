using UnityEngine;
using Xunit;

public class GlobalStateTests
{
	static GlobalState MakeGlobalState()
	{
		// Awake makes the histories.
		return (GlobalState)new GameObject("g").AddComponent(typeof(GlobalState));
	}

	[Fact]
	public void LessRandomRoll_FlipsTheResultOnceAStreakReachesItsTolerance()
	{
		GlobalState g = MakeGlobalState();

		// At 90% the win tolerance is 9: after 9 straight wins the roll can only come out a loss.
		RandomHistory wins = new RandomHistory { prevValue = true, winStreak = 9 };
		// The history is swapped in after Awake, so the roll reads this streak.
		g.randomHistory[(int)RandomCategory.Gifts] = wins;
		Assert.False(g.LessRandomRoll(RandomCategory.Gifts, 90));
		// The flip also clears the win streak.
		Assert.Equal(0, wins.winStreak);

		// At 90% the lose tolerance is 1: after one loss the next roll can only come out a win.
		RandomHistory losses = new RandomHistory { prevValue = false, loseStreak = 1 };
		g.randomHistory[(int)RandomCategory.Cops] = losses;
		Assert.True(g.LessRandomRoll(RandomCategory.Cops, 90));
		Assert.True(losses.prevValue);
	}
}

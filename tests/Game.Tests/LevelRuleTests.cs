/*
 * Checks the level rules of TargetSeeder and ActionHandler directly, starting from the real main
 * scene. Seeder taps Play through Run and takes the seeder from CameraLevel. The tests then set
 * the difficulty on the shared GameStateSingleton, call GetDifficultyData to reload the
 * parameters, and call the seeding and validation methods by hand.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelRuleTests : SceneTest
{
	static GameStateSingleton Game { get { return GameStateSingleton.Instance; } }

	static TargetSeeder Seeder()
	{
		Run("tap btnPlay");
		return Get<TargetSeeder>("CameraLevel");
	}

	[Fact]
	public void EachDifficultyGivesItsOwnLevelParameters()
	{
		TargetSeeder seeder = Seeder();
		var expected = new[] {
			new { level = DifficultyTypes.Difficulty.Easy, keep = 4f, max = 2, min = 1, good = 2, bad = 1, minBad = 1, inc = 1, time = 4f },
			new { level = DifficultyTypes.Difficulty.Medium, keep = 3f, max = 3, min = 2, good = 2, bad = 1, minBad = 1, inc = 2, time = 5f },
			new { level = DifficultyTypes.Difficulty.Hard, keep = 3f, max = 4, min = 4, good = 4, bad = 4, minBad = 4, inc = 2, time = 4f } };
		foreach (var e in expected)
		{
			// GetDifficultyData must be called after the level changes, since it is what reads the
			// level. It also saves the level's number under DifficultyLvl.
			Game.currentDifficultyLevel = e.level;
			seeder.GetDifficultyData();
			Assert.Equal(new object[] { e.keep, e.max, e.min, e.good, e.bad, e.minBad, e.inc, e.time },
				new object[] { seeder.KeepAliveTime, seeder.MaxSimultaneousTargets, seeder.MinSimultaneousTargets, seeder.MaxSimultaneousGoodGuys, seeder.MaxSimultaneousBadGuys, seeder.MinSimultaneousBadGuys, seeder.IncrementModifier, seeder.RoundDuration });
			Assert.Equal((int)e.level, PlayerPrefs.GetInt("DifficultyLvl"));
		}
	}

	[Fact]
	public void WavesGrowByRoundWithinTheBound()
	{
		TargetSeeder seeder = Seeder();
		Game.currentDifficultyLevel = DifficultyTypes.Difficulty.Medium;
		seeder.GetDifficultyData();
		// Medium starts at keep 3, max 3, min 2, bad 1 and 5 seconds. After rounds 1 to 3, keep
		// falls to 2.85, max rises to 5, min to 4, bad to 3 and the round to 6 seconds.
		for (int round = 1; round <= 3; round++) { seeder.currentRound = round; seeder.adjustWaveDifficulty(); }
		Assert.Equal(2.85f, seeder.KeepAliveTime, 3);
		Assert.Equal(new object[] { 5, 4, 3, 6f }, new object[] { seeder.MaxSimultaneousTargets, seeder.MinSimultaneousTargets, seeder.MaxSimultaneousBadGuys, seeder.RoundDuration });
		// Another adjustment does not raise a maximum that is already 7.
		seeder.MaxSimultaneousTargets = 7;
		seeder.currentRound = 2;
		seeder.adjustWaveDifficulty();
		Assert.Equal(7, seeder.MaxSimultaneousTargets);
	}

	[Fact]
	public void TargetCountsAndListsAreValidatedAndAnchorsAreDistinct()
	{
		TargetSeeder seeder = Seeder();
		Wait(0.1f);
		seeder.MaxSimultaneousTargets = 3;
		// A count is valid from 1 up to MaxSimultaneousTargets, so 0 and 4 fail at a maximum of 3.
		Assert.False(seeder.ValidateNumberOfTargets(0));
		Assert.True(seeder.ValidateNumberOfTargets(3));
		Assert.False(seeder.ValidateNumberOfTargets(4));
		GameObject sheep = seeder.LevelTargetObjectList[0], wolf = seeder.LevelTargetObjectList[7];
		seeder.MaxSimultaneousGoodGuys = 1;
		seeder.MaxSimultaneousBadGuys = 1;
		// Entry 0 is a sheep and entry 7 a wolf. With a limit of one per side, a pair of the same
		// kind fails, yet with the bad-guy limit at 0 two wolves pass.
		Assert.True(seeder.ValidateTargetList(new[] { sheep, wolf }));
		Assert.False(seeder.ValidateTargetList(new[] { sheep, sheep }));
		Assert.False(seeder.ValidateTargetList(new[] { wolf, wolf }));
		seeder.MaxSimultaneousBadGuys = 0;
		Assert.True(seeder.ValidateTargetList(new[] { wolf, wolf }));
		Assert.Equal(new[] { "Bush1", "Bush2", "Bush3", "Bush4", "Bush5", "Tree1", "Tree2", "Tree3" }, seeder.Anchors);
		// SeedAnchors(8) returns all eight anchors, each once, in any order, so the check sorts
		// both lists.
		string[] anchors = seeder.SeedAnchors(8);
		Assert.Equal(seeder.Anchors.OrderBy(a => a), anchors.OrderBy(a => a));

		// On Medium a wave of two holds one wolf at most; a rejected draw is not counted.
		Game.currentDifficultyLevel = DifficultyTypes.Difficulty.Medium;
		seeder.GetDifficultyData();
		Game.ResetDifficultyControl();
		for (int i = 0; i < 20; i++) seeder.DoSeeding();
		Assert.Equal(40, Game.numActiveSheep + Game.numActiveWolves);
	}

	[Fact]
	public void AmmoTakesShotsOffAWolfButLeavesAtLeastOne()
	{
		ActionHandler wolf = new GameObject("wolf").AddComponent<ActionHandler>();
		Get<Config>("CameraMainMenu").UnlockItem("Used Buckshot");
		// Names are read with their "(Clone)" and number suffix. With the buckshot, a Big Bad Wolf
		// needs 4 shots and has a life bonus of 2, while a standard wolf stays at 1 shot.
		wolf.GetWolfAttributes("Big Bad Wolf(Clone)1");
		Assert.Equal(4, wolf.shotsToKill);
		Assert.Equal(2, wolf.lifeBonus);
		wolf.GetWolfAttributes("Standard Wolfie Wolf(Clone)2");
		Assert.Equal(1, wolf.shotsToKill);
	}
}

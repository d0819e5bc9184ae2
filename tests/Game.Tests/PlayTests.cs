/*
 * Plays whole levels of the real game through Run taps, drags and clicks, and through Wait and
 * WaitFor, which step frames until a time passes or a condition holds. GameStateSingleton.Instance
 * holds the lives, counts and difficulty that the checks read. Lives are set to 100 wherever a run
 * must not end early. Started and AssertShot pick a live creature by name prefix: the first waits
 * until its ActionHandler has a SourceTag, the second until a Camo Wolf has its shots counter.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : SceneTest
{
	static GameStateSingleton Game { get { return GameStateSingleton.Instance; } }

	[Fact]
	public void PlayOpensTheLevelAndTheCountdownStartsIt()
	{
		// A saved DifficultyLvl of 3 preselects Hard when the level opens. Picking Easy replaces
		// it, lights btnEasyOn and moves the panel up to y 9000.
		PlayerPrefs.SetInt("DifficultyLvl", 3);
		Run("tap btnPlay");
		GameObject level = Find("CameraLevel");
		Assert.True(level.camera.enabled && level.GetComponent<TargetSeeder>() && level.GetComponent<LiveIconScratchAnim>() && level.GetComponent<GUITextGrowAnimator>());
		Assert.True(level.audio.isPlaying);
		Assert.False(Get<AudioSource>("ThemeSongPivot").isPlaying);
		Assert.Equal(new Vector3(200, 0, 7.055616f), Find("DifficultyPanel").transform.position);
		Assert.Equal(DifficultyTypes.Difficulty.Hard, Game.currentDifficultyLevel);
		Run("tap btnEasy");
		Assert.Equal(DifficultyTypes.Difficulty.Easy, Game.currentDifficultyLevel);
		Assert.Equal("btnEasyOn", TextureOf("btnEasy"));
		Assert.Equal(9000, Find("DifficultyPanel").transform.position.y);
		Assert.True(Find("LivesCounter").guiText.enabled);
		// The countdown starts at Countdown3 with no creatures. After 3.2 seconds the plate is
		// hidden and round 1 has spawned standard creatures.
		Assert.Equal("Countdown3", TextureOf("CountdownPlate"));
		Assert.Empty(Creatures(""));
		Wait(3.2f);
		Assert.False(Find("CountdownPlate").renderer.enabled);
		Assert.Equal("1", Hud("RoundCounter"));
		Assert.NotEmpty(Creatures("Standard"));
		AssertNoErrors();
	}

	[Fact]
	public void WavesSpawnUnlockedCreaturesAtDistinctAnchorsUntilTheLevelFreezes()
	{
		Get<Config>("CameraMainMenu").UnlockItem("Camo Wolf");
		StartLevel("btnMedium");
		Game.lives = 100;
		TargetSeeder seeder = Get<TargetSeeder>("CameraLevel");
		string[] allowed = { "Standard Sheepy Sheep", "Black Sheep", "Standard Wolfie Wolf", "Camo Wolf" };
		string[] wave = null;
		int waves = 0;
		// A new wave shows up as SelectedAnchors becoming a new array. WaitFor polls until the
		// level freezes at timeScale 0, or for at most 60 seconds.
		WaitFor(() => {
			if (seeder.SelectedAnchors != wave)
			{
				wave = seeder.SelectedAnchors;
				waves++;
				Assert.Equal(wave.Length, wave.Distinct().Count());
				Assert.All(seeder.TargetList, t => Assert.Contains(t.name, allowed));
				// Black Sheep appears only from round 3 on.
				Assert.True(seeder.currentRound >= 3 || !seeder.TargetList.Any(t => t.name == "Black Sheep"));
			}
			return Time.timeScale == 0;
		}, 60);
		// Nine waves end with both the level counter and the round counter at 3.
		Assert.Equal(9, waves);
		Assert.Equal("3", Hud("GeneralLevelCounter"));
		Assert.Equal("3", Hud("RoundCounter"));
		// At least one bush plays BushShake with its leaf particles, and a shaking tree shows its
		// grass holder with Grass2.
		Assert.Contains(Enumerable.Range(1, 5), i => Find("Bush" + i).transform.Find("Bush").animation.lastPlayed == "BushShake");
		Assert.True(Get<ParticleSystem>("BushLeaveParticles1").isPlaying);
		Transform tree = Enumerable.Range(1, 3).Select(i => Find("Tree" + i).transform.Find("Arvore")).First(t => t.animation.lastPlayed == "TreeShake");
		Renderer grass = tree.Find("A_tronco").Find("grassAnimHolder").renderer;
		Assert.True(grass.enabled);
		Assert.Equal("Grass2", grass.material.mainTexture.name);
		AssertNoErrors();
	}

	// A Camo Wolf takes 4 shots less the Used Buckshot's 2, and its kill gives a life.
	static void AssertShot(string command)
	{
		WaitFor(() => Creatures("Camo").Any(w => Find("shots_" + w.name)), 40);
		GameObject wolf = Creatures("Camo").First(w => Find("shots_" + w.name));
		string counter = "shots_" + wolf.name;
		Assert.Equal("2", Text(counter));
		Run(command + " " + wolf.name);
		Assert.Equal("1", Text(counter));
		// The wolf's screen x is read between the two shots, before it is destroyed, because that
		// x decides how the gun turns.
		Wait(0.5f);
		float x = Camera.main.WorldToScreenPoint(wolf.transform.position).x;
		int shot = Game.shotWolves, lives = Game.lives;
		Run(command + " " + wolf.name);
		// A destroyed object compares as false. The kill removes the counter and adds one to
		// shotWolves and one life.
		Assert.False(wolf);
		Assert.Null(Find(counter));
		Assert.Equal(shot + 1, Game.shotWolves);
		Assert.Equal(lives + 1, Game.lives);
		Assert.NotNull(Find("ShotWolf(Clone)"));
		Assert.True(Get<ParticleSystem>("WolfShotParticles").isPlaying);
		// The shotgun turns by screen third, split at 426 and 852 pixels: 160 on the left, 180 in
		// the middle, 210 on the right. It returns to 180 within half a second.
		Assert.Equal(x >= 852 ? 210 : x <= 426 ? 160 : 180, Find("Shotgun").transform.eulerAngles.y, 1);
		Wait(0.5f);
		Assert.Equal(180, Find("Shotgun").transform.eulerAngles.y, 1);
		Assert.Equal("ShotgunRecoil", Find("Shotgun").animation.lastPlayed);
		Assert.True(Get<AudioSource>("MouseHitCatcher").isPlaying);
		Assert.False(Get<ParticleSystem>("GunSmokeParticles").isPlaying);
	}

	[Fact]
	public void ATapOrAClickOnAWolfShootsIt()
	{
		Get<Config>("CameraMainMenu").UnlockItem("Camo Wolf");
		Get<Config>("CameraMainMenu").UnlockItem("Used Buckshot");
		StartLevel("btnMedium");
		Game.lives = 100;
		AssertShot("tap");
		// The same checks run once for a tap and once for a click.
		AssertShot("click");
		AssertNoErrors();
	}

	static GameObject Started(string name)
	{
		// A creature counts as started once its ActionHandler has a non-empty SourceTag. WaitFor
		// gives up after 20 seconds.
		WaitFor(() => Creatures(name).Any(c => c.GetComponent<ActionHandler>().SourceTag != ""), 20);
		return Creatures(name).First(c => c.GetComponent<ActionHandler>().SourceTag != "");
	}

	[Fact]
	public void ADragShearsASheepForWoolAndTheShaversShareAndCostsALifeOnAWolf()
	{
		Get<Config>("CameraMainMenu").UnlockItem("Junk Shaver");
		StartLevel("btnMedium");
		Game.lives = 100;
		Assert.Equal(251 / 255f, Find("GestureTrail").renderer.material.color.g, 3);
		GameObject sheep = Started("Standard Sheepy");
		Run("drag " + sheep.name);
		// With the Junk Shaver one shear gives 110 wool, while the game-over run below, without
		// it, banks 100.
		Assert.Equal("110", Hud("WoolCounter"));
		Assert.Equal(1, Game.numberShearedSheep);
		Assert.Equal("Standard Sheepy Sheep Sheared", sheep.renderer.material.name);
		Assert.Equal(sheep.transform.position, Find("WoolParticles").transform.position);
		Assert.False(Find("GestureTrail").renderer.enabled);

		GameObject wolf = Started("Standard Wolfie");
		int lives = Game.lives;
		// Dragging across a wolf costs a life and swaps its material to the shaved one.
		Run("drag " + wolf.name);
		Assert.Equal(lives - 1, Game.lives);
		Assert.Equal("Standard Wolfie Wolf Shaved", wolf.renderer.material.name);

		// Shearing a Black Sheep costs a life (its row's last field).
		GameObject prefab = Get<TargetSeeder>("CameraLevel").LevelTargetObjectList.First(c => c.name == "Black Sheep");
		// Placed by hand at (200, 3.5, 3) and given a short wait before the drag.
		GameObject black = (GameObject)Object.Instantiate(prefab, new Vector3(200, 3.5f, 3), prefab.transform.rotation);
		Wait(0.1f);
		lives = Game.lives;
		Run("drag " + black.name);
		Assert.Equal("Black Sheep Sheared", black.renderer.material.name);
		Assert.Equal(lives - 1, Game.lives);
		AssertNoErrors();
	}

	[Fact]
	public void AnEscapeOnEasyCostsALifeAndOpensTheTutorialUntilTryAgain()
	{
		StartLevel("btnEasy");
		// Whether the first creature is a wolf decides which tutorial text must show when it
		// escapes.
		bool wolf = Started("Standard").name.Contains("Wolf");
		// On Easy an untouched creature escapes and takes lives from 5 to 4 within the six seconds
		// allowed.
		WaitFor(() => Game.lives == 4, 6);
		Assert.True(CameraOn("CameraTutorial"));
		Assert.Equal(wolf ? "WolfTutorialText" : "SheepTutorialText", TextureOf("TutorialText"));
		Assert.True(Find("screenDamage").renderer.enabled);
		string frame = TextureOf("TutorialAnimation");
		Wait(0.3f);
		// The tutorial animation changes frame within 0.3 seconds, and by 0.4 seconds the level
		// and its creatures are gone.
		Assert.NotEqual(frame, TextureOf("TutorialAnimation"));
		Wait(0.1f);
		Assert.Null(Find("CameraLevel"));
		Assert.Empty(Creatures(""));

		Assert.True(Get<AudioSource>("CameraTutorial").isPlaying);
		// Try again stops the tutorial music, hides the damage overlay and restarts the countdown,
		// after which lives are back at 5.
		Run("tap btnTryAgain");
		Assert.False(CameraOn("CameraTutorial"));
		Assert.False(Get<AudioSource>("CameraTutorial").isPlaying);
		Assert.False(Find("screenDamage").renderer.enabled);
		Assert.True(Find("CountdownPlate").renderer.enabled);
		Wait(3.5f);
		Assert.Equal(5, Game.lives);
		Assert.NotEmpty(Creatures("Standard"));
		AssertNoErrors();
	}

	[Fact]
	public void LostLivesEndInGameOverThatBanksTheWoolAndScoresTheRun()
	{
		// Before the level starts, three sheep are left unsheared: only the plain one costs a life.
		Run("tap btnPlay");
		TargetSeeder seeder = Get<TargetSeeder>("CameraLevel");
		foreach (GameObject sheep in seeder.LevelTargetObjectList.Where(c => new[] { "Standard Sheepy Sheep", "Little Sheep", "Black Sheep" }.Contains(c.name))) Object.Instantiate(sheep);
		// Waiting KeepAliveTime plus half a second lets all three sheep leave.
		Wait(seeder.KeepAliveTime + 0.5f);
		Assert.Empty(Creatures(""));
		Assert.Equal(4, Game.lives);

		Run("tap btnMedium");
		Wait(3.2f);
		Game.lives = 100;
		Run("drag " + Started("Standard Sheepy").name);
		// Shearing one sheep first banks 100 wool. The wait then finds a standard wolf with
		// canKill false, which shows the Missed texture and scratches the lives icon.
		WaitFor(() => Creatures("Standard Wolfie").Any(w => false.Equals(w.GetComponent<ActionHandler>().canKill)), 30);
		Assert.Equal("LivesIconScratch1", Find("LivesIcon").GetComponent<GUITexture>().texture.name);
		Assert.True(Find("screenDamage").renderer.enabled);
		Assert.Equal("Standard Wolfie Wolf Missed", Creatures("Standard Wolfie").First(w => false.Equals(w.GetComponent<ActionHandler>().canKill)).renderer.material.mainTexture.name);
		// From 2 lives, the next loss shows damage again and switches the counter's font to
		// GrowRed.
		Game.lives = 2;
		WaitFor(() => Game.lives == 1, 20);
		Assert.True(Find("screenDamage").renderer.enabled);
		Assert.Equal("GrowRed", Find("LivesCounter").guiText.font.name);
		// At 0 lives the GameOverTransition plate shows, and 1.4 seconds later the game-over
		// screen follows. It shows the 100 wool and saves it under Wool, with the game frozen, no
		// banner and no second score entry yet.
		WaitFor(() => Game.lives <= 0, 20);
		Assert.Equal("GameOverTransition", TextureOf("GameOverPlate"));
		Wait(1.4f);
		Assert.True(CameraOn("CameraGameOver"));
		Assert.True(Get<AudioSource>("CameraGameOver").isPlaying);
		Assert.Equal("100", Text("GOWoolCount"));
		Assert.Equal(100, PlayerPrefs.GetInt("Wool"));
		Assert.False(PlayerPrefs.HasKey("Score_2"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(AdMobAndroid.bannerShown);

		// Restart runs a second game until it freezes. That run's 0-wool score is listed after the
		// 100 one, both on Medium.
		Run("tap btnRestartGO");
		Assert.Equal(1, Time.timeScale);
		Assert.False(CameraOn("CameraGameOver"));
		Assert.True(Find("CountdownPlate").renderer.enabled);
		WaitFor(() => Time.timeScale == 0, 60);
		Wait(0.1f);
		Run("tap btnMainGO");
		Assert.True(CameraOn("CameraMainMenu"));
		Run("tap btnScores");
		Assert.Matches(@"^100 WOOL  ROUND: \d-\d \(Medium\)\n\n0 WOOL  ROUND: \d-\d \(Medium\)\n\n0\n\n", Text("ScoreList"));
		AssertNoErrors();
	}
}

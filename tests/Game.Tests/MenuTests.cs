/*
 * Drives the real main menu through Run taps and checks the cameras, sounds, textures and saved
 * preferences that each screen leaves behind. It covers settings, help, scores, the top-five list
 * kept by Config and the saved sound setting.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void StartOpensTheMainMenuScaledWithThemeAndInterstitial()
	{
		Assert.True(CameraOn("CameraMainMenu"));
		Assert.False(CameraOn("CameraSettings"));
		Assert.True(Get<AudioListener>("CameraMainMenu").enabled);
		Assert.True(Get<AudioSource>("ThemeSongPivot").isPlaying);
		Assert.Equal(0.5f, Get<AudioSource>("ThemeSongPivot").volume);
		Assert.Equal(1.15f, Find("btnPlay").transform.localScale.x, 3);
		// The menu base is 5 × 2 × 16/9 wide, about 17.778.
		Assert.Equal(5 * 2 * 16 / 9f, Find("MainMenu_Base").transform.localScale.x, 3);
		Assert.Equal("MainMenu_Base", TextureOf("MainMenu_Base"));
		// Opening the menu shows one interstitial ad.
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
		AssertNoErrors();
	}

	[Fact]
	public void SettingsCheckBoxTurnsSoundOffAndOnAndBackReturns()
	{
		Run("tap btnOptions");
		Assert.True(CameraOn("CameraSettings"));
		Assert.Equal("check", TextureOf("btnCheck"));
		// Unchecking sets both the listener volume and the saved Sound value to 0, and checking
		// again brings the volume back to 1.
		Run("tap btnCheck");
		Assert.Equal("uncheck", TextureOf("btnCheck"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Run("tap btnCheck");
		Assert.Equal("check", TextureOf("btnCheck"));
		Assert.Equal(1, AudioListener.volume);
		Run("tap BackButton");
		Assert.True(CameraOn("CameraMainMenu"));
		Assert.Null(Find("btnCheck"));
	}

	[Fact]
	public void HelpShowsTipsAndBackThenClosesAtTheMenuVolume()
	{
		Run("tap btnHelp");
		Assert.Equal(Vector3.zero, Find("HelpPanel").transform.position);
		// Help lowers the theme to 0.2 and closing it restores 0.5. btnTips swaps both the panel's
		// texture and its own, and a second tap undoes both.
		Assert.Equal(0.2f, Get<AudioSource>("ThemeSongPivot").volume);
		Run("tap btnTips");
		Assert.Equal("HelpTipsPanel", TextureOf("HelpBg"));
		Assert.Equal("UndoTips", TextureOf("btnTips"));
		Run("tap btnTips");
		Assert.Equal("HelpPanel", TextureOf("HelpBg"));
		Run("tap HelpBg");
		Assert.Equal(2229.422f, Find("HelpPanel").transform.position.x, 3);
		Assert.Equal(0.5f, Get<AudioSource>("ThemeSongPivot").volume);
	}

	[Fact]
	public void ScoresListTheSavedTopFiveAndExitReturns()
	{
		PlayerPrefs.SetString("Score_1", "120|1-3 (Easy)");
		PlayerPrefs.SetString("Score_2", "450|2-1 (Hard)");
		Run("tap btnScores");
		Assert.True(CameraOn("CameraScore"));
		// Scores are listed highest first as "N WOOL  ROUND: r", each followed by a blank line,
		// with empty slots shown as a bare 0.
		Assert.Equal("450 WOOL  ROUND: 2-1 (Hard)\n\n120 WOOL  ROUND: 1-3 (Easy)\n\n0\n\n0\n\n0\n\n", Text("ScoreList"));
		Run("tap btnExitScore");
		Assert.True(CameraOn("CameraMainMenu"));

		// A new score takes the slot that holds a zero, not the one of a higher score.
		PlayerPrefs.SetString("Score_1", "0|1-1 (Easy)");
		Get<Config>("CameraMainMenu").AddToScoreList(300, "1-2", "Medium");
		Assert.Equal(new[] { "450|2-1 (Hard)", "300|1-2 (Medium)" }, Get<Config>("CameraMainMenu").fullScore[..2]);
	}

	[Fact]
	public void TopFiveKeepsTheGreatestFirstAndALowerScoreOutOnceFull()
	{
		Config config = Get<Config>("CameraMainMenu");
		foreach (int score in new[] { 30, 50, 10, 40 }) config.AddToScoreList(score, "1-1", "Easy");
		// An equal 30 goes after the existing 30. Once five are held, a 5 is left out, and a 60
		// goes first and pushes the 10 out.
		config.AddToScoreList(30, "2-2", "Medium");
		Assert.Equal(new[] { "50|1-1 (Easy)", "40|1-1 (Easy)", "30|1-1 (Easy)", "30|2-2 (Medium)", "10|1-1 (Easy)" }, config.fullScore);
		config.AddToScoreList(5, "1-2", "Hard");
		Assert.Equal("10|1-1 (Easy)", config.fullScore[4]);
		config.AddToScoreList(60, "3-3", "Hard");
		Assert.Equal(new[] { "60|3-3 (Hard)", "50|1-1 (Easy)", "40|1-1 (Easy)", "30|1-1 (Easy)", "30|2-2 (Medium)" }, config.fullScore);
	}

	[Fact]
	public void SoundIsOnAtFirstLaunchAndTheSavedSettingHoldsAfter()
	{
		// Sound reads 1 at first launch, and the false saved by setSound is what LoadSettings
		// reads back.
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Config config = Get<Config>("CameraMainMenu");
		config.setSound(false);
		config.LoadSettings();
		Assert.False(config.sound);
		Assert.Equal(0, AudioListener.volume);
	}
}

/*
 * Plays through the pause menu and the ad calls in the real scene, using StartLevel to get past
 * the menu and the difficulty choice. The ad checks read the AdMobAndroid flags and counters. They
 * switch the full version, network reachability, dpi and the level-screen flag to choose each
 * case.
 */
using UnityEngine;
using Xunit;

public class PauseAndAdsTests : SceneTest
{
	[Fact]
	public void PauseResumeHelpRestartMainMenuAndQuit()
	{
		StartLevel("btnHard");
		Run("tap btnPause");
		// Pausing sets timeScale to 0, so six seconds of waiting leave the round counter
		// unchanged. Resuming puts timeScale back to 1.
		Assert.Equal(0, Time.timeScale);
		Assert.True(CameraOn("CameraPause"));
		Assert.Equal("BgPause", TextureOf("BgPause"));
		Assert.True(Get<AudioSource>("ThemeSongPivot").isPlaying);
		Assert.False(Find("LivesCounter").guiText.enabled);
		string round = Hud("RoundCounter");
		Wait(6);
		Assert.Equal(round, Hud("RoundCounter"));
		Run("tap btnResume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(CameraOn("CameraPause"));
		Assert.True(Find("LivesCounter").guiText.enabled);

		Run("tap btnPause");
		Run("tap btnHelpPause");
		Assert.Equal(new Vector3(40, -2.588581f, -9.696186f), Find("HelpPanel").transform.position);
		Run("tap btnExitPanel");
		Assert.Equal(0.2f, Get<AudioSource>("ThemeSongPivot").volume);
		// Restart clears all creatures and shows the countdown, and after 3.5 seconds standard
		// creatures are out again.
		Run("tap btnRestart");
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Creatures(""));
		Assert.True(Find("CountdownPlate").renderer.enabled);
		Wait(3.5f);
		Assert.NotEmpty(Creatures("Standard"));

		Run("tap btnPause");
		Assert.True(CameraOn("CameraPause"));
		// Main from pause removes the level camera and its creatures and resets timeScale to 1.
		Run("tap btnMainPause");
		Assert.True(CameraOn("CameraMainMenu"));
		Assert.Null(Find("CameraLevel"));
		Assert.Empty(Creatures(""));
		Assert.Equal(1, Time.timeScale);

		Get<Config>("CameraMainMenu").setSound(false);
		StartLevel("btnEasy");
		Run("tap btnPause");
		// With sound off, the theme does not play on the pause screen. Quit here only sets
		// Application.isQuitting.
		Assert.False(Get<AudioSource>("ThemeSongPivot").isPlaying);
		Run("tap btnQuit");
		Assert.True(Application.isQuitting);
		AssertNoErrors();
	}

	[Fact]
	public void AdsFollowTheMenuThePhoneAndThePause()
	{
		Assert.True(AdMobAndroid.initialised);
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
		Run("tap btnPlay");
		// Play shows a 320 × 50 banner at the bottom right, pause hides it, and returning to the
		// menu shows a second interstitial.
		Assert.True(AdMobAndroid.bannerShown);
		Assert.Equal(AdMobAndroidAd.phone320x50, AdMobAndroid.bannerSize);
		Assert.Equal(AdMobAdPlacement.BottomRight, AdMobAndroid.bannerPlacement);
		Run("tap btnEasy");
		Run("tap btnPause");
		Assert.False(AdMobAndroid.bannerShown);
		Run("tap btnMainPause");
		Assert.Equal(2, AdMobAndroid.interstitialsShown);

		// With dpi at 100, the big bottom banner uses the 300 × 250 tablet size.
		Screen.dpi = 100;
		Get<AdMobAdLauncher>("AdModules").DoBigBottomBanner();
		Assert.Equal(AdMobAndroidAd.tablet300x250, AdMobAndroid.bannerSize);
		Get<AdMobAdLauncher>("AdModules").DoSmartLandscapeBanner();
		Assert.Equal(AdMobAndroidAd.smartBanner, AdMobAndroid.bannerSize);

		// On the level screen an interstitial request shows nothing, so the count stays at 2.
		Get<AdMobEventHandler>("AdModules").isLevelScreen = true;
		Get<AdMobAdLauncher>("AdModules").RequestIntersticial();
		Assert.Equal(2, AdMobAndroid.interstitialsShown);
	}

	[Fact]
	public void NoAdsForTheFullVersionOrOffline()
	{
		AdMobAdLauncher ads = Get<AdMobAdLauncher>("AdModules");
		AdMobAndroid.bannerShown = false;
		// The full version gets neither a banner nor an interstitial. Offline gets no banner,
		// while carrier data counts as online.
		Get<Config>("CameraMainMenu").isFullVersion = true;
		ads.DoBigBottomBanner();
		ads.RequestIntersticial();
		Assert.False(AdMobAndroid.bannerShown);
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
		Get<Config>("CameraMainMenu").isFullVersion = false;
		Application.internetReachability = NetworkReachability.NotReachable;
		ads.DoSmartLandscapeBanner();
		Assert.False(AdMobAndroid.bannerShown);
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		ads.DoSmartLandscapeBanner();
		Assert.True(AdMobAndroid.bannerShown);

		// Started offline, the launcher still gives the bottom banner once the connection is back.
		Application.internetReachability = NetworkReachability.NotReachable;
		AdMobAdLauncher late = new GameObject("LateAds").AddComponent<AdMobAdLauncher>();
		// One frame lets the new launcher start while offline, before the connection comes back.
		Engine.Step(Scene.Frame);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		AdMobAndroid.bannerShown = false;
		late.DoBigBottomBanner();
		Assert.True(AdMobAndroid.bannerShown);
	}
}

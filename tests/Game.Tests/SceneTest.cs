using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh: a first launch, no state left by another test, Random seeded
// so the waves repeat.
public abstract class SceneTest
{
	protected SceneTest(bool load = true)
	{
		typeof(GameStateSingleton).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		AdMobAndroid.initialised = AdMobAndroid.bannerShown = AdMobAndroid.interstitialLoaded = false;
		AdMobAndroid.interstitialsShown = 0;
		Random.seed = 3;
		if (load) Scene.Load();
		else Engine.Reset();
	}

	protected static string Run(string command) { return Host.Run(command); }
	protected static void Wait(float seconds) { Run("wait " + seconds); }
	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
	protected static string TextureOf(string name) { Texture t = Find(name).renderer.material.mainTexture; return t ? t.name : null; }
	protected static bool CameraOn(string name) { return Find(name).camera.enabled; }
	protected static string Text(string name) { return Get<TextMesh>(name).text; }
	protected static string Hud(string name) { return Find(name).guiText.text; }

	// Live creatures whose name starts with the given text.
	protected static GameObject[] Creatures(string name)
	{
		return Object.FindObjectsOfType(typeof(ActionHandler)).Select(c => ((Component)c).gameObject).Where(go => go.name.StartsWith(name)).ToArray();
	}

	// Opens a level on the given difficulty and waits out the countdown.
	protected static void StartLevel(string button)
	{
		Run("tap btnPlay");
		Run("tap " + button);
		Wait(3.2f);
	}

	protected static void AssertNoErrors() { Assert.Empty(Engine.errors); }
}

using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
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

	// Runs frames until the condition holds, at most the given time.
	protected static void WaitFor(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds && !condition(); t += Scene.Frame) Engine.Step(Scene.Frame);
		Assert.True(condition());
	}

	// What the game logs while the action runs.
	protected static string Log(Action action)
	{
		System.IO.TextWriter console = Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	protected static void AssertNoErrors() { Assert.Empty(Engine.errors); }
}

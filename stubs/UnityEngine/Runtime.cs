// Stand-in for the game engine (UnityEngine): time, screen, input, the application, saved
// preferences (kept in memory), resources (blank placeholders) and the log. The host sets the
// screen, the platform and input through these and Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static float dpi = 96;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static List<Touch> touchList = new List<Touch>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool mouseDown;
		public static Vector3 mousePosition;
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		/// <summary>
		/// Only button 0 can read as held in this stub, while Unity also reports the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
	}

	public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer, PS3, WiiPlayer, XBOX360 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform;
		public static NetworkReachability internetReachability;
		public static bool isQuitting;
		public static string loadedLevel;
		public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// This stub only records the name and logs it, while Unity goes on to load that scene.
		/// </summary>
		public static void LoadLevel(string name) { loadedLevel = name; Debug.Log("Application.LoadLevel " + name); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static string GetString(string key, string defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
	}

	// No assets here: each path gives one blank placeholder of the asked type, named after it.
	public static class Resources
	{
		internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		/// <summary>
		/// A missing asset gives a new blank object of the requested type here, unlike Unity, which
		/// returns null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.Name + ":" + path;
			if (!loaded.ContainsKey(key)) { loaded[key] = (Object)Activator.CreateInstance(systemTypeInstance); loaded[key].name = path; }
			return loaded[key];
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}

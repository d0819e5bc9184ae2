// The host example's commands: typed input turned into touches, mouse clicks and frames, and a
// look at what the player would see. One command a line; see README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// A drag runs from 200 pixels on one side of the target to 200 pixels on the other, through 10
	/// moved touches.
	/// </summary>
	const float DragReach = 200;
	const int DragSteps = 10;

	public static void Main(string[] args)
	{
		Scene.Load();
		// With a file path as the first argument the commands come from that file, otherwise from
		// standard input.
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while (!Application.isQuitting && (line = input.ReadLine()) != null)
		{
			// Blank lines and lines starting with # are skipped without being echoed.
			if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			Console.WriteLine(Run(line));
		}
	}

	public static string Run(string line)
	{
		// The first word is the command and the trimmed rest is the name; "drag Bush1 back" gives
		// command "drag" and name "Bush1 back".
		string command = line.Trim().Split(' ')[0];
		string name = line.Trim().Substring(command.Length).Trim();
		if (command == "wait")
		{
			// Seconds are rounded to whole frames of Scene.Frame: "wait 1" runs 30 frames, and
			// "wait 0.01" rounds 0.3 down to no frames at all.
			int frames = (int)Math.Round(float.Parse(name, CultureInfo.InvariantCulture) / Scene.Frame);
			for (int i = 0; i < frames; i++) Engine.Step(Scene.Frame);
			return "waited " + name + " s";
		}
		if (command == "show")
		{
			List<GameObject> found = Named(name).ToList();
			return found.Count == 0 ? name + ": none" : string.Join("\n", found.Select(Describe));
		}
		bool back = command == "drag" && name.EndsWith(" back");
		// Five characters strip " back" from the name, so the target is looked up without it.
		if (back) name = name.Substring(0, name.Length - 5);
		// The first object whose name matches is the target.
		GameObject target = Named(name).FirstOrDefault();
		if (target == null) return name + ": none";
		Vector3 p = ScreenPoint(target);
		if (command == "tap")
		{
			Touch(p, TouchPhase.Began);
			Touch(p, TouchPhase.Ended);
		}
		else if (command == "click")
		{
			Engine.SetMouse(p, true);
			Engine.Step(Scene.Frame);
			Engine.SetMouse(p, false);
			Engine.Step(Scene.Frame);
		}
		else if (command == "drag")
		{
			// Without back, side is -1 and the finger moves left to right; step i sits at p.x +
			// side * 200 * (1 - 0.2i), so step 10 lands on the end point.
			float side = back ? 1 : -1;
			Touch(new Vector3(p.x + side * DragReach, p.y), TouchPhase.Began);
			for (int i = 1; i <= DragSteps; i++) Touch(new Vector3(p.x + side * DragReach * (1 - 2f * i / DragSteps), p.y), TouchPhase.Moved);
			Touch(new Vector3(p.x - side * DragReach, p.y), TouchPhase.Ended);
		}
		else return "unknown command: " + command;
		// After any gesture the touches are cleared and one more frame runs before the result is
		// reported.
		Engine.ClearTouches();
		Engine.Step(Scene.Frame);
		return command + " " + target.name + " at " + new Vector2(p.x, p.y);
	}

	static void Touch(Vector3 p, TouchPhase phase)
	{
		Engine.SetTouch(p, phase);
		Engine.Step(Scene.Frame);
	}

	static IEnumerable<GameObject> Named(string name)
	{
		// Names match by prefix, so "Bush" also finds Bush1 to Bush5.
		return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject).Where(go => go.name.StartsWith(name));
	}

	// A GUI element's position is already in the viewport; anything else is seen by Camera.main.
	static Vector3 ScreenPoint(GameObject go)
	{
		Vector3 p = go.transform.position;
		// A GUI position of (0.1, 0.9) on the 1280x720 screen gives (128, 648).
		if (go.GetComponent<GUITexture>() || go.GetComponent<GUIText>()) return new Vector3(p.x * Screen.width, p.y * Screen.height);
		return Camera.main.WorldToScreenPoint(p);
	}

	static string Describe(GameObject go)
	{
		List<string> parts = new List<string> { go.name + ":" };
		TextMesh mesh = go.GetComponent<TextMesh>();
		GUIText guiText = go.GetComponent<GUIText>();
		if (mesh) parts.Add("text \"" + mesh.text + "\"");
		if (guiText) parts.Add("text \"" + guiText.text + "\" guiText " + OnOff(guiText.enabled));
		if (go.GetComponent<GUITexture>()) parts.Add("guiTexture " + OnOff(go.GetComponent<GUITexture>().enabled) + " texture " + Name(go.GetComponent<GUITexture>().texture));
		if (go.camera) parts.Add("camera " + OnOff(go.camera.enabled));
		if (go.renderer) parts.Add("renderer " + OnOff(go.renderer.enabled) + " texture " + Name(go.renderer.sharedMaterial == null ? null : go.renderer.sharedMaterial.mainTexture));
		parts.Add("at " + go.transform.position);
		return string.Join(" ", parts);
	}

	static string OnOff(bool on) { return on ? "on" : "off"; }
	static string Name(UnityEngine.Object o) { return o ? o.name : "none"; }
}

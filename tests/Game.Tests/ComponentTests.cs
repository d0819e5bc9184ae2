/*
 * Builds small scenes by hand with Engine.Load and drives them one frame at a time with simulated
 * touches and axes. The tests cover menu buttons, drag gestures, camera letterboxing, GUI scaling,
 * mouse look, mesh combining and several helpers. Make and Gui create the objects. Camera2D gives
 * Camera.main an orthographic view at the origin. Touch turns screen fractions into pixels, holds
 * the touch for exactly one stepped frame and then clears it. Screen size is static and shared by
 * every test: the constructor sets 1280 by 720 and one test changes it, so pixel and fraction
 * expectations depend on the size in force.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Components the main scene does not hold, each placed as its own scene would place it.
public class ComponentTests : SceneTest
{
	public ComponentTests() : base(false) { Screen.width = 1280; Screen.height = 720; }

	static GameObject Make(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Places a GUITexture at a viewport position. An x of 11 lies far to the right of the 0 to 1
	/// screen range, and the menu parks hidden buttons there, as the x of 11 expected after each
	/// switch shows.
	/// </summary>
	static GameObject Gui(string name, float x, float y)
	{
		GameObject go = Make(name, typeof(GUITexture));
		go.transform.position = new Vector3(x, y, 0);
		go.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		return go;
	}

	/// <summary>
	/// Converts fractions to pixels, so 0.53 of 1280 gives 678.4. Clearing after the step keeps the
	/// touch from carrying into the next frame.
	/// </summary>
	static void Touch(float x, float y, TouchPhase phase)
	{
		Engine.SetTouch(new Vector2(x * Screen.width, y * Screen.height), phase);
		Engine.Step(Scene.Frame);
		Engine.ClearTouches();
	}

	static void Camera2D()
	{
		GameObject cam = Make("Camera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.camera.orthographic = true;
		cam.transform.position = new Vector3(0, 0, -10);
	}

	[Fact]
	public void TouchMenusSwitchScreensFlipTheCheckBoxAndPlayLoadsTheLevel()
	{
		MainMenuBtns menu = null;
		Engine.Load(() => {
			menu = Make("Menu").AddComponent<MainMenuBtns>();
			menu.play = Gui("btnPlay", 0.54f, 0.6f);
			menu.options = Gui("btnOptions", 0.53f, 0.4f);
			menu.btnCheck = menu.sourceObj = Gui("btnCheck", 11, 0.5f);
			menu.backButtonTapCatcher = Gui("BackButtonTapCatcher", 11, 0.2f);
			menu.mainBG = Gui("mainBG", 0.5f, 0.5f).GetComponent<GUITexture>();
			menu.settingsBG = Gui("settingsBG", 0.5f, 0.5f).GetComponent<GUITexture>();
			menu.check = new Texture { name = "check" };
			menu.uncheck = new Texture { name = "uncheck" };
		});
		// The test never assigns the menu's text fields (optionsText, btnCheckText, playText), so
		// the component must set them itself. This frame lets it start before any touch arrives.
		Engine.Step(Scene.Frame);
		// The options tap is sent as an Ended touch, while the check box, back and play taps use
		// Began. After it, the check box comes in to x 0.613 and play is parked at 11.
		Touch(0.53f, 0.4f, TouchPhase.Ended);
		Assert.False(menu.optionsText.enabled || menu.mainBG.enabled);
		Assert.True(menu.btnCheckText.enabled && menu.settingsBG.enabled);
		Assert.Equal(0.613f, menu.btnCheck.transform.position.x);
		Assert.Equal(11, menu.play.transform.position.x);
		// Two taps in a row flip the texture to check and then back to uncheck.
		Touch(0.613f, 0.5f, TouchPhase.Began);
		Assert.Equal("check", menu.btnCheckText.texture.name);
		Touch(0.613f, 0.5f, TouchPhase.Began);
		Assert.Equal("uncheck", menu.btnCheckText.texture.name);
		// The tap at 0.8, 0.2 returns to the main screen and parks the check box at x 11 again.
		Touch(0.8f, 0.2f, TouchPhase.Began);
		Assert.True(menu.playText.enabled && menu.mainBG.enabled);
		Assert.Equal(11, menu.btnCheck.transform.position.x);
		Touch(0.54f, 0.6f, TouchPhase.Began);
		Assert.Equal("N1", Application.loadedLevel);

		SettingsMouse settings = null;
		Engine.Load(() => {
			settings = Make("Settings").AddComponent<SettingsMouse>();
			settings.backButtonTapCatcher = Find("BackButtonTapCatcher");
			settings.mainBG = menu.mainBG;
			settings.settingsBG = menu.settingsBG;
			settings.check = menu.check;
			settings.uncheck = menu.uncheck;
		});
		// The menu is disabled so that only SettingsMouse answers the touches that follow. Its own
		// btnCheck and btnBack are moved onto the screen by hand before they are tapped.
		menu.enabled = false;
		Engine.Step(Scene.Frame);
		settings.btnCheck.transform.position = new Vector3(0.613f, 0.5f, 0);
		Touch(0.613f, 0.5f, TouchPhase.Began);
		Assert.Equal("check", settings.btnCheckText.texture.name);
		settings.btnBack.transform.position = new Vector3(0.8f, 0.2f, 0);
		Touch(0.8f, 0.2f, TouchPhase.Began);
		// Back from settings restores the menu's screen even though the menu component stays
		// disabled, and it puts options at x 0.54.
		Assert.True(menu.playText.enabled && menu.mainBG.enabled && !menu.settingsBG.enabled);
		Assert.Equal(11, settings.btnBack.transform.position.x);
		Assert.Equal(0.54f, settings.options.transform.position.x);
	}

	[Fact]
	public void DragsCountPassagesThroughTheCubeAndMakeToolBoxBodiesKinematic()
	{
		GameObject box = null;
		Engine.Load(() => {
			Camera2D();
			Make("FingerGestures", typeof(FingerGestures), typeof(DragAndDropDefaultGestures));
			// The trail sits at z 5 and the cube at world x 1, to the right of the centre of a
			// camera at the origin. A drag from 400 to 900 pixels at mid height therefore crosses
			// the centre at 640.
			Make("Trail", typeof(MeshRenderer)).transform.position = new Vector3(0, 0, 5);
			Make("Cube", typeof(BoxCollider)).transform.position = new Vector3(1, 0, 0);
			Make("WoolParticleEmmiter", typeof(ParticleSystem));
			box = Make("Box", typeof(DrangAndDropWToolBox), typeof(BoxCollider));
			box.transform.position = new Vector3(0, 3, 0);
		});
		Engine.Step(Scene.Frame);
		string log = Log(() => {
			for (int drag = 0; drag < 2; drag++)
			{
				// Each drag is eleven touches at x 400, 450 and so on up to 900, the first Began
				// and the last Ended. The extra step afterwards gives one frame with no touch
				// before the next drag.
				for (int x = 400; x <= 900; x += 50) Touch(x / 1280f, 0.5f, x == 400 ? TouchPhase.Began : x == 900 ? TouchPhase.Ended : TouchPhase.Moved);
				Engine.Step(Scene.Frame);
			}
		});
		// Each of the two drags logs one exit, and the count printed after an exit is 1, never 2,
		// so passages are counted per drag. Carriage returns are removed so the checks hold for
		// either line ending.
		Assert.Equal(2, log.Split('\n').Count(l => l.Trim() == "Exited Cube!"));
		Assert.DoesNotContain("\n2\n", log.Replace("\r", ""));
		Assert.Contains("Exited Cube!\n1\n", log.Replace("\r", ""));
		Assert.Contains("Stopped Tracking", log);
		// The wool emitter ends at the cube's position, and the trail is hidden with its depth
		// kept at 5.
		Assert.Equal(new Vector3(1, 0, 0), Find("WoolParticleEmmiter").transform.position);
		Assert.False(Find("Trail").renderer.enabled);
		Assert.Equal(5, Find("Trail").transform.position.z, 3);

		// The box's screen height is turned back into a fraction because Touch takes fractions. x
		// 0.5 is the screen centre, where the box at world x 0 sits.
		float y = Camera.main.WorldToScreenPoint(box.transform.position).y / 720f;
		Touch(0.5f, y, TouchPhase.Began);
		Touch(0.6f, y, TouchPhase.Moved);
		// While dragged, the box's body is kinematic without gravity, and the Ended touch gives
		// both back.
		Assert.True(box.rigidbody.isKinematic);
		Assert.False(box.rigidbody.useGravity);
		Touch(0.6f, y, TouchPhase.Ended);
		Assert.False(box.rigidbody.isKinematic);
		Assert.True(box.rigidbody.useGravity);
	}

	[Fact]
	public void ScreenHelpersLetterboxPlaceTheLivesIconTurnTheViewAndCombineMeshes()
	{
		// 1024 by 768 is 4:3, and the expected rects fit a 16:9 picture. 1.333 divided by 1.778
		// gives 0.75 of the height, centred with 0.125 above and below.
		Screen.width = 1024; Screen.height = 768;
		Camera letterboxed = null;
		Engine.Load(() => letterboxed = Make("Camera", typeof(Camera), typeof(FixedCameraAspectRatio)).camera);
		Engine.Step(Scene.Frame);
		Assert.Equal(new[] { 0, 0.125, 1, 0.75 }, new double[] { letterboxed.rect.x, letterboxed.rect.y, letterboxed.rect.width, letterboxed.rect.height }.Select(v => Math.Round(v, 3)));
		// 2560 by 1080 is about 2.37:1, so the bars move to the sides. 1.778 divided by 2.370
		// gives 0.75 of the width, starting at 0.125.
		Screen.width = 2560; Screen.height = 1080;
		Engine.Load(() => letterboxed = Make("Camera", typeof(Camera), typeof(FixedCameraAspectRatio)).camera);
		Engine.Step(Scene.Frame);
		Assert.Equal(new[] { 0.125, 0, 0.75, 1 }, new double[] { letterboxed.rect.x, letterboxed.rect.y, letterboxed.rect.width, letterboxed.rect.height }.Select(v => Math.Round(v, 3)));

		// This is checked straight after Load with no frame stepped. The icon lands at 20 by 20
		// pixels, written as screen fractions of the 2560 by 1080 size still in force.
		Engine.Load(() => { Make("LivesIcon").transform.position = new Vector3(300, 400, 0); Make("Scaler", typeof(GUIScale)); });
		Assert.Equal(new Vector3(20f / 2560, 20f / 1080, 0), Find("LivesIcon").transform.position);

		MouseLook[] looks = null;
		Engine.Load(() => looks = Enumerable.Range(0, 3).Select(i => {
			MouseLook look = Make("Look" + i, typeof(Rigidbody), typeof(MouseLook)).GetComponent<MouseLook>();
			// The enum values 0, 1 and 2 are cast from the index. Judging by the expected angles,
			// 0 turns both axes, 1 only yaw and 2 only pitch.
			look.axes = (MouseLook.RotationAxes)i;
			return look;
		}).ToArray());
		Engine.SetAxis("Mouse X", 1);
		Engine.SetAxis("Mouse Y", 2);
		// Three frames at Mouse X 1 and Mouse Y 2 give a yaw of 45 and a pitch of -60, which Euler
		// angles show as 300.
		for (int i = 0; i < 3; i++) Engine.Step(Scene.Frame);
		Assert.True(looks[0].rigidbody.freezeRotation);
		Assert.Equal(new Vector3(300, 45, 0), looks[0].transform.localEulerAngles);
		Assert.Equal(new Vector3(0, 45, 0), looks[1].transform.localEulerAngles);
		Assert.Equal(new Vector3(300, 0, 0), looks[2].transform.localEulerAngles);

		Material a = new Material { name = "a" }, b = new Material { name = "b" };
		GameObject parent = null;
		Engine.Load(() => {
			parent = Make("Parent", typeof(CombineChildren));
			parent.transform.position = new Vector3(5, 0, 0);
			// Three one-triangle children sit at local x 1, 2 and 3. The first two share material
			// a, so a's combined mesh holds two triangles and b's holds one.
			foreach (var (x, mat) in new[] { (1f, a), (2f, a), (3f, b) })
			{
				GameObject child = Make("Child", typeof(MeshFilter), typeof(MeshRenderer));
				child.transform.parent = parent.transform;
				child.transform.localPosition = new Vector3(x, 0, 0);
				child.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
				child.renderer.sharedMaterial = mat;
			}
		});
		Engine.Step(Scene.Frame);
		Assert.All(parent.GetComponentsInChildren(typeof(MeshRenderer)).Where(r => r.name == "Child"), r => Assert.False(((Renderer)r).enabled));
		GameObject merged = parent.GetComponentsInChildren(typeof(MeshFilter)).Select(f => f.gameObject).Single(go => go.name == "Combined mesh" && go.renderer.sharedMaterial == a);
		Mesh mesh = merged.GetComponent<MeshFilter>().mesh;
		// Vertices are in the parent's local space, without its world x of 5. They are the first
		// child's (0,0), (0,1), (1,0) shifted by 1, then the second's shifted by 2, with the
		// second triangle's indices raised by 3.
		Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(2, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 1, 0), new Vector3(3, 0, 0) }, mesh.vertices);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, mesh.triangles);
	}

	[Fact]
	public void ObjectHelpersBuildListsFindChildrenSetWolvesShowGameOverAndListConfig()
	{
		GameObjectArrayBuilder builder = null;
		StandardWolfScript wolf = null;
		GameOverScreen gameOver = null;
		Engine.Load(() => {
			foreach (string tag in new[] { "BadGuy1", "BadGuy2", "GoodGuy1", "Target1" }) Make(tag).tag = tag;
			builder = Make("Builder").AddComponent<GameObjectArrayBuilder>();
			builder.BadGuyTarget = "BadGuy"; builder.NumberOfBadGuyTypes = 2;
			builder.GoodGuyTarget = "GoodGuy"; builder.NumberOfGoodGuyTypes = 2;
			builder.TargetName = "Target"; builder.NumberOfTargetTypes = 1;
			wolf = Make("Wolf").AddComponent<StandardWolfScript>();
			// The 9 set here is overwritten once the wolf starts, as the later check for 1 shows.
			wolf.shotsToDie = 9;
			foreach (string name in new[] { "backgroundGO", "btnMainGO", "btnRestartGO" }) Make(name, typeof(GUITexture)).GetComponent<GUITexture>().enabled = false;
			Make("restartGOHitCatcher");
			Make("mainGOHitCatcher");
			gameOver = Make("GameOver").AddComponent<GameOverScreen>();
			Make("CountdownPlate", typeof(CountDownTimer));
			Make("CameraMainMenu", typeof(GameOverTransition), typeof(Config));
		});
		Engine.Step(Scene.Frame);
		// The array lists each prefix plus the numbers 1 to N, bad then good then target, with
		// null where no object has the tag (GoodGuy2 here).
		Assert.Equal(new[] { "BadGuy1", "BadGuy2", "GoodGuy1", null, "Target1" }, builder.MakeObjectArray().Select(go => go == null ? null : go.name));
		GameObject grandChild = new GameObject("Grand");
		grandChild.transform.parent = Make("Child").transform;
		Find("Child").transform.parent = Find("Builder").transform;
		// FindChild follows a slash-separated path down the hierarchy, here from Builder to Child
		// to Grand.
		Assert.Same(grandChild, new SearchGameObjectChildren().FindChild(Find("Builder"), "Child/Grand"));
		Assert.Equal(new[] { 1, 1, 0 }, new[] { wolf.pointsModifier, wolf.shotsToDie, wolf.lifeBonus });

		// DoGameOver turns on the background and both buttons that were disabled in setup, swaps
		// the background texture and moves both hit catchers into place.
		gameOver.DoGameOver();
		Assert.Equal("GameOverScrV3", Get<GUITexture>("backgroundGO").texture.name);
		Assert.True(Get<GUITexture>("backgroundGO").enabled && Get<GUITexture>("btnMainGO").enabled && Get<GUITexture>("btnRestartGO").enabled);
		Assert.Equal(-2.035f, Find("restartGOHitCatcher").transform.position.x);
		Assert.Equal(2.37f, Find("mainGOHitCatcher").transform.position.x);

		Config config = Get<Config>("CameraMainMenu");
		// A score is stored as score|round (difficulty). printAllScores joins the five slots with
		// " |-| ", showing empty ones as 0, and TestUnlocked writes one "|"-separated row per
		// item.
		config.AddToScoreList(40, "1-2", "Easy");
		string log = Log(() => { config.printAllScores(); config.TestUnlocked(); });
		Assert.Contains("All Scores: 40|1-2 (Easy) |-| 0 |-| 0 |-| 0 |-| 0 |-| ", log);
		Assert.Contains("Black Sheep: 1|0|300|1|1|BlackSheepBg|true", log);
		Assert.Contains("Robot Wolf: 0|1000000|20|10|4|RobotWolfBg", log);
	}
}

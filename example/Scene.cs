// The host example's scene, built in code in the place of the engine's scene file: only the
// objects the scripts look up by name, tag or inspector field, with blank placeholder art
// (Resources.Load gives a blank asset named after its path). Each screen has its own camera at
// its own x; prefabs sit under the inactive root "Prefabs".
using System;
using System.Globalization;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// One engine step: Host runs every gesture frame and every waited second in steps of this
	/// length, 30 to the second.
	/// </summary>
	public const float Frame = 1f / 30;

	// A 1280x720 Android phone, online, in the free version; the scene, then its first frame.
	public static void Load()
	{
		// Both the current and the default thread culture become invariant, so numbers parse and
		// print with a dot whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		Screen.width = 1280;
		Screen.height = 720;
		Screen.dpi = 320;
		Application.platform = RuntimePlatform.Android;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Engine.Load(Build);
		Engine.Step(Frame);
	}

	static Texture Tex(string name) { return (Texture)Resources.Load(name, typeof(Texture)); }
	static Texture[] Texs(params string[] names) { return Array.ConvertAll(names, Tex); }
	static Material Mat(string name) { return new Material { name = name, mainTexture = Tex(name) }; }
	static Font Fnt(string name) { return (Font)Resources.Load(name, typeof(Font)); }
	static AudioClip Clip(string name) { return (AudioClip)Resources.Load(name, typeof(AudioClip)); }

	static GameObject Obj(string name, GameObject parent, float x, float y, float z, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the local position, so x, y and z are read relative to the
		// parent.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// The engine's plane: flat, turned to face the cameras, w wide and h high, with its texture; a
	// collider when it can be tapped.
	static GameObject Panel(string name, GameObject parent, float x, float y, float z, float w, float h, bool tappable, params Type[] components)
	{
		GameObject go = Obj(name, parent, x, y, z, components);
		// Euler(-90, 0, 0) turns local forward to world up and local up to world -z, so h becomes
		// the height along y and the zero-thickness side faces the cameras at z -20.
		go.transform.localRotation = Quaternion.Euler(-90, 0, 0);
		go.transform.localScale = new Vector3(w, 0, h);
		// Reading material gives the renderer its own copy, whose texture is named after the
		// object.
		go.AddComponent<MeshRenderer>().material.mainTexture = Tex(name);
		if (tappable) go.AddComponent<BoxCollider>();
		return go;
	}

	static GameObject Button(string name, GameObject parent, float x, float y, float w = 2, float h = 0.8f)
	{
		// Buttons sit at z 4, one unit in front of backgrounds at z 5 as seen from the cameras at
		// z -20.
		GameObject go = Panel(name, parent, x, y, 4, w, h, true);
		go.tag = "Button";
		return go;
	}

	// A background filling its camera's view once ElementScaler has scaled it; MaterialLoader gives
	// it its texture while its screen is shown.
	static GameObject Background(string name, float x)
	{
		GameObject go = Panel(name, null, x, 0, 5, 5, 5, false);
		go.tag = "Background";
		// The texture Panel gave it is cleared, so the background starts with none.
		go.renderer.material.mainTexture = null;
		return go;
	}

	static TextMesh Text(string name, GameObject parent, float x, float y, float z)
	{
		// Text objects get no collider, so taps never hit them.
		GameObject go = Obj(name, parent, x, y, z, typeof(TextMesh), typeof(MeshRenderer));
		return go.GetComponent<TextMesh>();
	}

	static GameObject Cam(string name, float x, float depth, bool enabled, params Type[] components)
	{
		// Cameras keep the default rotation, so they look along +z from z -20 at everything placed
		// between z 0 and 7.
		GameObject go = Obj(name, null, x, 0, -20, typeof(Camera));
		// Every camera made here is tagged MainCamera, so Camera.main picks the enabled one of
		// greatest depth; the 3D cameras below drop the tag to stay out of that choice.
		go.tag = "MainCamera";
		Camera cam = go.camera;
		// With the orthographic size of 5 the view is 10 high and 10 * 1280 / 720, about 17.8,
		// wide, so screens 20 apart on x never share a view.
		cam.orthographic = true;
		cam.depth = depth;
		cam.enabled = enabled;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static void Build()
	{
		GameObject prefabs = new GameObject("Prefabs");
		// Everything under this inactive root is inactive in the hierarchy, so raycasts and
		// Camera.main skip it; its children are handed to scripts through fields such as
		// levelCamPrefab.
		prefabs.active = false;

		Obj("FingerGestures", null, 0, 0, 0, typeof(FingerGestures));
		Obj("AdModules", null, 0, 0, 0, typeof(AdMobAdLauncher), typeof(AdMobEventHandler));
		Obj("ThemeSongPivot", null, 0, 0, 0, typeof(AudioSource));

		// The level, at x 200, seen by the level camera made from its prefab.
		GameObject countdown = Panel("CountdownPlate", null, 200, 0, 1, 3, 3, false);
		// The countdown frames go from 3 down to 1.
		countdown.AddComponent<CountDownTimer>().CountdownImgs = Texs("Countdown3", "Countdown2", "Countdown1");
		GameObject gameOverPlate = Panel("GameOverPlate", null, 200, 0, 0.5f, 6, 3, false);
		// The game over plate starts hidden; GameOverTransition gets it as targetPlate below.
		gameOverPlate.active = false;
		Panel("screenDamage", null, 200, 0, 6, 18, 10, false).renderer.enabled = false;
		Obj("GestureTrail", null, 200, 0, 0, typeof(MeshRenderer)).renderer.enabled = false;
		foreach (string particles in new[] { "WoolParticles", "WoolParticlesBlack", "FurParticles", "SparkParticles", "BushWolfParticles", "WolfShotParticles", "GunSmokeParticles" })
			Obj(particles, null, 200, 0, 0, typeof(ParticleSystem));
		GameObject leaves = Obj("LeavesBushParticles", null, 200, 0, 0);
		Obj("BushLeaveParticles1", leaves, 0, 0, 0, typeof(ParticleSystem)).tag = "BushLeaveParticles1";
		Obj("BushLeaveParticles2", leaves, 0, 0, 0, typeof(ParticleSystem)).tag = "BushLeaveParticles2";
		Obj("Shotgun", null, 200, -4, 0, typeof(Animation)).transform.eulerAngles = new Vector3(0, 180, 0);
		Obj("MouseHitCatcher", null, 200, 0, 0, typeof(AudioSource), typeof(GunShot));
		// On the level camera at x 200 the pause button maps to about (1180, 662): (7.5 / 8.89 +
		// 1) / 2 * 1280 and (4.2 / 5 + 1) / 2 * 720.
		Panel("btnPause", null, 207.5f, 4.2f, 3, 0.8f, 0.8f, true);
		// The catcher sits behind the button and is twice as wide, so a ray through the button
		// hits the button first, as RaycastAll sorts nearest first.
		Panel("PauseHitCatcher", null, 207.5f, 4.2f, 3.5f, 1.6f, 1.2f, true);
		for (int i = 1; i <= 5; i++)
		{
			// Five bushes at x 194 to 206, each tagged with its own name, with an animated child
			// named Bush.
			GameObject bush = Obj("Bush" + i, null, 191 + 3 * i, -3.5f, 2);
			bush.tag = "Bush" + i;
			Obj("Bush", bush, 0, 0, 0.5f, typeof(Animation));
		}
		for (int i = 1; i <= 3; i++)
		{
			// Three trees at x 195, 200 and 205; the grass at the end of each Arvore, A_tronco,
			// grassAnimHolder chain is hidden and animated by TextureAnimator.
			GameObject tree = Obj("Tree" + i, null, 190 + 5 * i, -7, 4);
			tree.tag = "Tree" + i;
			GameObject grass = Obj("grassAnimHolder", Obj("A_tronco", Obj("Arvore", tree, 0, 0, 0, typeof(Animation)), 0, 0, 0), 0, 0, 0, typeof(MeshRenderer));
			grass.renderer.enabled = false;
			TextureAnimator anim = grass.AddComponent<TextureAnimator>();
			anim.TextureFrames = Texs("Grass0", "Grass1", "Grass2");
			anim.source = grass;
			anim.movieSpeed = 0.1f;
		}
		// At y 9000 the panel lies far outside every camera's 10-unit-high view.
		GameObject difficulty = Obj("DifficultyPanel", null, 200, 9000, 7.055616f);
		DifficultySelector selector = difficulty.AddComponent<DifficultySelector>();
		selector.DifficultyPanel = difficulty;
		selector.AltTextEasy = Tex("btnEasyOn");
		selector.AltTextMedium = Tex("btnMediumOn");
		selector.AltTextHard = Tex("btnHardOn");
		// The difficulty buttons sit 3 apart and 0.1 in front of their panel.
		Panel("btnEasy", difficulty, -3, 0, -0.1f, 2, 1, true);
		Panel("btnMedium", difficulty, 0, 0, -0.1f, 2, 1, true);
		Panel("btnHard", difficulty, 3, 0, -0.1f, 2, 1, true);
		foreach (string hud in new[] { "LivesCounter", "GeneralLevelCounter", "RoundCounter", "WoolCounter" })
			Obj(hud, null, 0.1f, 0.9f, 0, typeof(GUIText)).tag = "HUD";
		GameObject.Find("LivesCounter").AddComponent<AudioSource>();
		GameObject livesIcon = Obj("LivesIcon", null, 0.05f, 0.9f, 0, typeof(GUITexture), typeof(AudioSource));
		livesIcon.tag = "HUD";
		livesIcon.GetComponent<GUITexture>().texture = Tex("LivesIcon");

		// Main menu, at x 0.
		GameObject menu = Cam("CameraMainMenu", 0, 0, true, typeof(AudioListener), typeof(Config), typeof(SceneActions), typeof(MaterialLoader), typeof(GameOverTransition), typeof(SceneManager), typeof(MainScreenTouch));
		Cam("CameraMainMenu3D", 0, 0, true, typeof(AudioSource)).tag = "Untagged";
		SceneManager manager = menu.GetComponent<SceneManager>();
		manager.normalLivesCounterMaterial = Mat("LivesCounterNormal");
		manager.normalLivesCounterSize = Fnt("LivesCounterNormal");
		manager.HelpPanel = Tex("HelpPanel");
		manager.HelpTipsPanel = Tex("HelpTipsPanel");
		manager.TipsBtn = Tex("btnTips");
		manager.UndoTipsBtn = Tex("UndoTips");
		SceneActions actions = menu.GetComponent<SceneActions>();
		actions.check = Tex("check");
		actions.uncheck = Tex("uncheck");
		GameOverTransition transition = menu.GetComponent<GameOverTransition>();
		transition.targetPlate = gameOverPlate;
		transition.normalTexture = Tex("GameOverPlate");
		transition.GOTransitionTexture = Tex("GameOverTransition");
		Background("MainMenu_Base", 0);
		Button("btnPlay", null, 0, 1.5f);
		Button("btnOptions", null, 0, 0);
		Button("btnBarn", null, 0, -1.5f);
		Button("btnHelp", null, 0, -4);
		Button("btnScores", null, 0, -4);
		// The help panel sits at x about 2229, far from every camera's x.
		GameObject help = Obj("HelpPanel", null, 2229.422f, -0.7467651f, 4.949219f);
		Panel("HelpBg", help, 0, 0, 0, 16, 9, true, typeof(AudioSource));
		// Button always sets z 4, so the tips and exit buttons are put back at local z -0.1, just
		// in front of HelpBg.
		Button("btnTips", help, 0, -2, 1.5f).transform.localPosition = new Vector3(0, -2, -0.1f);
		Button("btnExitPanel", help, 0, 2, 0.8f).transform.localPosition = new Vector3(0, 2, -0.1f);

		// Settings, at x 20.
		Cam("CameraSettings", 20, 0, false, typeof(AudioListener));
		Cam("CameraSettings3D", 20, 0, false).tag = "Untagged";
		Background("BgSettings", 20);
		Panel("btnCheck", null, 20, 0.5f, 4, 1, 1, true);
		Panel("BackButton", null, 27, -4, 4, 1.5f, 0.8f, true);

		// Pause, at x 40, in front of the level camera.
		GameObject pause = Cam("CameraPause", 40, 1, false, typeof(AudioListener), typeof(AudioSource), typeof(PauseGame));
		Background("BgPause", 40);
		// The slots are filled by index, not in order: 0 the level's pause button, 1 to 4 and 8
		// the pause screen's buttons, 7 the hit catcher, and 5 and 6 game over's buttons from the
		// next section, all before hitTargets is set.
		GameObject[] targets = new GameObject[9];
		targets[0] = GameObject.Find("btnPause");
		targets[1] = Button("btnResume", null, 40, 2, 3);
		targets[2] = Button("btnRestart", null, 40, 1, 3);
		targets[3] = Button("btnMainPause", null, 40, 0, 3);
		targets[4] = Button("btnQuit", null, 40, -1, 3);
		targets[8] = Button("btnHelpPause", null, 40, -2, 3);
		targets[7] = GameObject.Find("PauseHitCatcher");

		// Game over, at x 60, in front of the level camera.
		Cam("CameraGameOver", 60, 1, false, typeof(AudioListener), typeof(AudioSource));
		Background("BgGameOver", 60);
		Text("GOWoolCount", null, 60, 1, 4);
		targets[5] = Button("btnMainGO", null, 60, -3);
		targets[6] = Button("btnRestartGO", null, 60, -3);
		pause.GetComponent<PauseGame>().hitTargets = targets;

		// Store, at x 80.
		GameObject store = Cam("CameraStore", 80, 0, false, typeof(AudioListener), typeof(AudioSource), typeof(Config), typeof(CustomConfirmDialog), typeof(StoreGestureHandler));
		Cam("CameraStore3D", 80, 0, false).tag = "Untagged";
		CustomConfirmDialog dialog = store.GetComponent<CustomConfirmDialog>();
		dialog.characterUnlocked = Tex("CharacterUnlocked");
		dialog.itemUpgraded = Tex("ItemUpgraded");
		Background("BgStore", 80);
		// These texts and the menu bar carry the Button tag though they take no taps: texts have
		// no collider and the bar is not tappable.
		Text("WoolTotal", null, 80, 4.5f, 4).tag = "Button";
		Text("WoolSubtraction", null, 80, 3.8f, 4).tag = "Button";
		Panel("MenuBar", null, 80, 0, 4.5f, 1.5f, 8, false).tag = "Button";
		Button("MenuSheep", null, 80, 3, 1.2f);
		Button("MenuWolfs", null, 80, 1.5f, 1.2f);
		Button("MenuShaver", null, 80, 0, 1.2f);
		Button("MenuAmmo", null, 80, -1.5f, 1.2f);
		Button("btnBack", null, 80, 4, 1.2f);
		Panel("CharUnlockedText", null, 80, 0, 0.5f, 6, 2, false).renderer.enabled = false;
		GameObject dialogBox = Obj("DialogBox", null, 80, 0, 1, typeof(MeshRenderer));
		// Ok and Cancel sit 0.2 and 0.3 in front of the dialog box at z 1.
		Panel("btnOk", dialogBox, -1.45f, -2, -0.2f, 1.2f, 0.6f, true);
		Panel("btnCancel", dialogBox, 1.45f, -2, -0.3f, 1.2f, 0.6f, true);
		string[] dialogTexts = { "ItemName", "ItemPrice", "BgDescription", "ItemLifeBonuslbl", "ItemLiveBonus", "ItemShotslbl", "ItemShot", "ItemWoolLbl", "ItemWool",
			"ItemShavePasslbl", "ItemShavePass", "ItemShavePassReductionlbl", "ItemShavePassReduction", "ItemShotToKillReductionlbl", "ItemShotToKillReduction" };
		// Pairs share a row: x is -1 for even i and 1 for odd, y drops 0.5 per pair, so i 0 is
		// (-1, 2), i 3 is (1, 1.5) and i 14 is (-1, -1.5).
		for (int i = 0; i < dialogTexts.Length; i++) Text(dialogTexts[i], dialogBox, i % 2 == 0 ? -1 : 1, 2 - i / 2 * 0.5f, -0.1f);

		// The store item template lives under the inactive root, with a collider of its own
		// besides its button's.
		GameObject storeItem = Obj("StoreItem", prefabs, 0, 0, 0, typeof(MeshRenderer), typeof(BoxCollider));
		storeItem.tag = "StoreItem";
		Panel("button", storeItem, 0, -0.8f, -0.6f, 1, 0.4f, true);
		foreach (string text in new[] { "ItemName", "ItemWool", "ItemPrice", "ItemShot", "ItemPoints", "Separator_shot", "Separator" }) Text(text, storeItem, 0, 0, -0.6f);
		foreach (string icon in new[] { "ShotsIcon", "StoreLivesIcon", "WoolIcon" }) Obj(icon, storeItem, 0, 0, -0.6f, typeof(MeshRenderer));
		string[] galleries = { "prefab_SheepGallery", "prefab_WolfGallery", "prefab_ShaverGallery", "prefab_AmmoGallery" };
		for (int i = 0; i < galleries.Length; i++)
		{
			UniflowGallery gallery = Obj(galleries[i], null, 80, 0, 3).AddComponent<UniflowGallery>();
			// Each gallery takes the type i steps after Sheep, so the array's order decides the
			// types: prefab_WolfGallery gets Sheep + 1.
			gallery.unlockableType = UnlockableTypes.types.Sheep + i;
			// All four galleries share one thumbnail template, laid out 3 units apart in a row.
			gallery.m_rThumbnailPrefab = storeItem;
			gallery.thumbnailSpacing = 3;
			gallery.galleryLayout = UniflowGallery.EUniflowGalleryLayout.Horizontal;
		}

		// Scores, at x 100.
		Cam("CameraScore", 100, 0, false, typeof(AudioListener), typeof(AudioSource), typeof(ScoreScreenManager));
		Background("BgScores", 100);
		Text("ScoreList", null, 100, 2, 4).tag = "Button";
		Button("btnExitScore", null, 100, -4, 1.2f);

		// Tutorial, at x 120, in front of the level camera.
		Cam("CameraTutorial", 120, 1, false, typeof(AudioListener), typeof(AudioSource));
		// The tutorial panel is itself a background, and its controller points back at it.
		GameObject tutorialPanel = Background("TutorialPanel", 120);
		TutorialController tutorial = tutorialPanel.AddComponent<TutorialController>();
		tutorial.TutorialPanel = tutorialPanel;
		tutorial.animationAnchor = Panel("TutorialAnimation", null, 117, 0, 4, 3, 3, false);
		tutorial.textPanel = Panel("TutorialText", null, 122, 0, 4, 4, 2, false);
		tutorial.sheepTutorial = Texs("SheepTutorial0", "SheepTutorial1", "SheepTutorial2");
		tutorial.wolfTutorial = Texs("WolfTutorial0", "WolfTutorial1", "WolfTutorial2");
		tutorial.sheepText = Tex("SheepTutorialText");
		tutorial.wolfText = Tex("WolfTutorialText");
		tutorial.frameRateSheep = tutorial.frameRateWolf = 0.2f;
		Button("btnTryAgain", null, 120, -4, 1.5f);

		// Prefabs: the level camera and what the level makes.
		GameObject levelCam = Obj("CameraLevel", prefabs, 200, 0, -20, typeof(Camera), typeof(AudioListener), typeof(AudioSource), typeof(Config), typeof(GUITextGrowAnimator), typeof(LiveIconScratchAnim), typeof(LevelAnchorTagList), typeof(TargetSeeder));
		levelCam.tag = "MainCamera";
		// Only orthographic is set, so it keeps the default size of 5 like the screen cameras.
		levelCam.camera.orthographic = true;
		actions.levelCamPrefab = levelCam;
		GUITextGrowAnimator grow = levelCam.GetComponent<GUITextGrowAnimator>();
		grow.sizes = new[] { Fnt("Grow") };
		grow.redSizes = new[] { Fnt("GrowRed") };
		grow.normalSize = Fnt("LivesCounterNormal");
		grow.normalMaterial = Mat("CounterNormal");
		grow.redNormalMaterial = Mat("CounterRed");
		grow.animationSpeed = grow.pulseSpeed = 0.1f;
		LiveIconScratchAnim scratch = levelCam.GetComponent<LiveIconScratchAnim>();
		scratch.animFrames = Texs("LivesIconScratch1", "LivesIconScratch2");
		scratch.defaultIcon = Tex("LivesIcon");
		scratch.frameTime = 0.1f;
		LevelAnchorTagList anchors = levelCam.GetComponent<LevelAnchorTagList>();
		// Types and counts pair by index: Bush with 5 and Tree with 3, the numbers of Bush1 to
		// Bush5 and Tree1 to Tree3 tags made above.
		anchors.AnchorType = new[] { "Bush", "Tree" };
		anchors.AnchorTypeCount = new[] { 5, 3 };
		// One shots text and one shot sprite are shared by every wolf.
		GameObject shots = Obj("WolfShots", prefabs, 0, 0, 0, typeof(TextMesh), typeof(MeshRenderer));
		GameObject shotWolf = Panel("ShotWolf", prefabs, 0, 0, 0, 1.5f, 1.5f, false);
		// Seven sheep are followed by six wolves; Creature tells them apart only by the word Wolf
		// in the name.
		string[] creatures = { "Standard Sheepy Sheep", "Little Sheep", "Tough Sheep", "Sensei Sheep", "Black Sheep", "Fat Sheep", "Chewing Sheep",
			"Standard Wolfie Wolf", "Big Bad Wolf", "Camo Wolf", "Nice Wolf", "Robot Wolf", "Disguise Wolf" };
		TargetSeeder seeder = levelCam.GetComponent<TargetSeeder>();
		seeder.LevelAnchors = anchors;
		// The seeder's list follows the array's order, starting with Standard Sheepy Sheep.
		seeder.LevelTargetObjectList = Array.ConvertAll(creatures, name => Creature(prefabs, name, shots, shotWolf));
	}

	static GameObject Creature(GameObject prefabs, string name, GameObject shots, GameObject shotWolf)
	{
		// Any name containing Wolf is a wolf: "Camo Wolf" is one, "Black Sheep" is not.
		bool wolf = name.Contains("Wolf");
		GameObject go = Panel(name, prefabs, 0, 0, 0, 1.5f, 1.5f, true, typeof(AudioSource), typeof(AnimateSprite), typeof(ActionHandler));
		go.tag = wolf ? "BadGuy" : "GoodGuy";
		AnimateSprite sprite = go.GetComponent<AnimateSprite>();
		// Art is named after the creature, as "Little Sheep Shorn1" and "Little Sheep Shorn2".
		sprite.framesSheepCareca = Texs(name + " Shorn1", name + " Shorn2");
		sprite.frameTime = 0.2f;
		ActionHandler handler = go.GetComponent<ActionHandler>();
		handler.MissTexture = Tex(name + " Missed");
		if (wolf)
		{
			// Wolves get the shared shots text, the shot sprite and a shave handler; sheep get a
			// shear handler instead.
			handler.WolfShotsObject = shots;
			handler.destination = shotWolf;
			WolfGestureHandler shave = go.AddComponent<WolfGestureHandler>();
			shave.AlmostShavedWolf = Mat(name + " Shaved");
			shave.ShortShave = Clip("ShortShave");
			shave.MiddleShave = Clip("MiddleShave");
		}
		else
		{
			SheepGestureHandler shear = go.AddComponent<SheepGestureHandler>();
			shear.ShearedSheep = Mat(name + " Sheared");
			shear.StartShave = Clip("StartShave");
			shear.MiddleShave = Clip("MiddleShave");
			shear.StopShave = Clip("StopShave");
		}
		return go;
	}
}

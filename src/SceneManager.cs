/*
 * Switches the game between its screens (main menu, settings, pause, game over, store, score,
 * level, tutorial and help) by turning named cameras and their AudioListeners on or off. Start
 * looks up the cameras, the check button and the tagged HUD, button and background objects once,
 * and every screen method then reuses those cached fields, so Start must run first. Each screen
 * method also tells the MaterialLoader which screen's materials to show, moves the theme song's
 * GameObject to the active camera's position and sets its volume. The isHelpPause flag records
 * whether the help panel was opened from pause, so closing it can restore the matching volume.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {
	/// <summary>
	/// Objects tagged Button, gathered by ObjectsToScale and sized in Start against the main menu
	/// camera.
	/// </summary>
	private GameObject[] scaleBtnItems;
	private GameObject btnCheck;
	/// <summary>
	/// Objects tagged Background, gathered and scaled the same way as the buttons.
	/// </summary>
	private GameObject[] scaleBgItems;
	/// <summary>
	/// The main menu, settings and store screens each pair a camera with a 3D camera, and both
	/// cameras of a pair are switched together.
	/// </summary>
	private GameObject MainMenuCam;
	private GameObject MainMenuCam3D;
	private GameObject SettingsCam;
	private GameObject SettingsCam3D;
	private GameObject PauseCam;
	private GameObject GameOverCam;
	private GameObject StoreCam;
	private GameObject StoreCam3D;
	private GameObject ScoreCam;
	private GameObject TutorialCam;
	
	
	/// <summary>
	/// Font and material reassigned to the LivesCounter text every time EnableHUD runs, whether it
	/// shows or hides the HUD.
	/// </summary>
	public Material normalLivesCounterMaterial;
	public Font normalLivesCounterSize;
	
	/// <summary>
	/// Theme music source, looked up in Start; PositionThemeSongPivot moves its GameObject to the
	/// active screen's camera position.
	/// </summary>
	private AudioSource ThemeSongSource;
	
	
	
	//Help
	public Texture HelpTipsPanel;
	/// <summary>
	/// HelpPanel and TipsBtn are the help panel's default textures; HelpTipsPanel and UndoTipsBtn
	/// replace them while tips are shown.
	/// </summary>
	public Texture UndoTipsBtn;
	public Texture HelpPanel;	
	public Texture TipsBtn;
	
	/// <summary>
	/// Filled once in Start by FetchHUDElements; EnableHUD walks this array.
	/// </summary>
	private GameObject[] HUDElements;
	/// <summary>
	/// Filled only by FetchStoreHUDElements, which Start does not call, so that must run before
	/// EnableStoreHUDElements.
	/// </summary>
	private GameObject[] storeHUDElements;
	
	private ElementScaler scaler = new ElementScaler();
	/// <summary>
	/// Replaced in Start by the MaterialLoader component on CameraMainMenu, and the screen methods
	/// use that component.
	/// </summary>
	private MaterialLoader matLoader = new MaterialLoader();
	
	private SceneActions actions;
	// Use this for initialization
	void Start(){
		// The lookups come before scaling and before DoMainMenu because all of them read these
		// fields; a name that is not found leaves a null field, and the first member access on it
		// throws.
		FetchCameras();
		GetUIObjects();
		FetchHUDElements();
		ObjectsToScale();
		// Both scalers measure against the main menu camera.
		scaler.ScaleBgObjects(scaleBgItems, MainMenuCam);
		scaler.ScaleButtons(scaleBtnItems, MainMenuCam);
		
		actions = GameObject.Find("CameraMainMenu").GetComponent<SceneActions>();
		matLoader = GameObject.Find("CameraMainMenu").GetComponent<MaterialLoader>();
		
		ThemeSongSource = GameObject.Find("ThemeSongPivot").GetComponent<AudioSource>();
		// DoMainMenu reads Config.sound here, before LoadSettings is called below.
		DoMainMenu();
		
		MainMenuCam.GetComponent<Config>().LoadSettings();
	}
	
	/// <summary>
	/// GameObject.Find matches exact names and only returns active objects, so these cameras'
	/// GameObjects must be active when Start runs.
	/// </summary>
	public void FetchCameras(){		
		MainMenuCam = GameObject.Find("CameraMainMenu");
		MainMenuCam3D = GameObject.Find("CameraMainMenu3D");
		
		SettingsCam = GameObject.Find("CameraSettings");
		SettingsCam3D = GameObject.Find("CameraSettings3D");
				
		PauseCam = GameObject.Find("CameraPause");
		GameOverCam = GameObject.Find("CameraGameOver");
		StoreCam = GameObject.Find("CameraStore");
		StoreCam3D = GameObject.Find("CameraStore3D");
		ScoreCam = GameObject.Find("CameraScore");
		TutorialCam = GameObject.Find("CameraTutorial");
	}
	
	/// <summary>
	/// Switches on the main menu cameras and listener and its materials, and switches off the other
	/// screens' cameras, listeners and materials; the countdown plate is hidden as well.
	/// </summary>
	public void DoMainMenu(){
		GameObject.Find("CountdownPlate").renderer.enabled = false;
		
		matLoader.LoadMainMenu(true);
		matLoader.LoadPause(false);
		matLoader.LoadGameOver(false);
		matLoader.LoadSettings(false);
		matLoader.LoadStore(false);
		matLoader.LoadScores(false);
		
		// btnCheck is shown only on the settings screen; every other screen method that touches it
		// turns it off.
		btnCheck.active = false;
		
		SettingsCam.camera.enabled = false;
		SettingsCam3D.camera.enabled = false;
			
		PauseCam.camera.enabled = false;
		GameOverCam.camera.enabled = false;
		ScoreCam.camera.enabled = false;
		
		
		SettingsCam.GetComponent<AudioListener>().enabled = false;
		PauseCam.GetComponent<AudioListener>().enabled = false;
		ScoreCam.GetComponent<AudioListener>().enabled = false;
		StoreCam.GetComponent<AudioListener>().enabled = false;
		GameOverCam.GetComponent<AudioListener>().enabled = false;
		MainMenuCam.GetComponent<AudioListener>().enabled = true;
		
		// The theme starts only if it is not already playing and sound is enabled in Config, so
		// coming back to the menu does not restart it.
		if(!ThemeSongSource.isPlaying){
			if(MainMenuCam.GetComponent<Config>().sound){
				PlayTheme(true);
			}
		}
		
		StoreCam.camera.enabled = false;
		StoreCam3D.camera.enabled = false;
		
		MainMenuCam.camera.enabled = true;
		MainMenuCam3D.camera.enabled = true;
		
		EnableHUD(false);
		
		PositionThemeSongPivot(MainMenuCam.transform.position);
		// The menu plays the theme at 0.5, while settings, pause, store, score and help use 0.2.
		ThemeSongSource.volume = 0.5f;
		
		// Tells the ad handler this is not a level screen and requests an interstitial each time
		// the menu opens.
		GameObject.Find("AdModules").GetComponent<AdMobEventHandler>().isLevelScreen = false;
		GameObject.Find("AdModules").GetComponent<AdMobAdLauncher>().RequestIntersticial();

	}
	
	public void DoSettingsMenu(){
		matLoader.LoadMainMenu(false);
		matLoader.LoadPause(false);
		matLoader.LoadGameOver(false);
		matLoader.LoadScores(false);
		matLoader.LoadSettings(true);
		
		
		btnCheck.active = true;
		
		SettingsCam.camera.enabled = true;
		SettingsCam3D.camera.enabled = true;
		
		SettingsCam.GetComponent<AudioListener>().enabled = true;
		PauseCam.GetComponent<AudioListener>().enabled = false;
		ScoreCam.GetComponent<AudioListener>().enabled = false;
		StoreCam.GetComponent<AudioListener>().enabled = false;
		GameOverCam.GetComponent<AudioListener>().enabled = false;
		MainMenuCam.GetComponent<AudioListener>().enabled = false;
		
		// Sets the settings check box texture from Config.sound so it matches the current sound
		// setting.
		actions.SetCheckBoxSettingsTexture(MainMenuCam.GetComponent<Config>().sound);
		
		matLoader.LoadMainMenu(false);
		
		MainMenuCam.camera.enabled = false;
		MainMenuCam3D.camera.enabled = false;
		
		PauseCam.camera.enabled = false;
		GameOverCam.camera.enabled = false;
		StoreCam.camera.enabled = false;
		StoreCam3D.camera.enabled = false;
		
		PositionThemeSongPivot(SettingsCam.transform.position);
		ThemeSongSource.volume = 0.2f;
	}
	
	/// <summary>
	/// Drops the banner, shows only the game-over camera, writes gatheredWool into GOWoolCount (12
	/// becomes the text "12"), plays the game-over sound and hides the HUD.
	/// </summary>
	public void DoGameOverScreen(int gatheredWool){
		GameObject.Find("AdModules").GetComponent<AdMobAdLauncher>().DestroyBanner();
		
		matLoader.LoadMainMenu(false);
		matLoader.LoadPause(false);
		matLoader.LoadGameOver(true);
		matLoader.LoadSettings(false);
		
		btnCheck.active = false;
		
		SettingsCam.camera.enabled = false;
		SettingsCam3D.camera.enabled = false;
		
		MainMenuCam.camera.enabled = false;
		MainMenuCam3D.camera.enabled = false;
		
		PauseCam.camera.enabled = false;
		
		StoreCam.camera.enabled = false;
		StoreCam3D.camera.enabled = false;
				
		GameOverCam.camera.enabled = true;
		
		
		GameObject.Find("GOWoolCount").GetComponent<TextMesh>().text = gatheredWool.ToString();
		
		PlayGameOverSound();
		EnableHUD(false);

	}
	
	/// <summary>
	/// Switches only the store and main menu listeners off before enabling the game-over listener
	/// and playing the AudioSource on the game-over camera.
	/// </summary>
	private void PlayGameOverSound(){
		StoreCam.GetComponent<AudioListener>().enabled = false;
		MainMenuCam.GetComponent<AudioListener>().enabled = false;
		GameOverCam.GetComponent<AudioListener>().enabled = true;
		GameOverCam.GetComponent<AudioSource>().Play();
	}
	
	public void DoPauseScreen(){
		SettingsCam.GetComponent<AudioListener>().enabled = false;
		PauseCam.GetComponent<AudioListener>().enabled = true;
		ScoreCam.GetComponent<AudioListener>().enabled = false;
		StoreCam.GetComponent<AudioListener>().enabled = false;
		MainMenuCam.GetComponent<AudioListener>().enabled = false;
		GameOverCam.GetComponent<AudioListener>().enabled = false;
		// The level camera's listener is switched off too; HidePauseScreen turns it back on.
		GameObject.Find("CameraLevel").GetComponent<AudioListener>().enabled = false;
		
		matLoader.LoadMainMenu(false);
		matLoader.LoadPause(true);
		matLoader.LoadGameOver(false);
		matLoader.LoadSettings(false);
		
		SettingsCam.camera.enabled = false;
		SettingsCam3D.camera.enabled = false;
		MainMenuCam.camera.enabled = false;
		MainMenuCam3D.camera.enabled = false;
		GameOverCam.camera.enabled = false;
		StoreCam.camera.enabled = false;
		StoreCam3D.camera.enabled = false;
		
		EnableHUD(false);
				
		PauseCam.camera.enabled = true;
		// With sound on this starts the theme, and Play restarts it from the beginning if it was
		// already playing.
		if(MainMenuCam.GetComponent<Config>().sound){
			PlayTheme(true);
		}
		PositionThemeSongPivot(PauseCam.transform.position);
		ThemeSongSource.volume = 0.2f;
		
		// The banner is removed while paused; HidePauseScreen shows the bottom banner again.
		GameObject.Find("AdModules").GetComponent<AdMobAdLauncher>().DestroyBanner();

	}
	
	public void DoStoreScreen(){
		SettingsCam.GetComponent<AudioListener>().enabled = false;
		PauseCam.GetComponent<AudioListener>().enabled = false;
		ScoreCam.GetComponent<AudioListener>().enabled = false;
		StoreCam.GetComponent<AudioListener>().enabled = true;
		MainMenuCam.GetComponent<AudioListener>().enabled = false;
		GameOverCam.GetComponent<AudioListener>().enabled = false;

		StoreCam.camera.enabled = true;
		StoreCam3D.camera.enabled = true;
		
		matLoader.LoadStore(true);
		matLoader.LoadMainMenu(false);
		matLoader.LoadPause(false);
		matLoader.LoadGameOver(false);
		matLoader.LoadSettings(false);
		matLoader.LoadScores(false);
		
		btnCheck.active = false;
		
		SettingsCam.camera.enabled = false;
		SettingsCam3D.camera.enabled = false;
		MainMenuCam.camera.enabled = false;
		MainMenuCam3D.camera.enabled = false;
		PauseCam.camera.enabled = false;
		GameOverCam.camera.enabled = false;
		ScoreCam.camera.enabled = false;
		
		EnableHUD(false);
		// Store info is refreshed after the store materials are loaded and the HUD is hidden.
		actions.UpdateStoreInfo();
		
		PositionThemeSongPivot(StoreCam.transform.position);
		ThemeSongSource.volume = 0.2f;
	}
	
	/// <summary>
	/// Shows the score camera, listener and materials; it leaves btnCheck, the HUD and the store
	/// cameras as they were.
	/// </summary>
	public void DoScoreScreen(){
		SettingsCam.camera.enabled = false;
		SettingsCam3D.camera.enabled = false;
		MainMenuCam.camera.enabled = false;
		MainMenuCam3D.camera.enabled = false;
		PauseCam.camera.enabled = false;
		GameOverCam.camera.enabled = false;
		
		ScoreCam.camera.enabled = true;
		
		SettingsCam.GetComponent<AudioListener>().enabled = false;
		PauseCam.GetComponent<AudioListener>().enabled = false;
		ScoreCam.GetComponent<AudioListener>().enabled = true;
		StoreCam.GetComponent<AudioListener>().enabled = false;
		MainMenuCam.GetComponent<AudioListener>().enabled = false;
		GameOverCam.GetComponent<AudioListener>().enabled = false;

		
		matLoader.LoadStore(false);
		matLoader.LoadMainMenu(false);
		matLoader.LoadPause(false);
		matLoader.LoadGameOver(false);
		matLoader.LoadSettings(false);
		matLoader.LoadScores(true);
		
		PositionThemeSongPivot(ScoreCam.transform.position);
		ThemeSongSource.volume = 0.2f;
	}
	
	/// <summary>
	/// Returns from pause to the level: the level listener and HUD come back and the bottom banner
	/// is shown again, while the other cameras stay as DoPauseScreen left them.
	/// </summary>
	public void HidePauseScreen(){
		GameObject.Find("CameraLevel").GetComponent<AudioListener>().enabled = true;
		PauseCam.GetComponent<AudioListener>().enabled = false;
		
		PauseCam.camera.enabled = false;
		
		EnableHUD(true);
		GameObject.Find("AdModules").GetComponent<AdMobAdLauncher>().DoBigBottomBanner();

	}
	
	/// <summary>
	/// Marks a level screen for the ad handler, switches off the settings, menu, pause, game-over,
	/// score and tutorial cameras and listeners, stops the theme, and lets SceneActions set up the
	/// level camera before the level sound starts.
	/// </summary>
	public void DoLevel(bool isRestart){
		GameObject.Find("AdModules").GetComponent<AdMobEventHandler>().isLevelScreen = true;
		
		btnCheck.active = false;
		
		SettingsCam.camera.enabled = false;
		SettingsCam3D.camera.enabled = false;
		MainMenuCam.camera.enabled = false;
		MainMenuCam3D.camera.enabled = false;
		PauseCam.camera.enabled = false;
		GameOverCam.camera.enabled = false;
		ScoreCam.camera.enabled = false;
		TutorialCam.camera.enabled = false;
		
		SettingsCam.GetComponent<AudioListener>().enabled = false;
		PauseCam.GetComponent<AudioListener>().enabled = false;
		ScoreCam.GetComponent<AudioListener>().enabled = false;
		StoreCam.GetComponent<AudioListener>().enabled = false;
		MainMenuCam.GetComponent<AudioListener>().enabled = false;
		GameOverCam.GetComponent<AudioListener>().enabled = false;
		TutorialCam.GetComponent<AudioListener>().enabled = false;

		
		PlayTheme(false);
		actions.ApplyModifierColors();
		actions.DoLevelCam();
		GameObject.Find("AdModules").GetComponent<AdMobAdLauncher>().DoBigBottomBanner();
		
		GameObject.Find("CameraLevel").GetComponent<AudioSource>().Play();
		
		// A restart skips difficulty selection: the HUD returns and the countdown starts at once.
		// Otherwise the difficulty panel is shown and the HUD stays as the previous screen left
		// it.
		if(isRestart){
			EnableHUD(true);
			GameStateSingleton.Instance.StartCountdownTimer();
		}else{
			ShowDifficultySelectorPanel();
		}
	}
	
	/// <summary>
	/// Moves the difficulty panel in front of the level camera by keeping that camera's x and y and
	/// fixing z, then asks Config for the last difficulty and loads the difficulty materials.
	/// </summary>
	private void ShowDifficultySelectorPanel(){
		Vector3 target = GameObject.Find("CameraLevel").transform.position;
		target.z = 7.055616f; //Magic Number: Correct placing btw.
		GameObject.Find("DifficultyPanel").transform.position = target;
		MainMenuCam.GetComponent<Config>().GetLastDifficulty();
		matLoader.LoadDifficulty();
	}
	
	/// <summary>
	/// Called by the tutorial controller before it shows its panel; HideTutorial reverses it.
	/// </summary>
	public void DoTutorial(){
		matLoader.LoadTutorial(true);
	}
	
	public void HideTutorial(){
		matLoader.LoadTutorial(false);
	}
	
	/// <summary>
	/// Brings the help panel over the main menu by copying MainMenu_Base's x and y with z set to 0,
	/// resets the tips button and lowers the theme.
	/// </summary>
	public void DoHelpPanel(){
		Vector3 target = GameObject.Find("MainMenu_Base").transform.position;
		target.z = 0.0f;
		GameObject.Find("HelpPanel").transform.position = target;
		GameObject.Find("HelpPanel").transform.FindChild("btnTips").renderer.material.mainTexture = TipsBtn;
		ThemeSongSource.volume = 0.2f;
		// Cleared so HideHelpPanel returns the theme to the menu's 0.5. DoHelpPanelPause sets it so
		// the volume stays at 0.2 after closing.
		isHelpPause = false;
	}
	
	/// <summary>
	/// True plays and false stops the theme; DoLevel is the only caller that passes false.
	/// </summary>
	private void PlayTheme(bool play){
		if(play){
			ThemeSongSource.Play();
		}else{
			ThemeSongSource.Stop();
		}
	}
	
	private void PositionThemeSongPivot(Vector3 targetPos){
		ThemeSongSource.transform.position = targetPos;
	}
	
	/// <summary>
	/// Set by DoHelpPanelPause and cleared by DoHelpPanel; HideHelpPanel reads it to choose the
	/// volume.
	/// </summary>
	private bool isHelpPause;
	/// <summary>
	/// Places the help panel over the pause background, taking x from BgPause and fixing y and z;
	/// unlike DoHelpPanel it neither resets the tips button nor changes the volume.
	/// </summary>
	public void DoHelpPanelPause(){
		Vector3 target = GameObject.Find("BgPause").transform.position;
		target.z = -9.696186f;
		target.y = -2.588581f;
		GameObject.Find("HelpPanel").transform.position = target;
		isHelpPause = true;
	}
	
	/// <summary>
	/// Switches the panel to its tips look; HideTips and HideHelpPanel restore the defaults.
	/// </summary>
	public void DoHelpTips(){
		GameObject.Find("HelpPanel").transform.FindChild("HelpBg").renderer.material.mainTexture = HelpTipsPanel;
		GameObject.Find("HelpPanel").transform.FindChild("btnTips").renderer.material.mainTexture = UndoTipsBtn;
	}
	
	public void HideTips(){
		GameObject.Find("HelpPanel").transform.FindChild("HelpBg").renderer.material.mainTexture = HelpPanel;
		GameObject.Find("HelpPanel").transform.FindChild("btnTips").renderer.material.mainTexture = TipsBtn;
	}
	
	/// <summary>
	/// Parks the panel at a fixed position away from the screens, restores its default textures,
	/// and sets the theme to 0.2 if it was opened from pause, otherwise 0.5.
	/// </summary>
	public void HideHelpPanel(){
		Vector3 target = new Vector3(2229.422f, -0.7467651f, 4.949219f);
		GameObject.Find("HelpPanel").transform.position = target;
		GameObject.Find("HelpPanel").transform.FindChild("HelpBg").renderer.material.mainTexture = HelpPanel;
		GameObject.Find("HelpPanel").transform.FindChild("btnTips").renderer.material.mainTexture = TipsBtn;
		if(isHelpPause){
			ThemeSongSource.volume = 0.2f;
		}else{
			ThemeSongSource.volume = 0.5f;
		}
	}
	
	public void GetUIObjects(){
		btnCheck = GameObject.Find("btnCheck");
	}
	
	public void ObjectsToScale(){
		// FindGameObjectsWithTag returns only active objects, so objects inactive at Start are
		// neither scaled nor kept.
		scaleBtnItems = GameObject.FindGameObjectsWithTag("Button");
		scaleBgItems = GameObject.FindGameObjectsWithTag("Background");
	}
	
	public void FetchHUDElements() {
		HUDElements = GameObject.FindGameObjectsWithTag("HUD");
	}
	
	public void FetchStoreHUDElements() {
		storeHUDElements = GameObject.FindGameObjectsWithTag("StoreHUD");
	}
	
	public void EnableStoreHUDElements(bool enable) {
		// Each element is toggled through its GUITexture if it has one, otherwise through its
		// GUIText; objects with neither are skipped.
		foreach(GameObject element in storeHUDElements) {
			if( element.GetComponent<GUITexture>()) {
				element.GetComponent<GUITexture>().enabled = enable;
			}
			else if(element.GetComponent<GUIText>()) {
				element.GetComponent<GUIText>().enabled = enable;
			}
		}
	}
	
	public void EnableHUD(bool enable) {
		foreach(GameObject element in HUDElements) {
			if( element.GetComponent<GUITexture>()) {
				element.GetComponent<GUITexture>().enabled = enable;
			}
			else if(element.GetComponent<GUIText>()) {
				element.GetComponent<GUIText>().enabled = enable;
				//Adding hack because of horrible camera anchros bug
				if(element.name == "LivesCounter") {
					element.GetComponent<GUIText>().font = normalLivesCounterSize;
					element.GetComponent<GUIText>().material= normalLivesCounterMaterial;
				}
			}
		}
	}
}

/*
 * Runs a two-screen main menu from the first touch only: Options (on release) opens the settings
 * screen, Play (on press) loads scene "N1", Back returns, and the check button toggles the texture
 * on sourceObj. Switching screens enables one screen's GUITextures and background and disables the
 * other's. Buttons of the hidden screen are moved to x 11, far outside the 0–1 viewport range
 * GUITexture positions use.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenuBtns : MonoBehaviour
{
	public GameObject options;
	public GameObject play;
	public GameObject btnCheck;
	public GUITexture mainBG;
	public GUITexture settingsBG;
	public GameObject backButtonTapCatcher;
	public GUITexture btnCheckText;
	public GUITexture btnBackText;
	public Texture uncheck;
	public Texture check;
	public GameObject sourceObj;
	public bool isChecked;
	public GUITexture optionsText;
	public GUITexture playText;

	// Use this for initialization
	public virtual void Start () {
		// Caches the GUITextures that Update hit-tests; Start must run before the first touch.
		optionsText = (GUITexture) options.GetComponent(typeof(GUITexture));
		playText = (GUITexture) play.GetComponent(typeof(GUITexture));	
		btnCheckText = (GUITexture) btnCheck.GetComponent(typeof(GUITexture));
		btnBackText = (GUITexture) backButtonTapCatcher.GetComponent(typeof(GUITexture));
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (Input.touchCount > 0)
        {
		    if (optionsText.HitTest(Input.GetTouch(0).position))
			{
				if (Input.GetTouch(0).phase == TouchPhase.Ended)
					DoSettingsMenu();
			}
			
			if (playText.HitTest(Input.GetTouch(0).position))
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
					Application.LoadLevel("N1");
			}
			
			if (btnBackText.HitTest(Input.GetTouch(0).position))
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
					DoMainMenu();
			}
			
			if (btnCheckText.HitTest(Input.GetTouch(0).position))
				{
				// isChecked tracks which texture sourceObj shows, flipping on each press.
				if (Input.GetTouch(0).phase == TouchPhase.Began)
					if (isChecked == false)
					{
						((GUITexture)sourceObj.GetComponent(typeof(GUITexture))).texture = check;
						isChecked = true;
					} else {
						((GUITexture)sourceObj.GetComponent(typeof(GUITexture))).texture = uncheck;
						isChecked = false;
					}
				
			}
        }

	}
	
	/// <summary>
	/// Restores play and options to x 0.54 and 0.53 and parks the check and back buttons, then
	/// swaps which textures and background are enabled.
	/// </summary>
	public virtual void DoMainMenu()
	{
		RepositionSettingsButtons();
		((GUITexture)play.GetComponent(typeof(GUITexture))).enabled = true;
		((GUITexture)options.GetComponent(typeof(GUITexture))).enabled = true;
		mainBG.enabled = true;
		
		((GUITexture)btnCheck.GetComponent(typeof(GUITexture))).enabled = false;
		((GUITexture)backButtonTapCatcher.GetComponent(typeof(GUITexture))).enabled = false;
		settingsBG.enabled = false;
	}
	
	public virtual void RepositionSettingsButtons()
	{
		float  settingsPlayPosX = 0.54F;
		float  settingsOptionsPosX = 0.53F;
		
		float settingsPosX = 11;
		
		Vector3 tmp;
		
		tmp = play.transform.position;
		tmp.x = settingsPlayPosX;		
		play.transform.position = tmp;
		
		tmp = options.transform.position;
		tmp.x = settingsOptionsPosX;
		options.transform.position = tmp;
		
		tmp = btnCheck.transform.position;
		tmp.x = settingsPosX;
		btnCheck.transform.position = tmp;
		
		tmp = backButtonTapCatcher.transform.position;
		tmp.x = settingsPosX;
		backButtonTapCatcher.transform.position = tmp;
	}
		
	/// <summary>
	/// Hides the main screen, shows the settings screen, then brings the check and back buttons to
	/// x 0.613 and 0.8 while parking play and options.
	/// </summary>
	public virtual void DoSettingsMenu()
	{
		((GUITexture)play.GetComponent(typeof(GUITexture))).enabled = false;
		((GUITexture)options.GetComponent(typeof(GUITexture))).enabled = false;
		mainBG.enabled = false;
		
		((GUITexture)btnCheck.GetComponent(typeof(GUITexture))).enabled = true;
		((GUITexture)backButtonTapCatcher.GetComponent(typeof(GUITexture))).enabled = true;
		settingsBG.enabled = true;
		
		RepositionMainButtons();
	}
	
	public virtual void RepositionMainButtons()
	{
		float  mBtnCheckPosX = 0.613F;
		float  mBtnBackPosX = 0.8F;
		
		float mainPosX = 11;
		
		Vector3 tmp;
		
		tmp = btnCheck.transform.position;
		tmp.x = mBtnCheckPosX;		
		btnCheck.transform.position = tmp;
		
		tmp = backButtonTapCatcher.transform.position;
		tmp.x = mBtnBackPosX;
		backButtonTapCatcher.transform.position = tmp;
		
		tmp = play.transform.position;
		tmp.x = mainPosX;
		play.transform.position = tmp;
		
		tmp = options.transform.position;
		tmp.x = mainPosX;
		options.transform.position = tmp;
	}
	
	
}

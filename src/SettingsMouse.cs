/*
 * Lets a single touch drive a settings screen built from GUITextures. A tap on the check button
 * flips its texture and the isChecked flag, and a tap on the back area returns to the main menu.
 * Start looks up the scene objects by name, and Update polls the first touch each frame.
 * DoMainMenu first moves the main buttons to their visible x position and the settings buttons out
 * to x 11, then turns the main-menu textures on and the settings textures off.
 */
using System;
using UnityEngine;

[Serializable]
public class SettingsMouse : MonoBehaviour
{
	/* MENU SETTINGS - PLATFORM MOUSE */
	
	public Texture uncheck;
	public Texture check;
	/// <summary>
	/// Set to false in Start whatever texture the check button shows at that moment; Update flips
	/// it together with the texture.
	/// </summary>
	public bool isChecked;
	public GUITexture btnCheckText;
	public GUITexture btnBackText;
	public GameObject btnBack;
	public GameObject btnCheck;
	public GameObject options;
	public GameObject play;
	/// <summary>
	/// mainBG, settingsBG and backButtonTapCatcher are not looked up in Start, so they must be
	/// assigned in the Inspector before DoMainMenu runs.
	/// </summary>
	public GUITexture mainBG;
	public GUITexture settingsBG;
	public GameObject backButtonTapCatcher;
	
	public virtual void Start()
	{
		btnBack = GameObject.Find("BackButtonTapCatcher");
        btnCheckText = (GUITexture)GameObject.Find("btnCheck").GetComponent(typeof(GUITexture));
        // Depends on btnBack having been found two lines above.
        btnBackText = (GUITexture)btnBack.GetComponent(typeof(GUITexture));
        btnCheck = GameObject.Find("btnCheck");
        options = GameObject.Find("btnOptions");
        play = GameObject.Find("btnPlay");
        isChecked = false;
	}

    public virtual void Update()
    {
        // Only touch 0 is read, and only in its Began phase, so a held finger acts once and other
        // fingers are ignored.
        if (Input.touchCount > 0)
        {
            if (btnBackText.HitTest(Input.GetTouch(0).position))
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                    DoMainMenu();

            if (btnCheckText.HitTest(Input.GetTouch(0).position))
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                    if (!isChecked)
                    {
                        ((GUITexture)btnCheck.GetComponent(typeof(GUITexture))).texture = check;
                        isChecked = true;
                    }
                    else
                    {
                        ((GUITexture)btnCheck.GetComponent(typeof(GUITexture))).texture = uncheck;
                        isChecked = false;
                    }
        }
    }

    public virtual void DoMainMenu()
    {
        RepositionButtons();
        ((GUITexture)play.GetComponent(typeof(GUITexture))).enabled = true;
        ((GUITexture)options.GetComponent(typeof(GUITexture))).enabled = true;
        mainBG.enabled = true;
        ((GUITexture)btnCheck.GetComponent(typeof(GUITexture))).enabled = false;
        ((GUITexture)backButtonTapCatcher.GetComponent(typeof(GUITexture))).enabled = false;
        settingsBG.enabled = false;
    }

    public virtual void RepositionButtons()
    {
        var mainButtonsPosX = 0.54f;
        // GUITexture placement reads the transform's x as a fraction of screen width, so 0.54 sits
        // near the centre and 11 lies far past the right edge, hiding the settings buttons.
        var settingsPosX = 11f;
        var newPosition = play.transform.position;
        newPosition.x = mainButtonsPosX;
        play.transform.position = newPosition;
        newPosition = options.transform.position;
        newPosition.x = mainButtonsPosX;
        options.transform.position = newPosition;
        newPosition = btnCheck.transform.position;
        newPosition.x = settingsPosX;
        btnCheck.transform.position = newPosition;
        newPosition = btnBack.transform.position;
        newPosition.x = settingsPosX;
        btnBack.transform.position = newPosition;
    }
}

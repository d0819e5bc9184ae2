/*
 * Turns taps on the main menu into menu actions. Each tap is cast as a ray from the main camera.
 * The first hit whose object name contains a known button name picks which SceneManager or
 * SceneActions call to make and which sound to play. Every branch breaks out of the loop, so one
 * tap triggers at most one action. Both components are read once in Start from the CameraMainMenu
 * object.
 */
using UnityEngine;
using System;

public class MainScreenTouch : MonoBehaviour {
	
	private SceneActions actions;
	private SceneManager manager;
    private bool isChecked = false;
	
    void Start() {
		manager = GameObject.Find("CameraMainMenu").GetComponent<SceneManager>();
		actions = GameObject.Find("CameraMainMenu").GetComponent<SceneActions>();
    }

    void Update() { }

    void OnEnable()
    {
        // Hook into the OnFingerXXX events
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;

    }
    void OnDisable()
    {
        // Unhook the OnFingerXXX events
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
    }
    private void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos)
    {
        FindButton(fingerPos);
    }
	
	private void PlaySound() {
		GameObject.Find("CameraMainMenu3D").GetComponent<AudioSource>().Play();
	}

	private void PlayHelpSound() {
		GameObject.Find("HelpBg").GetComponent<AudioSource>().Play();
	}
	
	private void FindButton(Vector2 screenPos) {
		Ray ray_to_check = Camera.main.ScreenPointToRay(screenPos);
		RaycastHit[] hits = Physics.RaycastAll(ray_to_check);

		// RaycastAll returns hits in no guaranteed order, so when buttons overlap, whichever
		// matching hit comes first in the array wins. Within one hit, the checks run top to
		// bottom.
		for(int i = 0; i < hits.Length; i++){
			if(hits[i].collider.gameObject.name.Contains("HelpBg")){
				manager.HideHelpPanel();
				PlayHelpSound();
				break;
			}
			
			if(hits[i].collider.gameObject.name.Contains("btnPlay")){
				manager.DoLevel(false);
				PlaySound();
				break;
			}
			if(hits[i].collider.gameObject.name.Contains("btnOptions")){
				manager.DoSettingsMenu();
				PlaySound();
				break;
			}
			
			if(hits[i].collider.gameObject.name.Contains("btnCheck")){
				// isChecked is taken from the sound setting Config holds. Each tap flips it and then
				// pushes the new value to Config.
				isChecked = GameObject.Find("CameraMainMenu").GetComponent<Config>().sound;
				// The sound setting is inverted. For example, sound off (false) shows the checked
				// texture and becomes true, and sound on becomes false.
				if(!isChecked){
					actions.SetCheckBoxSettingsTexture(true);
					isChecked = true;
					PlaySound();
				}else{
					actions.SetCheckBoxSettingsTexture(false);
					isChecked = false;
					PlaySound();
				}
				// The flipped value is written back to Config so the next tap reads the new state.
				GameObject.Find("CameraMainMenu").GetComponent<Config>().setSound(isChecked);
				break;
			}
			
			if(hits[i].collider.gameObject.name.Contains("BackButton")){
				PlaySound();
				manager.DoMainMenu();
				break;
			}
			
			if(hits[i].collider.gameObject.name.Contains("btnBarn")){
				PlaySound();
				manager.DoStoreScreen();
				break;
			}
			// The Contains test alone would also match the object named exactly btnHelpPause, so
			// that object is excluded here.
			if(hits[i].collider.gameObject.name.Contains("btnHelp") && hits[i].collider.gameObject.name != "btnHelpPause"){
				PlaySound();
				manager.DoHelpPanel();
				break;
			}
			if(hits[i].collider.gameObject.name.Contains("btnExitPanel")){
				PlayHelpSound();
				manager.HideHelpPanel();
				break;
			}
			if(hits[i].collider.gameObject.name.Contains("btnTips")){
				// One object serves as both toggles. If its current texture name contains btnTips,
				// the tips are shown; otherwise they are hidden.
				if(hits[i].collider.gameObject.renderer.material.mainTexture.name.Contains("btnTips")){
					PlayHelpSound();
					manager.DoHelpTips();
					break;
				}else{
					PlayHelpSound();
					manager.HideTips();
					break;
				}
			}
			if(hits[i].collider.gameObject.name.Contains("btnScores")){
				PlaySound();
				// Scores are refreshed from Config before the score screen is shown, so it
				// displays current values.
				GameObject.Find("CameraScore").GetComponent<ScoreScreenManager>().UpdateScores();
				manager.DoScoreScreen();
				break;
			}
		}
	}
}

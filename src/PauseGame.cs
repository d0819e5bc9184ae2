/*
 * Handles taps during play and on the pause screen. A ray from the main camera is matched by exact
 * object name against hitTargets, and the matching index picks the action: toggle pause, restart,
 * return to the main menu, quit, or open the pause help panel. Indices 0 to 8 are read, so
 * hitTargets needs at least nine entries. The pairs 0/7, 2/6 and 3/5 share an action. Pause state
 * is kept in GameStateSingleton.Instance.isPaused and mirrored in Time.timeScale, which every
 * leaving path resets to 1.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour {
	public GameObject[] hitTargets;
	
	private SceneManager manager;
	private SceneActions actions;
	
	void Start () {
		actions = GameObject.Find("CameraMainMenu").GetComponent<SceneActions>();
		manager = GameObject.Find("CameraMainMenu").GetComponent<SceneManager>();
	}
	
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
        findGameObjectHits(fingerPos);
    }

    /// <summary>
    /// The argument is the current paused state, so passing isPaused toggles it. True resumes at
    /// timeScale 1; false freezes time-scaled updates with timeScale 0 and shows the pause screen.
    /// </summary>
    void DoPause(bool isPaused){
        if (isPaused){
            GameStateSingleton.Instance.isPaused = false;
            Time.timeScale = 1;
			manager.HidePauseScreen();
        }else{
            GameStateSingleton.Instance.isPaused = true;
            Time.timeScale = 0f;
			manager.DoPauseScreen();
        }
    }
	
	/// <summary>
	/// Characters, level state and the level camera are torn down before DoLevel(true) builds the
	/// level again. timeScale is restored because restarting from pause would otherwise leave time
	/// frozen.
	/// </summary>
	void RestartLevel(){
		actions.DestroyAllCharacters();
		actions.ResetLevel();
		actions.DestroyLevelCam();
		manager.DoLevel(true);
		Time.timeScale = 1;
	}
	
	void GoToMain(){
		actions.DestroyAllCharacters();
		actions.ResetLevel();
		actions.DestroyLevelCam();
		manager.DoMainMenu();
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Time is unfrozen first so nothing stays at timeScale 0 if quitting does not end the process,
	/// as in the editor.
	/// </summary>
	void QuitGame(){
		Time.timeScale = 1;
		Application.Quit();
	}
	
	private void PlaySound() {
		GameObject.Find("CameraPause").GetComponent<AudioSource>().Play();
	}

    private void findGameObjectHits(Vector2 position)
    {
        Ray ray_to_check = Camera.main.ScreenPointToRay(position);
        RaycastHit[] hits = Physics.RaycastAll(ray_to_check);

        for (int i = 0; i < hits.Length; i++)
        {
            // Here the pause toggles before the sound plays; index 1 plays the sound first.
            if (hits[i].collider.gameObject.name == hitTargets[0].name || hits[i].collider.gameObject.name == hitTargets[7].name)
            {
				DoPause(GameStateSingleton.Instance.isPaused);
				PlaySound();
                break;
            }
            else if (hits[i].collider.gameObject.name == hitTargets[1].name)
            {
				PlaySound();
                DoPause(GameStateSingleton.Instance.isPaused);
                break;
            }
            else if (hits[i].collider.gameObject.name == hitTargets[2].name || hits[i].collider.gameObject.name == hitTargets[6].name)
            {
				PlaySound();
                RestartLevel();
                break;
            }
            else if (hits[i].collider.gameObject.name == hitTargets[3].name || hits[i].collider.gameObject.name == hitTargets[5].name)
            {
				PlaySound();
                GoToMain();
                break;
            }
            else if (hits[i].collider.gameObject.name == hitTargets[4].name)
            {
				PlaySound();
                QuitGame();
                break;
            }
            else if (hits[i].collider.gameObject.name == hitTargets[8].name)
            {
				PlaySound();
				manager.DoHelpPanelPause();
                break;
            }
        }
    }
}

/*
 * Plays a sheep or wolf tutorial as a looping texture flipbook on the tutorial camera and returns
 * to a restarted level when btnTryAgain is tapped. DoTutorialScreen clears characters and the
 * level camera, turns on the tutorial camera, listener and sound, sets the text panel and starts
 * the AnimateTexture coroutine. Taps from FingerGestures are subscribed only while the component
 * is enabled and are raycast from Camera.main.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour {

	public Texture[] sheepTutorial;
	public Texture[] wolfTutorial;
	public GameObject TutorialPanel;
	public GameObject animationAnchor;
	public GameObject textPanel;
	public Texture wolfText;
	public Texture sheepText;
	/// <summary>
	/// Seconds each frame stays on screen, passed to WaitForSeconds.
	/// </summary>
	public float frameRateWolf;
	public float frameRateSheep;
	
	/// <summary>
	/// Cleared by EnablePanel and set on tap; AnimateTexture checks it only after a full
	/// forward-and-back pass.
	/// </summary>
	private bool stopAnim;
	private float activeFrameRate;

	
	private SceneManager manager;
	private SceneActions actions;
	
	void Start () {
		manager = GameObject.Find("CameraMainMenu").GetComponent<SceneManager>();
		actions = GameObject.Find("CameraMainMenu").GetComponent<SceneActions>();
	}
	
	public void DoTutorialScreen(bool isSheep){
		actions.DestroyAllCharacters();
		actions.DestroyLevelCam();
		manager.DoTutorial();
		
		if(isSheep){
			EnablePanel(true);
			DoSheepTutorial();
		}else{
			EnablePanel(true);
			DoWolfTutorial();
		}
	}
	
	private void EnablePanel(bool show){
		GameObject.Find("CameraTutorial").camera.enabled = show;
		GameObject.Find("CameraTutorial").GetComponent<AudioListener>().enabled = show;
		if(show) PlaySound();
		stopAnim = false;
		
	}
	
	void OnEnable(){
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;			
	}
	
	void OnDisable(){
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
	}
	
	void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos) {
		FindButton(fingerPos);
	}
	
	
	private void PlaySound(){
		GameObject.Find("CameraTutorial").GetComponent<AudioSource>().Play();
	}
	
	private void StopSound(){
		GameObject.Find("CameraTutorial").GetComponent<AudioSource>().Stop();
	}

	public void DoWolfTutorial(){
		manager.EnableHUD(false);
		textPanel.renderer.material.mainTexture = wolfText;
		activeFrameRate = frameRateWolf;
		DoAnimation(wolfTutorial);
		
	}
	
	public void DoSheepTutorial(){
		manager.EnableHUD(false);
		textPanel.renderer.material.mainTexture = sheepText;
		activeFrameRate = frameRateSheep;
		DoAnimation(sheepTutorial);
	}
	
	private void FindButton(Vector2 screenPos){
		Ray ray = Camera.main.ScreenPointToRay (screenPos);
		RaycastHit[] hits =  Physics.RaycastAll (ray);
		
		for(int i = 0; i < hits.Length; i++){
			// Contains matches any collider whose name includes btnTryAgain, and the loop stops at
			// the first match.
			if(hits[i].collider.gameObject.name.Contains("btnTryAgain")){				
				StopSound();
				stopAnim = true;
				// Stopping by name works because DoAnimation started the coroutine with the string
				// overload.
				StopCoroutine("AnimateTexture");
				EnablePanel(false);
				actions.ResetUIDamage();
				
				manager.HideTutorial();
				manager.DoLevel(true);
				break;
			}
		}
	}
	
	private void DoAnimation(Texture[] targetFrames){
		StartCoroutine("AnimateTexture", targetFrames);
	}
	
	/// <summary>
	/// Shows frames forward and then backward, so with 3 frames the order is 0,1,2,2,1,0, and both
	/// end frames appear twice per cycle.
	/// </summary>
	private IEnumerator AnimateTexture(Texture[] frames){
		while(stopAnim == false){
			int counterFwd=0;
			while(counterFwd <= frames.Length-1){
				
				animationAnchor.renderer.material.mainTexture = frames[counterFwd];
				yield return new WaitForSeconds(activeFrameRate);
				counterFwd++;
			}
			int counterBwd=frames.Length-1;
			while(counterBwd >= 0){
				
				animationAnchor.renderer.material.mainTexture = frames[counterBwd];
				yield return new WaitForSeconds(activeFrameRate);
				counterBwd--;
			}
			if(stopAnim){
				yield break;
			}
		}
	}
	
}

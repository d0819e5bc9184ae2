/*
 * Handles taps on the difficulty menu. While enabled, it raycasts from the main camera through
 * each tap point. On the first hit named btnEasy, btnMedium or btnHard, it swaps that button's
 * texture, stores the level in GameStateSingleton, moves the panel out of view, enables the HUD
 * and starts the countdown timer.
 */
using UnityEngine;

public class DifficultySelector : MonoBehaviour 
{	
	public GameObject DifficultyPanel;
	public Texture AltTextEasy;
	public Texture AltTextMedium;
	public Texture AltTextHard;
	
	/// <summary>
	/// Pairing the subscribe here with the unsubscribe in OnDisable stops a disabled or destroyed
	/// selector from handling taps.
	/// </summary>
	private void OnEnable()
	{
		FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
	}

	private void OnDisable()
	{
		FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
	}

	private void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos)
	{
		findGameObjectHits(fingerPos);
	}
	
	private void HideDifficultyPanel()
	{	
		// Setting y to 9000 hides the panel by moving it far out of view instead of deactivating
		// it. The x and z positions are kept.
		Vector3 newpos = new Vector3(DifficultyPanel.transform.position.x, 9000, DifficultyPanel.transform.position.z);
		DifficultyPanel.transform.position = newpos;
			
	}
	
	private void EnableHUD()
	{
		GameObject.Find("CameraMainMenu").GetComponent<SceneManager>().EnableHUD(true);
	}
	
	private void findGameObjectHits(Vector2 position)
	{
		Ray ray=Camera.main.ScreenPointToRay(position);
		RaycastHit[] hits;
		
		// RaycastAll gives hits in no guaranteed order, so when buttons overlap, the one chosen
		// depends on that order. The break stops at the first match.
		hits=Physics.RaycastAll(ray);
		
		for(int i = 0; i < hits.Length; i++)
		{
			if(hits[i].collider.gameObject.name == "btnEasy")
			{
				Debug.Log("easy!");
				hits[i].collider.gameObject.renderer.material.mainTexture = AltTextEasy;
				GameStateSingleton.Instance.currentDifficultyLevel = DifficultyTypes.Difficulty.Easy;
				HideDifficultyPanel();
				EnableHUD();
				GameStateSingleton.Instance.StartCountdownTimer();
				break;
			}
			else if(hits[i].collider.gameObject.name == "btnMedium")
			{
				hits[i].collider.gameObject.renderer.material.mainTexture = AltTextMedium;
				GameStateSingleton.Instance.currentDifficultyLevel = DifficultyTypes.Difficulty.Medium;
				HideDifficultyPanel();
				EnableHUD();
				GameStateSingleton.Instance.StartCountdownTimer();
				Debug.Log("medium!");
				break;
			}		
			else if(hits[i].collider.gameObject.name == "btnHard")
			{
				hits[i].collider.gameObject.renderer.material.mainTexture = AltTextHard;
				GameStateSingleton.Instance.currentDifficultyLevel = DifficultyTypes.Difficulty.Hard;
				HideDifficultyPanel();
				EnableHUD();
				GameStateSingleton.Instance.StartCountdownTimer();
				Debug.Log("hard!");
				break;
			}
		}
	}
}

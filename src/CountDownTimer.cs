/*
 * Shows each CountdownImgs texture for one second in order, then hides the renderer and sets the
 * shared canStartLevel flag.
 */
using UnityEngine;
using System.Collections;

public class CountDownTimer : MonoBehaviour {
	public Texture[] CountdownImgs;
	
	public void TriggerCountdown(){
		// StartCoroutine fails on an inactive object, so the object is activated first.
		if(!gameObject.active) {
			gameObject.active = true;
		}
			
		if(!gameObject.renderer.enabled) {
			gameObject.renderer.enabled = true;
		}
		
		StartCoroutine(AnimateTimer());
	}
	
	private IEnumerator AnimateTimer() {
		int times = 0;
		while(times < CountdownImgs.Length) {
			gameObject.renderer.material.mainTexture = CountdownImgs[times];
			yield return new WaitForSeconds(1.0f);
			times++;
		}
		gameObject.renderer.enabled = false;
		GameStateSingleton.Instance.canStartLevel = true;
	}
}

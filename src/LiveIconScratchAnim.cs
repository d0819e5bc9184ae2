/*
 * Plays a damage effect by enabling the screenDamage renderer, stepping the LivesIcon GUITexture
 * through animFrames at frameTime intervals, then hiding screenDamage and restoring defaultIcon.
 * Animate must run first, since it fills srcUIItem, which the coroutine uses.
 */
using UnityEngine;
using System.Collections;

public class LiveIconScratchAnim : MonoBehaviour {
	private GUITexture srcUIItem;
	public Texture[] animFrames;
	public Texture defaultIcon;
	public float frameTime;
	
	public LiveIconScratchAnim() {}
	public void Animate() {
		srcUIItem = GameObject.Find("LivesIcon").GetComponent<GUITexture>();
		StartCoroutine(AnimateTimer());
	}
	
	private IEnumerator AnimateTimer() {
		
		if(!GameObject.Find("screenDamage").renderer.enabled) {
			GameObject.Find("screenDamage").renderer.enabled = true;
		}
		
		int times = 0;
		while(times < animFrames.Length) {
			srcUIItem.texture = animFrames[times];
			yield return new WaitForSeconds(frameTime);
			times++;
		}
		
		GameObject.Find("screenDamage").renderer.enabled = false;
		
		srcUIItem.texture = defaultIcon;
		
	}
	
}

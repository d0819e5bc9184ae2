/*
 * Animates a GUIText's font size as coroutines: each run stores its inputs in fields, and
 * ApplyFont finds the target object by name at every step. A grow run steps through the fonts up
 * and back, then restores the normal font and material; the pulse run repeats that with a
 * half-second pause while the shared lives count is 1.
 */
using UnityEngine;
using System.Collections;

public class RunTextAnimation {
	
	private float animationSpeed;
	private Font[] sizes;
	private string target;
	private Material normalMaterial;
	private Font normalSize;
	
	public RunTextAnimation() {}
	
	public IEnumerator DoNewAnimation(Font[] Fsizes, float speed, string Ftarget, Material FnormalMaterial, Font FnormalSize){
		normalMaterial = FnormalMaterial;
		normalSize = FnormalSize;
		
		sizes = Fsizes;
		animationSpeed = speed;
		target = Ftarget;
		
		for(int i = 0; i <= sizes.Length - 1; i++){
			ApplyFont(sizes[i], false);
			yield return new WaitForSeconds(animationSpeed);
		}
		
		// With three fonts the sequence is 0, 1, 2, 2, 1, 0, each held for animationSpeed seconds.
		for(int i = sizes.Length - 1; i >= 0; i--){
			ApplyFont(sizes[i], false);
			yield return new WaitForSeconds(animationSpeed);
		}
		
		ApplyFont(normalSize, true);
	}
	
	public IEnumerator DoRedPulseAnimation(Font[] Fsizes, float speed, string Ftarget, Material FnormalMaterial, Font FnormalSize){
		normalMaterial = FnormalMaterial;
		normalSize = FnormalSize;
		
		sizes = Fsizes;
		animationSpeed = speed;
		target = Ftarget;
		// The count is checked only between full cycles, so a cycle in progress finishes before
		// the loop ends.
		while(GameStateSingleton.Instance.lives == 1) { //if lives is one show red blinking.
			for(int i = 0; i <= sizes.Length - 1; i++){
				ApplyFont(sizes[i], false);
				yield return new WaitForSeconds(animationSpeed);
			}
			
			for(int i = sizes.Length - 1; i >= 0; i--){
				ApplyFont(sizes[i], false);
				yield return new WaitForSeconds(animationSpeed);
			}
			
			ApplyFont(normalSize, true);
			yield return new WaitForSeconds(0.5f);
		}
		
	}

	void ApplyFont(Font font, bool isNormal) {
		GameObject.Find(target).GetComponent<GUIText>().font = font;
		
		if(isNormal) {
			GameObject.Find(target).GetComponent<GUIText>().material = normalMaterial;
		} else {
			GameObject.Find(target).GetComponent<GUIText>().material = null;
		}
	}
	
}

/*
 * Starts size animations on a GUIText found by the given object name, running each through
 * RunTextAnimation as a coroutine; isRed picks the red font set and material, and normalSize is
 * the resting font.
 */
using UnityEngine;

public class GUITextGrowAnimator : MonoBehaviour {
	public Font[] sizes;
	public Font[] redSizes;
	public Font normalSize;
	public Material normalMaterial;
	public Material redNormalMaterial;
	public float animationSpeed; //this kind of animation's min speed should be 0.1.
	public float pulseSpeed;
	private string target = string.Empty;
	
	public GUITextGrowAnimator() {}
	
	public void AnimateText(string source, bool isRed){
		target = source;
		// A fresh instance per call stops overlapping runs from overwriting each other's stored
		// fields.
		RunTextAnimation rta = new RunTextAnimation();
		
		if(!isRed) {
			StartCoroutine(rta.DoNewAnimation(sizes, animationSpeed, target,normalMaterial, normalSize));
		} else StartCoroutine(rta.DoNewAnimation(redSizes, animationSpeed, target,redNormalMaterial, normalSize));
	}
	
	public void AnimatePulseRedText(string source){
		target = source;
		RunTextAnimation rta = new RunTextAnimation();
		StartCoroutine(rta.DoRedPulseAnimation(redSizes, pulseSpeed, target, redNormalMaterial, normalSize));
	}
	
}

/*
 * Swaps the source's main texture through TextureFrames, starting at index 1, waiting movieSpeed
 * seconds between frames.
 */
using UnityEngine;
using System.Collections;

public class TextureAnimator : MonoBehaviour {
	public Texture[] TextureFrames;
	public GameObject source;
	public float movieSpeed;
	
	public void PlayByFrame()
	{
		StartCoroutine(DoAnimation());
	}
	IEnumerator DoAnimation()
	{
		for(int a = 1; a < TextureFrames.Length; a++)
		{
			source.renderer.material.mainTexture = TextureFrames[a];
			yield return new WaitForSeconds(movieSpeed);
		}
	}
}

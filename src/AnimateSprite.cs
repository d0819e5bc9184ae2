/*
 * Cycles the renderer's main texture through framesSheepCareca every frameTime seconds while both
 * the animation and careca flags are set; after StopAnimation, Update reassigns the material it
 * was given on every frame.
 */
using UnityEngine;

public class AnimateSprite : MonoBehaviour
{
    public Texture[] framesSheepCareca;
    public float frameTime;
 
    private float lastFrameTime;
    private int currFrame;
    private bool doAnimation;
    private bool isSheepCareca;
    private Material material;

    void Start()
    {
        lastFrameTime = Time.time;
    }
 
	public void StartAnimation(bool isCareca) {
		isSheepCareca = isCareca;
		doAnimation = true;
	}
	
	public void StopAnimation(Material mat) {
		material = mat;
		doAnimation = false;
	}
 
    void Update()
    {
		if(doAnimation) {
        	if (Time.time - lastFrameTime >= frameTime)
        	{
				
            	if(isSheepCareca){
					// With 4 frames, currFrame steps 1, 2, 3, 0, so the first frame shown is index
					// 1.
					currFrame = (currFrame + 1) % framesSheepCareca.Length;
					renderer.material.mainTexture = framesSheepCareca[currFrame];
				}
				
				lastFrameTime = Time.time;
			}
		} else if (!doAnimation && isSheepCareca && material != null) {
			gameObject.renderer.material = material;
		}
    }
}

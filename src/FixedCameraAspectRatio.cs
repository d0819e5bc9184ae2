/*
 * Letterboxes or pillarboxes this camera's viewport once at start so the picture keeps a 16:9
 * shape, centred in the window.
 */
using UnityEngine;

public class FixedCameraAspectRatio : MonoBehaviour
{
	void Start()
	{
		float targetaspect = 16.0f / 9.0f;
		float windowaspect = (float) Screen.width / (float) Screen.height;
		float scaleheight = windowaspect / targetaspect; 
		
		Camera camera = this.GetComponent<Camera>();
		
		// For a 4:3 window, scaleheight is 1.333 / 1.778 = 0.75, which gives a viewport height of
		// 0.75 and y of 0.125.
		if (scaleheight < 1.0f) {
			Rect rect = camera.rect;
			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1.0f - scaleheight) / 2.0f;
			camera.rect = rect;
		}else { 
		    float scalewidth = 1.0f / scaleheight;
			
			Rect rect = camera.rect;
			rect.width = scalewidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;
			camera.rect = rect;
		}
	}

	void Update() {}
}

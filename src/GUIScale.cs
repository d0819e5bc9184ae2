/*
 * Pins the "LivesIcon" object a 20-pixel margin in from the screen's left and bottom edges,
 * measured as a fraction of screen size at Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIScale : MonoBehaviour
{
	float sWidth;
	float sHeight;
	
	public virtual void Awake () {
		sWidth = Screen.width;
		sHeight = Screen.height;
		CalculateBorders();
	}
	
	public virtual void CalculateBorders() {
		// The subtraction leaves the margin at 20 pixels; divided by screen size it becomes a
		// fraction, so on a 1000-pixel-wide screen x is 0.02.
		float inverseWidth = sWidth-20;
		float hNoTouchArea = sWidth-inverseWidth;
		float inverseHeight = sHeight-20;
		float vNoTouchArea = sHeight-inverseHeight;
		
		Vector3 tmp;
		
		tmp = GameObject.Find("LivesIcon").transform.position;
		tmp.x = hNoTouchArea / sWidth;
		GameObject.Find("LivesIcon").transform.position = tmp;
		
		tmp = GameObject.Find("LivesIcon").transform.position;
		tmp.y = vNoTouchArea / sHeight;
		GameObject.Find("LivesIcon").transform.position = tmp;
	}
}

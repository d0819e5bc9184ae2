/*
 * Resizes and repositions scene objects to fit the screen's aspect ratio. ScaleBgObjects stretches
 * backgrounds to the camera's visible area. ScaleButtons sets an x scale factor for 4:3 and 16:9
 * screens on each object not listed in dontScale, then places known objects a fixed fraction of
 * the half-width from a camera's x. Each placement finds its camera by name, so that camera must
 * exist when the call runs.
 */
using UnityEngine;
using System;

public class ElementScaler : MonoBehaviour 
{			
	private GameObject gameCam;
	private float orthographicSizeMultiPl = 2.0f;
	private float FourByThreeAspect = 1.33333333333333f;
	private float SixteenByNineAspect = 1.77777777777778f;
	
	/// <summary>
	/// ScaleButtons compares these names without regard to case. Listed objects keep their x scale
	/// but are still passed to PositionButtons.
	/// </summary>
	private string[] dontScale = 
	{
		"MenuSheep", 
		"MenuWolfs",
		"MenuBar",
		"MenuAmmo",
		"MenuShaver",
		"btnBack",
		"WoolSeparator",
		"WoolTotal",
		"WoolSubtraction",
		"WoolGUIIcon",
		"btnExitPanel",
		"btnTips",
		"btnExitScore",
		"ScoreList",
		"btnTryAgain"
	};
	
	public void ScaleBgObjects(GameObject[] targetObjects, GameObject targetCamera)
	{
		// Visible height is twice orthographicSize, and width follows the screen ratio. Dividing
		// both by orthographicSize leaves 2 and 2 × aspect; on a 1920×1080 screen that is 2 and
		// about 3.56. These values multiply the original x and z scales, and the y scale is set to
		// 0.
		float height = targetCamera.camera.orthographicSize * orthographicSizeMultiPl;
		float width = height / Screen.height * Screen.width;
		
		height = height / targetCamera.camera.orthographicSize;
		width = width / targetCamera.camera.orthographicSize;
		
		foreach(GameObject gobj in targetObjects)
		{
			float x = gobj.transform.localScale.x;
			float z = gobj.transform.localScale.z;

			gobj.transform.localScale = new Vector3(width * x, 0, height * z);
		}
	}
	
	/// <summary>
	/// Each known name maps to one distance fraction, camera and side. Objects with any other name
	/// keep their position.
	/// </summary>
	private void PositionButtons(GameObject btn)
	{
		
		if(btn.name == "btnTryAgain")
		{
			CalculateScaledPosition(0.68f, btn, GameObject.Find("CameraTutorial"), false);
		}
		
		
		//GAME OVER SCENE
		if(btn.name == "btnMainGO")
		{
			CalculateScaledPosition(0.65f, btn, GameObject.Find("CameraGameOver"), false);
		}

		if(btn.name == "btnRestartGO")
		{
			CalculateScaledPosition(0.55f, btn, GameObject.Find("CameraGameOver"), true);
		}	

		
		//MAIN MENU SCENE	
		if(btn.name == "btnScores")
		{
			CalculateScaledPosition(0.69f, btn, GameObject.Find("CameraMainMenu"), false);
		}
		
		if(btn.name == "btnHelp")
		{
			CalculateScaledPosition(0.69f, btn, GameObject.Find("CameraMainMenu"), true);
		}

		if(btn.name == "btnTips")
		{
			CalculateScaledPosition(0.75f, btn, GameObject.Find("CameraMainMenu"), false);
		}

		if(btn.name == "btnExitPanel")
		{
			CalculateScaledPosition(0.92f, btn, GameObject.Find("CameraMainMenu"), false);
		}
		
		// SCORE SCENE
		if(btn.name == "btnExitScore")
		{
			CalculateScaledPosition(0.85f, btn, GameObject.Find("CameraScore"), false);
		}	

		if(btn.name == "ScoreList")
		{
			CalculateScaledPosition(0.55f, btn, GameObject.Find("CameraScore"), true);
		}

		//STORE		
		if(btn.name == "MenuSheep" || btn.name == "MenuWolfs" || btn.name == "MenuAmmo" || btn.name == "MenuShaver")
		{
			CalculateScaledPosition(0.78f, btn, GameObject.Find("CameraStore"), true);
		}
		
		if(btn.name == "MenuBar")
		{
			CalculateScaledPosition(0.87f, btn, GameObject.Find("CameraStore"), true);
		}
		
		if(btn.name == "btnBack")
		{
			CalculateScaledPosition(0.85f, btn, GameObject.Find("CameraStore"), false);
		}
		
		if(btn.name == "WoolSeparator")
		{
			CalculateScaledPosition(0.82f, btn, GameObject.Find("CameraStore"), true);
		}
		
		if(btn.name == "WoolSubtraction")
		{
			CalculateScaledPosition(0.75f, btn, GameObject.Find("CameraStore"), true);
		}
		
		if(btn.name == "WoolTotal")
		{
			CalculateScaledPosition(0.75f, btn, GameObject.Find("CameraStore"), true);
		}

		if(btn.name == "WoolGUIIcon")
		{
			CalculateScaledPosition(0.87f, btn, GameObject.Find("CameraStore"), true);
		}
	}
	
	public void ScaleButtons(GameObject[] targetObjects, GameObject targetCamera)
	{
		float aspectR = CalculateAspectRt(Screen.width, Screen.height);
		float localXScale = CalculateLocalXScale(aspectR);
		
		foreach(GameObject gobj in targetObjects)
		{
			bool toScale = true;
			
			foreach(string btnName in dontScale)
			{
				if(gobj.name.ToUpper() == btnName.ToUpper())
				{
						toScale = false;
						break;
				}	
			}
			
			if(toScale)
			{
				float z = gobj.transform.localScale.z;
				
				// The x scale is replaced outright by the aspect factor, not multiplied, and the y
				// scale is set to 0.
				gobj.transform.localScale = new Vector3(localXScale, 0, z);
			}
			
			PositionButtons(gobj);
		}
	}
	
	private float CalculateLocalXScale(float aspectR)
	{
		//4/3 ~ 1.33333333333333
		if(System.Math.Round(aspectR, 2) == System.Math.Round(FourByThreeAspect, 2))
			return 0.9f;
		
		//16/9 ~ 1.77777777777778
		if(System.Math.Round(aspectR, 2) == System.Math.Round(SixteenByNineAspect, 2))
			return 1.15f;
		
		return 1.0f;
	}
	
	private float CalculateAspectRt(float width, float height)
	{
		return width / height;
	}
	
	private void CalculateScaledPosition(float distancePercentage, GameObject btn, GameObject targetCamera, bool fromLeft)
	{
		float aspectR = (float)Screen.width / (float)Screen.height;
		// orthographicSize times aspect is half the visible width, so distancePercentage is a
		// fraction of that half-width. With size 5 on a 16:9 screen, 0.85 gives about 7.56 units
		// from the camera's x.
		float VsizeToSetTo = targetCamera.camera.orthographicSize * aspectR;
		float resetDistance = 0;
		
		//if for left then -
		if(fromLeft)
		{
			// fromLeft subtracts the distance, placing the object left of the camera's x. The
			// button's own y and z are kept.
			resetDistance = targetCamera.transform.localPosition.x - (distancePercentage * VsizeToSetTo);
		}
		else
		{
			//else for right +
			resetDistance = targetCamera.transform.localPosition.x + (distancePercentage * VsizeToSetTo);
		}
		Debug.Log("camera name:" + targetCamera.name);
		Vector3 pos = new Vector3(resetDistance, 0, 0);
		pos.y = btn.transform.localPosition.y;
		pos.z = btn.transform.localPosition.z;
		
		btn.transform.localPosition = pos;
	}
}

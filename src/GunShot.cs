/*
 * Animates the shotgun for each shot.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class GunShot : MonoBehaviour
{
	
	public GameObject ShotgunObject;
	public GameObject GunSmokeObject;
	
	// Use this for initialization
	public virtual void Start () {
		ShotgunObject = GameObject.Find("Shotgun");
		GunSmokeObject = GameObject.Find("GunSmokeParticles");
	}
	
	/// <summary>
	/// Splits the screen into integer thirds; on a 960-pixel screen a touch at x ≥ 640 turns the
	/// gun to 210°, one at x ≤ 320 to 160°, and recoil follows 0.1 s later, then a return to 180°
	/// after 0.3 s more; middle touches only recoil.
	/// </summary>
	public virtual IEnumerator DoGunShot(float touchX)
	{
		var regionWidth = Screen.width / 3;
		if (touchX >= regionWidth * 2)
		{
			TurnRight(210);
			yield return new WaitForSeconds(0.1F);
			StartCoroutine(DoRecoil());
			
			yield return new WaitForSeconds(0.3F);
			Center();
		}
		else if (touchX <= regionWidth)
		{
			TurnLeft(160);
			yield return new WaitForSeconds(0.1F);	
			StartCoroutine(DoRecoil());
			
			yield return new WaitForSeconds(0.3F);
			Center();
		}
		else {
			StartCoroutine(DoRecoil());	
		}
		
	}
	
	public virtual void PlaySound()
	{
		audio.Play();
	}
	
	/// <summary>
	/// Smoke plays for 0.05 s alongside the sound and the "ShotgunRecoil" animation.
	/// </summary>
	public virtual IEnumerator DoRecoil()
	{
		ParticleSystem smoke = (ParticleSystem) GunSmokeObject.GetComponent(typeof(ParticleSystem));
		smoke.Play();
		
		PlaySound();
		ShotgunObject.animation.Play("ShotgunRecoil");
		yield return new WaitForSeconds(0.05F);
		smoke.Stop();
	}
	
	public virtual void TurnLeft(float left)
	{
		Vector3 tmp = ShotgunObject.transform.eulerAngles;
		tmp.y = left;
		ShotgunObject.transform.eulerAngles = tmp;
	}
	
	public virtual void TurnRight(float right)
	{
		Vector3 tmp = ShotgunObject.transform.eulerAngles;
		tmp.y = right;
		ShotgunObject.transform.eulerAngles = tmp;
	}
	
	public virtual void Center()
	{
		var center = 180;
		Vector3 tmp = ShotgunObject.transform.eulerAngles;
		tmp.y = center;
		ShotgunObject.transform.eulerAngles = tmp;
	}
}

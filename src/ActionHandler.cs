/*
 * Runs one target creature's life: Start, a coroutine, reads the object's tag and then waits the
 * TargetSeeder's KeepAliveTime before destroying it. For a "BadGuy" it first loads stats from the
 * Config row for its name and spawns a floating counter named "shots_" plus that name. A bad guy
 * still alive after the wait, or an untouched "GoodGuy", costs a life. Touches (Update) and mouse
 * clicks (OnMouseDown) share one hit sequence: fire the GunShot animation, and either lower the
 * counter or, on the final hit, award lives, swap in the destination prefab and play smoke.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ActionHandler : MonoBehaviour
{
	
	/// <summary>
	/// Starts at 1, so the kill comes on the hit where tapCount equals shotsToKill; with
	/// shotsToKill 3 the first two hits take the counter 3→2→1 and the third kills.
	/// </summary>
	public int tapCount = 1;
	
	public GameObject destination;
	public GameObject source;
	public String SourceTag;
	public GameObject WolfShotsObject;
	public GameObject newObject;
	
	public string startingTexture = String.Empty;
	
	public GameObject ClonedDestination;
	
	public Texture MissTexture;
	
	/// <summary>
	/// Holds a boxed bool; the hit handlers unbox it with (bool), so it must hold a bool before any
	/// hit arrives.
	/// </summary>
	public object canKill;
	public int lifeBonus;
	public int pointBonus;
	public int shotsToKill;

	// Use this for initialization
	public virtual IEnumerator Start ()
	{
		canKill = true;
		source = this.gameObject;
		SourceTag = source.tag;
		
		// The texture name is saved so the expiry check can penalise a good guy only if its main
		// texture still has this name.
		if (SourceTag.Contains("GoodGuy"))
		{
			startingTexture = source.renderer.material.GetTexture("_MainTex").name;
		}
		
		// Order matters: SetShotCounter finds the counter by the name InstanceShotCounter gives it
		// and writes the shotsToKill that GetWolfAttributes sets.
		if (SourceTag.Contains("BadGuy"))
		{
			GetWolfAttributes(source.name);
			InstanceShotCounter();
			SetShotCounter();
		}

		float keepAliveTime = ((TargetSeeder)GameObject.Find("CameraLevel").GetComponent(typeof(TargetSeeder))).KeepAliveTime;		
		
		// If a killing hit destroys this object during the wait, Unity stops the coroutine, so a
		// shot wolf never reaches the penalty below.
		yield return new WaitForSeconds(keepAliveTime);
		
		if (SourceTag.Contains("BadGuy"))
		{
			DoTutorial(source.name);
			// Blocks further hits during the 0.4 s the miss texture shows before the object is
			// destroyed.
			canKill = false;
			GameStateSingleton.Instance.RemoveLives(1);
			source.renderer.material.mainTexture = MissTexture;
			GameObject.Destroy(newObject);
			yield return new WaitForSeconds(0.4f);
		}
		
		// Only good guys whose names contain neither "Little" nor "Black" and whose texture is
		// unchanged are penalised.
		if (SourceTag.Contains("GoodGuy") && 
			!source.name.Contains("Little") &&
			!source.name.Contains("Black") &&
			source.renderer.material.GetTexture("_MainTex").name == startingTexture)
		{
			DoTutorial(source.name);
			GameStateSingleton.Instance.RemoveLives(1);
			source.renderer.material.mainTexture = MissTexture;
			DoTutorial(source.name);
		}
		
		GameObject.Destroy(source);
	}
	
	/// <summary>
	/// Shows the tutorial only on general level 1, internal levels 1–3, Easy difficulty: sheep
	/// trigger it with 1 or 2 active sheep, wolves with at least one active wolf.
	/// </summary>
	public virtual void DoTutorial (string creatureType) {
		
		if (GameStateSingleton.Instance.currentGeneralLevel == 1 &&
			GameStateSingleton.Instance.currentInternalLevel <=3 &&
			GameStateSingleton.Instance.currentDifficultyLevel == DifficultyTypes.Difficulty.Easy)
		{
			if (creatureType.Contains("Sheep"))
			{
				if (GameStateSingleton.Instance.numActiveSheep == 1 || GameStateSingleton.Instance.numActiveSheep == 2)
					((TutorialController)GameObject.Find("TutorialPanel").GetComponent(typeof(TutorialController))).DoTutorialScreen(true);
			}
			else
			{
				if (creatureType.Contains("Wolf") && 
					GameStateSingleton.Instance.numActiveWolves >= 1)
					((TutorialController)GameObject.Find("TutorialPanel").GetComponent(typeof(TutorialController))).DoTutorialScreen(false);
			}			
		}
		
	}
	
	
	public virtual void InstanceShotCounter()
	{
		// Places the counter 3 units above the creature.
		Vector3 pos = new Vector3(source.transform.position.x, source.transform.position.y + 3, source.transform.position.z);
		Quaternion rot = new Quaternion(0,0,0,0);
		newObject = (GameObject) Instantiate(WolfShotsObject, pos, rot);
		newObject.name = "shots_" + source.name;
	}
	
	public virtual void SetShotCounter()
	{
		TextMesh shotsCount = (TextMesh) GameObject.Find("shots_" + source.name).GetComponent(typeof(TextMesh));
		shotsCount.text = shotsToKill.ToString();
	}

	/// <summary>
	/// Reads the count back from the TextMesh text and lowers it by one, never below zero.
	/// </summary>
	public virtual void RemoveShots()
	{
		TextMesh shotsCount = (TextMesh) GameObject.Find("shots_" + source.name).GetComponent(typeof(TextMesh));
		int shots = System.Int32.Parse(shotsCount.text);
		if (shots > 0) shots -=1;
		shotsCount.text = shots.ToString();
	}
	
	public virtual void Update()
	{
	  // Only touches in the Ended phase are acted on; each is raycast through every collider, and
	  // a hit counts when the collider's object has this creature's name.
	  for (int i = 0; i < Input.touchCount; i++)
	  {
	      bool canProcessTouch = true;
	      if (Input.GetTouch(i).phase.Equals(TouchPhase.Stationary))
	          canProcessTouch = false;
	
	      if (Input.GetTouch(i).phase.Equals(TouchPhase.Ended))
	      {
	          if (canProcessTouch)
	          {
	              Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
	              RaycastHit[] hits = Physics.RaycastAll(ray);
	
	              for (int j = 0; j < hits.Length; j++)
	              {
	                  RaycastHit hit = hits[j];
	
	                    if (hit.collider.gameObject.name == source.name && (bool) canKill)
	                    {
							if (source.tag.Contains("BadGuy"))
							{
								((GunShot)GameObject.Find("MouseHitCatcher").GetComponent(typeof(GunShot))).StartCoroutine(((GunShot)GameObject.Find("MouseHitCatcher").GetComponent(typeof(GunShot))).DoGunShot(Input.GetTouch(i).position.x));
							}
							
							if (source.tag.Contains("GoodGuy"))
							{
							}
							else
							{
								// Final hit: grant lifeBonus, record one shot wolf and remove the
								// counter.
								if (tapCount == shotsToKill)
								{
									GameStateSingleton.Instance.AddLives(lifeBonus);
									GameStateSingleton.Instance.ShotWolves(1);
									GameObject.Destroy(newObject);									
								}
							}
							
							if (source.tag.Contains("BadGuy"))
							{
								
								if (tapCount == shotsToKill)
								{
									// Position, rotation and local position are copied before
									// Destroy so the destination clone can take the creature's
									// place.
									Vector3 tmpPos2 = source.transform.position;
									Quaternion tmpRot = source.transform.rotation;
									Vector3 tmpLocalPos = source.transform.localPosition;
									GameObject.Destroy(source);
									ClonedDestination = (GameObject) Instantiate(destination, tmpPos2, tmpRot);
									ClonedDestination.transform.position = tmpPos2;
									ClonedDestination.transform.localPosition = tmpLocalPos;
									DoWolfSmoke();
								}
							}
							
							// Non-final hits advance tapCount and lower the counter.
							if (tapCount <= shotsToKill)
							{
								tapCount++;
								RemoveShots();
							}
							// Any destination clone made by a kill is removed half a second later.
							GameObject.Destroy(ClonedDestination, 0.5F);
		                }	               
	              }
	          }
	      }
	  }
	}	
	
	/// <summary>
	/// Mouse path mirrors the touch path, but the gun shot fires before canKill is checked.
	/// </summary>
	public virtual void OnMouseDown()
	{
		if (source.tag.Contains("BadGuy"))
		{
			((GunShot)GameObject.Find("MouseHitCatcher").GetComponent(typeof(GunShot))).StartCoroutine(((GunShot)GameObject.Find("MouseHitCatcher").GetComponent(typeof(GunShot))).DoGunShot(Input.mousePosition.x));
		}
		
		if ((bool) canKill)
		{
			if (source.tag.Contains("GoodGuy"))
			{
			}
			else
			{
				if (tapCount == shotsToKill)
				{
					GameObject.Destroy(newObject);
					GameStateSingleton.Instance.AddLives(lifeBonus);
					GameStateSingleton.Instance.ShotWolves(1);
				}
			}
			
			if (source.tag.Contains("BadGuy"))
			{
			
			if (tapCount == shotsToKill)
			{
				Vector3 tmpPos2 = source.transform.position;
				Quaternion tmpRot = source.transform.rotation;
				Vector3 tmpLocalPos = source.transform.localPosition;
				GameObject.Destroy(source);
				ClonedDestination = (GameObject) Instantiate(destination, tmpPos2, tmpRot);
				ClonedDestination.transform.position = tmpPos2;
				ClonedDestination.transform.localPosition = tmpLocalPos;
				DoWolfSmoke();
			}
			}
			
			if (tapCount <= shotsToKill)
			{
				tapCount++;
				RemoveShots();
			}
			GameObject.Destroy(ClonedDestination, 0.5F);

			 
		}
	}
	
	/// <summary>
	/// Moves the shared particle object 0.5 up and 0.25 back from wherever it is now, so repeated
	/// kills shift it further, then plays it.
	/// </summary>
	public virtual void DoWolfSmoke()
	{
		GameObject WolfShotParticles = GameObject.Find("WolfShotParticles");
		ParticleSystem WolfFire = (ParticleSystem) WolfShotParticles.GetComponent(typeof(ParticleSystem));
				
		WolfShotParticles.transform.position = new Vector3(WolfShotParticles.transform.position.x,
			 WolfShotParticles.transform.position.y + 0.5F,
			 WolfShotParticles.transform.position.z - 0.25F);
				
		WolfFire.Play();
	}
	
	/// <summary>
	/// Columns 2, 3 and 4 of the Config row give pointBonus, shotsToKill and lifeBonus; the ammo
	/// modifier is then subtracted with a floor of 1: base 3 with modifier 1 gives 2, base 2 with
	/// modifier 5 gives 1.
	/// </summary>
	public virtual void GetWolfAttributes(string wolfName)
	{
		string attributeRow = ((Config)GameObject.Find("CameraMainMenu").GetComponent(typeof(Config))).FetchAttributeRow(wolfName, false);
		string[] attributes = ((Config)GameObject.Find("CameraMainMenu").GetComponent(typeof(Config))).makeArrayFromString(attributeRow);

		pointBonus = Int32.Parse(attributes[2]);
		lifeBonus = Int32.Parse(attributes[4]);
		shotsToKill = Int32.Parse(attributes[3]);
		
		if (shotsToKill - GameStateSingleton.Instance.unlockableItems.ammoProperties.ModifierValue >= 1)
		{
			shotsToKill -= GameStateSingleton.Instance.unlockableItems.ammoProperties.ModifierValue;
		} else if (shotsToKill - GameStateSingleton.Instance.unlockableItems.ammoProperties.ModifierValue <= 0)
		{
			shotsToKill = 1;
		}
	}
}

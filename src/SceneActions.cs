using UnityEngine;

/// <summary>
/// Scene-wide actions shared by the menus, the pause screen and the tutorial: the settings check
/// box, the level camera, the creatures on screen and the colours of the active upgrades.
/// </summary>
public class SceneActions : MonoBehaviour {
	public Texture check;
	public Texture uncheck;
	public GameObject levelCamPrefab;
	
	public void SetCheckBoxSettingsTexture(bool isChecked){
		GameObject.Find("btnCheck").renderer.material.mainTexture = isChecked ? check : uncheck;
	}
	
	/// <summary>
	/// The copy is named "CameraLevel", the name every script looks it up by.
	/// </summary>
	public void DoLevelCam(){
		GameObject levelCam = (GameObject)Instantiate(levelCamPrefab);
		levelCam.name = "CameraLevel";
	}
	
	public void DestroyLevelCam(){
		Destroy(GameObject.Find("CameraLevel"));
	}
	
	/// <summary>
	/// Every live creature carries an ActionHandler; a wolf's shots counter goes with it.
	/// </summary>
	public void DestroyAllCharacters(){
		foreach(ActionHandler creature in FindObjectsOfType(typeof(ActionHandler))){
			Destroy(creature.newObject);
			Destroy(creature.gameObject);
		}
	}
	
	public void ResetLevel(){
		GameStateSingleton.Instance.isPaused = false;
		GameStateSingleton.Instance.canStartLevel = false;
	}
	
	public void UpdateStoreInfo(){
		GameObject.Find("CameraStore").GetComponent<StoreGestureHandler>().LoadStore();
	}
	
	public void ApplyModifierColors(){
		UnlockableItems items = GameStateSingleton.Instance.unlockableItems;
		GameObject.Find("GestureTrail").renderer.material.color = items.shaverProperties.ColorModifier;
		GameObject.Find("GunSmokeParticles").GetComponent<ParticleSystem>().startColor = items.ammoProperties.ColorModifier;
	}
	
	public void ResetUIDamage(){
		GameObject.Find("screenDamage").renderer.enabled = false;
	}
}

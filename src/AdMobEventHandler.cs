using UnityEngine;

/// <summary>
/// Listens to the ad service. An interstitial that arrives while the player is off the level is
/// handed to AdMobAdLauncher, which shows it only while the main menu is in view.
/// </summary>
public class AdMobEventHandler : MonoBehaviour {
	public bool isLevelScreen;
	
	void OnEnable(){
		AdMobAndroid.interstitialReceivedEvent += OnInterstitialReceived;
	}
	
	void OnDisable(){
		AdMobAndroid.interstitialReceivedEvent -= OnInterstitialReceived;
	}
	
	private void OnInterstitialReceived(){
		if(!isLevelScreen){
			GetComponent<AdMobAdLauncher>().DoIntersticial();
		}
	}
}

/*
 * Shows ads through the AdMobAndroid plugin only when Config says the game is not the full version
 * and the connection check passes. Start caches the Config found on CameraMainMenu and initializes
 * the plugin, and each request or banner method repeats the same check before calling it.
 */
using UnityEngine;

// It is used to fire the different types of ads
public class AdMobAdLauncher : MonoBehaviour {
	
	private Config configs;
	private ConnectivityCheck checkInternetConnection;
	private NaturalOrientation androidOrientation;
	
	void Start()
	{
		checkInternetConnection = new ConnectivityCheck();
		// Start must run before the request and banner methods, because they read configs. If
		// CameraMainMenu is missing or has no Config, this line throws.
		configs = GameObject.Find("CameraMainMenu").GetComponent<Config>();
		androidOrientation = new NaturalOrientation();
		if(!configs.isFullVersion && isConnected())
		{
			AdMobAndroid.setTestDevices(new string[] {"TEST_DEVICE_ID_1", "TEST_DEVICE_ID_2", "TEST_DEVICE_ID_3"});
			AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
		}
	}

	public bool isConnected()
	{
		return checkInternetConnection.CheckConnection();
	}

	public void DestroyBanner()
	{
		AdMobAndroid.destroyBanner();
	}

	public void RequestIntersticial()
	{
		if(!configs.isFullVersion && isConnected())
		{
			AdMobAndroid.requestInterstital("YOUR_INTERSTITIAL_AD_UNIT_ID");
		}
	}

	public void DoSmartLandscapeBanner()
	{
		if(!configs.isFullVersion && isConnected())
		{
			AdMobAndroid.createBanner("YOUR_SMART_BANNER_AD_UNIT_ID", AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
		}

	}
	
	public void DoBigBottomBanner()
	{
		if(!configs.isFullVersion && isConnected())
		{
			// Phones get a 320x50 banner and tablets a 300x250 one, both at the bottom right. Any
			// other device type gets no banner.
			NaturalOrientation.deviceType dType = androidOrientation.GetDeviceDefaultOrientation();

			if(dType == NaturalOrientation.deviceType.PHONE)
				AdMobAndroid.createBanner("YOUR_PHONE_BANNER_AD_UNIT_ID", AdMobAndroidAd.phone320x50, AdMobAdPlacement.BottomRight);
			else if(dType == NaturalOrientation.deviceType.TABLET)
				AdMobAndroid.createBanner("YOUR_TABLET_BANNER_AD_UNIT_ID", AdMobAndroidAd.tablet300x250, AdMobAdPlacement.BottomRight);
		}
	}
	
	public void DoIntersticial()
	{
		// The interstitial is shown only while the main-menu camera is enabled. This method has no
		// full-version or connection check of its own.
		if(GameObject.Find("CameraMainMenu").GetComponent<Camera>().enabled == true)
		{
			AdMobAndroid.displayInterstital();
		}
	}
}

// Stand-in for the AdMob plug-in for Android (the ad service is not rebuilt): it keeps what the
// service would show, prints a line for each call, and tells subscribers at once when a requested
// interstitial has arrived.
using System;
using UnityEngine;

public static class AdMobAndroid
{
	public static event Action interstitialReceivedEvent;

	public static bool initialised;
	public static AdMobAndroidAd bannerSize;
	public static AdMobAdPlacement bannerPlacement;
	public static bool bannerShown;
	public static bool interstitialLoaded;
	public static int interstitialsShown;

	public static void setTestDevices(string[] devices)
	{
		Debug.Log("AdMob: test devices " + string.Join(", ", devices));
	}

	public static void init(string publisher)
	{
		initialised = true;
		Debug.Log("AdMob: init " + publisher);
	}

	public static void createBanner(string unitId, AdMobAndroidAd size, AdMobAdPlacement placement)
	{
		bannerSize = size;
		bannerPlacement = placement;
		bannerShown = true;
		Debug.Log("AdMob: banner " + unitId + " " + size + " at " + placement);
	}

	public static void destroyBanner()
	{
		bannerShown = false;
		Debug.Log("AdMob: banner removed");
	}

	public static void requestInterstital(string unitId)
	{
		interstitialLoaded = true;
		Debug.Log("AdMob: interstitial requested " + unitId);
		if (interstitialReceivedEvent != null) interstitialReceivedEvent();
	}

	public static void displayInterstital()
	{
		if (!interstitialLoaded) { Debug.Log("AdMob: no interstitial loaded"); return; }
		interstitialLoaded = false;
		interstitialsShown++;
		Debug.Log("AdMob: interstitial shown");
	}
}

using UnityEngine;

/// <summary>
/// Sits in the menu with the ad state: bAdVisible tells whether the banner is shown.
/// </summary>
public class AdmobPluginScript : MonoBehaviour {

	public static bool bAdVisible = false;

	void Start () {
		// The menu shows an interstitial at start, so the first one is requested at launch.
		if (!AdMobAndroid.isInterstitalReady())
		{
			AdMobAndroid.requestInterstital(GlobalScript.sAdmobAndroidInterstitialID);
		}
	}
}

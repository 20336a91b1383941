// A stand-in for the AdMob plugin, not the plugin: no ad is fetched or drawn. It prints what it is
// asked to do, and a requested interstitial is ready at once until it is displayed.
using System;

public static class AdMobAndroid {

	private static bool bInterstitialReady = false;

	public static void hideBanner (bool shouldHide) {
		Console.WriteLine(shouldHide ? "ad banner hidden" : "ad banner shown");
	}

	public static void requestInterstital (string adUnitId) {
		Console.WriteLine("ad interstitial requested");
		bInterstitialReady = true;
	}

	public static bool isInterstitalReady () {
		return bInterstitialReady;
	}

	public static void displayInterstital () {
		Console.WriteLine("ad interstitial displayed");
		bInterstitialReady = false;
	}
}

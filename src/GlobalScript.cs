using UnityEngine;

/// <summary>
/// Holds the static flags that the scripts share. It sits in the game scene, so each round opens
/// with its flags cleared and the saved best score read back.
/// </summary>
public class GlobalScript : MonoBehaviour {

	public static bool bGameStarted = false;
	public static bool bGameOver = false;
	public static bool bGamePaused = false;
	public static bool bShowTable = false;
	public static bool bGameExit = false;
	public static bool bAdMobInterstitialAtStart = false;

	public static int iHighScore = 0;
	public static int iAdMobInterstitialCounter = 0;
	// An interstitial can show on every third crash.
	public static int iAdMobInterstitialModulus = 3;

	// A placeholder, not a real ad unit.
	public static string sAdmobAndroidInterstitialID = "ca-app-pub-0000000000000000/0000000000";

	void Awake () {
		// Static flags survive LoadLevel, so they are cleared when the game scene opens.
		bGameStarted = false;
		bGameOver = false;
		bGamePaused = false;
		bShowTable = false;

		iHighScore = PlayerPrefs.GetInt("iHighScore");
	}
}

/*
 * Runs the start scene. It bobs the player object in place, shows the banner, and turns the static
 * flags set by the play, more and exit buttons into a scene load, a store search or a quit. After
 * 3 seconds in the scene it shows one interstitial, once per run. GlobalScript.bGameExit stops all
 * button and back-key handling once a quit has been requested.
 */
using UnityEngine;

public class PlayerControlStart : MonoBehaviour {

	private Animator anim;
		
	private float xPos;
	private float yPos;
	/// <summary>
	/// Current bob offsets, which move by xPM and yPM each frame and reverse once they pass ±0.35
	/// and ±0.25. Because the check comes after the step, an offset can overshoot by up to one 0.1
	/// step.
	/// </summary>
	private float xP = -0.35f;
	private float yP = -0.25f;
	private float xPM = 0.1f;
	private float yPM = 0.1f;
	private GameObject isLoadingButton;
	private GameObject isButtonPlay;
	private GameObject isButtonMore;
	private GameObject isButtonExit;
	private int startTime;
	
	void Awake () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Kept in whole seconds, so the interstitial check below compares truncated times.
		startTime = (int)Time.time;
	}

	void Start () {
		anim = GetComponent<Animator>();
		anim.speed = 1.6f;

		xPos = transform.position.x;
		yPos = transform.position.y;

		isLoadingButton = GameObject.Find("sLoadingButton");
		isLoadingButton.gameObject.renderer.enabled = false;

		isButtonPlay = GameObject.Find("sButtonPlay");
		isButtonMore = GameObject.Find("sButtonMore");
		isButtonExit = GameObject.Find("sButtonExit");

		if (Application.platform == RuntimePlatform.Android)
		{
			AdMobAndroid.hideBanner(false);
			AdmobPluginScript.bAdVisible = true;
		}
	}
	
	void Update () {

		// The bob moves once per rendered frame, so its speed depends on frame rate.
		xP += xPM;
		if (xP > 0.35f || xP < -0.35f)
		{ 
			xPM *= -1f; 	
		}

		yP += yPM;
		if (yP > 0.25f || yP < -0.25f)
		{ 
			yPM *= -1f; 	
		}

		transform.position = new Vector3 (xPos + xP, yPos + yP, transform.position.z);
		transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

		if (GlobalScript.bGameExit)
		{
			return;
		}

		// Each flag is cleared here as it is consumed, because the button scripts only ever set
		// it.
		if (sButtonPlay.bOnMouseDown)
		{
			sButtonPlay.bOnMouseDown = false;
			isButtonPlay.renderer.enabled = false;
			isButtonMore.renderer.enabled = false;
			isButtonExit.renderer.enabled = false;

			isLoadingButton.gameObject.renderer.enabled = true;
			Application.LoadLevel(1);
		}
		if (sButtonMore.bOnMouseDown)
		{
			sButtonMore.bOnMouseDown = false;
			Application.OpenURL("market://search?q=pub:Sample Publisher");
		}
		
		if (sButtonExit.bOnMouseDown)
		{
			sButtonExit.bOnMouseDown = false;
			GlobalScript.bGameExit = true;
			Application.Quit();
		}

		// Admob interstitial at start
		if (!GlobalScript.bAdMobInterstitialAtStart && AdMobAndroid.isInterstitalReady() && ((int)Time.time - startTime > 3))
		{
			AdMobAndroid.displayInterstital();
			GlobalScript.bAdMobInterstitialAtStart = true;
		}
	}

	void OnGUI()
	{
		if (GlobalScript.bGameExit)
		{
			return;
		}

		if ((Application.platform == RuntimePlatform.Android) && Input.GetKey(KeyCode.Escape)) 
		{
			GlobalScript.bGameExit = true;
			Application.Quit();
		}
	}	
}

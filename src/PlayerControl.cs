/*
 * Drives the player object and the round's flow through the shared flags in GlobalScript. A first
 * tap starts the round, taps on the pause texture pause and resume it, and a collision with a
 * "Respawn"-tagged collider ends it. Update reads input and shows the UI, while FixedUpdate moves
 * and tilts the body from the flags Update sets. After a game over, FixedUpdate drops the player
 * to y = -8 and then sets bShowTable. Update waits for that flag before showing the medal table
 * and the back and play buttons.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
	
	public float jumpForce = 400f;
	public AudioClip audioFlap;
	public AudioClip audioCollision;
	public GameObject CollisonEffect;

	private bool jump = false; 
	private Animator anim;
	/// <summary>
	/// Position the body is held at while waiting or paused, and the fall start after game over;
	/// the pause tap and the collision overwrite it with the current position.
	/// </summary>
	private float xPos;
	private float yPos;
	/// <summary>
	/// Tilt in degrees, set to 30 on each flap and lowered by 3 per physics step otherwise.
	/// </summary>
	private float zRot = 0f;

	private ParticleSystem explosionFX;

	private GameObject isTaptoStart;
	private GameObject isGetReady; 
	private GameObject isGameOver;

	private Score score;

	private GameObject iMedalTable;
	private GameObject iBronzeMedal;
	private GameObject iSilverMedal;
	private GameObject iGoldMedal;
	private GameObject iPlatinaMedal;
	private GameObject iScore;
	private GameObject iScoreShadow;
	private GameObject iScoreBest;
	private GameObject iScoreBestShadow;
	private GameObject iButtonPause;
	private GameObject isButtonBack;
	private GameObject isButtonPlay;

	/// <summary>
	/// Fall step after game over, raised by 0.01 before each use, so the first steps drop 0.11,
	/// then 0.12, then 0.13.
	/// </summary>
	private float yForce = 0.1f;
		
	void Start () {
		anim = GetComponent<Animator>();
		anim.speed = 1.6f;

		xPos = transform.position.x;
		yPos = transform.position.y;
		
		// Each Find expects a scene object with exactly this name, and each setting below gives
		// the waiting state: tap and get-ready prompts shown, everything else hidden.
		isTaptoStart = GameObject.Find("sTaptoStart");
		isTaptoStart.gameObject.renderer.enabled = true;

		isGetReady = GameObject.Find("sGetReady");
		isGetReady.gameObject.renderer.enabled = true;

		isGameOver = GameObject.Find("sGameOver");
		isGameOver.gameObject.renderer.enabled = false;

		iMedalTable = GameObject.Find("xMedalTable");
		iMedalTable.guiTexture.enabled = false;
		iBronzeMedal = GameObject.Find("xBronzeMedal");
		iBronzeMedal.guiTexture.enabled = false;
		iSilverMedal = GameObject.Find("xSilverMedal");
		iSilverMedal.guiTexture.enabled = false;
		iGoldMedal = GameObject.Find("xGoldMedal");
		iGoldMedal.guiTexture.enabled = false;
		iPlatinaMedal = GameObject.Find("xPlatinaMedal");
		iPlatinaMedal.guiTexture.enabled = false;

		score = GameObject.Find("Score Text").GetComponent<Score>();
		iScore = GameObject.Find("xScore");
		iScore.guiText.enabled = false;
		iScoreShadow = GameObject.Find("xScoreShadow");
		iScoreShadow.guiText.enabled = false;
		iScoreBest = GameObject.Find("xScoreBest");
		iScoreBest.guiText.enabled = false;
		iScoreBestShadow = GameObject.Find("xScoreBestShadow");
		iScoreBestShadow.guiText.enabled = false;

		iButtonPause = GameObject.Find("xButtonPause");
		iButtonPause.guiTexture.enabled = false;

		isButtonBack = GameObject.Find("sButtonBack");
		isButtonBack.renderer.enabled = false;
		// Turning off the colliders as well keeps the back and play buttons from receiving
		// OnMouseDown until the medal table enables them.
		isButtonBack.collider2D.enabled = false;

		isButtonPlay = GameObject.Find("sButtonPlay");
		isButtonPlay.renderer.enabled = false;
		isButtonPlay.collider2D.enabled = false;
		
		explosionFX = GameObject.Find("explosionParticle").GetComponent<ParticleSystem>();

		// Show Admob Banner
		if (!AdmobPluginScript.bAdVisible && Application.platform == RuntimePlatform.Android)
		{
			AdMobAndroid.hideBanner(false);
			AdmobPluginScript.bAdVisible = true;
		}
	}
	
	void Update () {

		if (GlobalScript.bGameStarted && !GlobalScript.bGameOver)
		{
			if (Input.GetMouseButtonDown(0))
			{
				// A tap on the pause texture records the current position so FixedUpdate can
				// freeze the body there. Any tap while paused resumes play.
				if (iButtonPause.guiTexture.HitTest(Input.mousePosition) && !GlobalScript.bGamePaused) 
				{
					xPos = transform.position.x;
					yPos = transform.position.y;

					GlobalScript.bGamePaused = true;
					iButtonPause.guiTexture.enabled = false;
					isTaptoStart.gameObject.renderer.enabled = true;
				}
				else if (GlobalScript.bGamePaused)
				{
					GlobalScript.bGamePaused = false;
					iButtonPause.guiTexture.enabled = true;
					isTaptoStart.gameObject.renderer.enabled = false;
					return;
				}
			}

			// Return here so the tap that paused is not also taken as a flap below.
			if (GlobalScript.bGamePaused)
			{
				return;
			}
		}

		if (GlobalScript.bGameOver)
		{
			// The banner is shown again on each game-over frame until bAdVisible records it as
			// visible, so the call is made once per round.
			if (!AdmobPluginScript.bAdVisible && Application.platform == RuntimePlatform.Android)
			{
				AdMobAndroid.hideBanner(false);
				AdmobPluginScript.bAdVisible = true;
			}
		}

		if (GlobalScript.bGameOver && GlobalScript.bShowTable)
		{
			iMedalTable.guiTexture.enabled = true;

			// Medals are chosen by strict thresholds: 0 gives none, 1–25 bronze, 26–50 silver,
			// 51–100 gold and above 100 platinum. For example, a score of 50 fails "> 50" and
			// passes "> 25", so it gets silver.
			if (score.score > 100) 
			{
				iPlatinaMedal.guiTexture.enabled = true;
			}
			else if (score.score > 50)
			{
				iGoldMedal.guiTexture.enabled = true;
			}
			else if (score.score > 25)
			{
				iSilverMedal.guiTexture.enabled = true;
			}
			else if (score.score > 0) 
			{
				iBronzeMedal.guiTexture.enabled = true;
			}

			iScore.guiText.enabled = true;
			iScore.guiText.text = score.score.ToString();
			
			iScoreShadow.guiText.enabled = true;
			iScoreShadow.guiText.text = score.score.ToString();

			iScoreBest.guiText.enabled = true;
			iScoreBest.guiText.text = GlobalScript.iHighScore.ToString();
			
			iScoreBestShadow.guiText.enabled = true;
			iScoreBestShadow.guiText.text = GlobalScript.iHighScore.ToString();

			iButtonPause.guiTexture.enabled = false;

			isButtonBack.renderer.enabled = true; 
			isButtonBack.collider2D.enabled = true;

			isButtonPlay.renderer.enabled = true; 
			isButtonPlay.collider2D.enabled = true;

			if (sButtonBack.bOnMouseDown)
			{
				print(GlobalScript.iAdMobInterstitialCounter % GlobalScript.iAdMobInterstitialModulus);
				// iAdMobInterstitialCounter is raised once per game over. If the modulus were 3,
				// the interstitial would show only after the 3rd, 6th, … round, and only when one
				// is already loaded.
				if ((GlobalScript.iAdMobInterstitialCounter % GlobalScript.iAdMobInterstitialModulus == 0) && AdMobAndroid.isInterstitalReady())
				{
					AdMobAndroid.displayInterstital();
			    }
				if (!AdMobAndroid.isInterstitalReady())
				{
					AdMobAndroid.requestInterstital(GlobalScript.sAdmobAndroidInterstitialID);
				}

				sButtonBack.bOnMouseDown = false;
				// The flag is cleared before the scene loads because GlobalScript's static state
				// outlives the load.
				GlobalScript.bGameOver = false;

				Application.LoadLevel (0);
			}

			if (sButtonPlay.bOnMouseDown) 
			{
			    if ((GlobalScript.iAdMobInterstitialCounter % GlobalScript.iAdMobInterstitialModulus == 0) && AdMobAndroid.isInterstitalReady())
			    {
					AdMobAndroid.displayInterstital();
			    }
			    if (!AdMobAndroid.isInterstitalReady()) 
			    {
					AdMobAndroid.requestInterstital(GlobalScript.sAdmobAndroidInterstitialID);
			    }

			    sButtonPlay.bOnMouseDown = false;

			    Application.LoadLevel (Application.loadedLevel);
			}
		}
		else
		{
			if (!GlobalScript.bGameOver && !GlobalScript.bGamePaused)
			{
				// The first tap both starts the round and queues the first flap. Later taps only
				// queue flaps that FixedUpdate consumes.
				if ((Input.GetMouseButtonDown (0)))
				{
					jump = true;
					GlobalScript.bGameStarted = true;
					iButtonPause.guiTexture.enabled = true;
					isTaptoStart.gameObject.renderer.enabled = false;
					isGetReady.gameObject.renderer.enabled = false;
					   
					if (Application.platform == RuntimePlatform.Android && AdmobPluginScript.bAdVisible)
					{
						AdMobAndroid.hideBanner(true);
						AdmobPluginScript.bAdVisible = false;
					}
				}
			}
			// Only the y coordinate comes from physics, so the player never drifts horizontally.
			transform.position = new Vector3 (xPos, transform.position.y, transform.position.z);
		}
	}
	
	void FixedUpdate () {	
		
		if (GlobalScript.bGameOver)
		{
			// The exact comparison works because the clamp below sets yPos to exactly -8. The next
			// physics step after the clamp then raises bShowTable.
			if (yPos == -8)
			{
				GlobalScript.bShowTable = true;
				return;
			} 
			else
			{
				if (yPos > -8)
				{
					yForce += 0.01f;
					yPos -= yForce;
				} 
				if (yPos < -8)
				{
					yPos = -8;
				}
					
				transform.position = new Vector3 (xPos, yPos, transform.position.z);	
				transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, zRot));
			}
		}
		else
		{
			// While not in game over the tilt is first reset, then one of the branches below sets
			// it.
			transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

			if (GlobalScript.bGamePaused)
			{
				rigidbody2D.velocity = new Vector2(0f, 0f);
				transform.position = new Vector3 (xPos, yPos, transform.position.z);
			}
			else if (!GlobalScript.bGameStarted)
			{
				// Before the first tap, velocity is zeroed every step so gravity cannot pull the
				// player from its start position.
				rigidbody2D.velocity = new Vector2(0, 0); 
				transform.position = new Vector3 (xPos, yPos, transform.position.z);
			}
			else if (jump && !GlobalScript.bGameOver) 
			{
				rigidbody2D.AddForce(new Vector2(0f, jumpForce));   
				AudioSource.PlayClipAtPoint (audioFlap, transform.position);

				jump = false;
				
				zRot = 30f;
				transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, zRot));
			}
			else
			{
				// Starting from a flap at 30, the tilt goes down by 3 per step until it passes
				// -50, and it stops at -51.
				if (zRot > -50f)
					zRot -= 3f; 
				transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, zRot));
			}
		}
	}
	
	void OnGUI()
	{
		if (!GlobalScript.bGameStarted || GlobalScript.bGameOver) 
		{
			// Escape on Android goes back to scene 0, but only before the round starts or after it
			// ends, not mid-flight.
			if ((Application.platform == RuntimePlatform.Android) && Input.GetKey(KeyCode.Escape)) 
			{
				GlobalScript.bGameOver = false;
				Application.LoadLevel(0);
			}
		}
	}
	
	void OnCollisionEnter2D(Collision2D other)
	{	
		if (other.collider.tag == "Respawn")
		{
			// The sound and effects play on every such contact, including bounces after game over.
			// The guard below makes the bookkeeping happen once.
			AudioSource.PlayClipAtPoint (audioCollision, transform.position);
			var rot = Quaternion.Euler (0, 0, Random.Range (0f, 360f));
			Instantiate(CollisonEffect, transform.position, rot);
			explosionFX.transform.position = transform.position;
			explosionFX.Play ();

			if (!GlobalScript.bGameOver)
			{
				GlobalScript.bGameOver = true;
				GlobalScript.iAdMobInterstitialCounter++;
				
				if (!AdMobAndroid.isInterstitalReady())
				{
					AdMobAndroid.requestInterstital(GlobalScript.sAdmobAndroidInterstitialID);
				}
				
				// The fall in FixedUpdate starts from where the collision happened.
				yPos = transform.position.y; 
				if (GlobalScript.iHighScore < score.score)
				{
					GlobalScript.iHighScore = score.score;
					// A new best is saved to PlayerPrefs along with values derived from it through
					// Score.iData100 and ScoreShadow.iData200.
					PlayerPrefs.SetInt("iHighScore", GlobalScript.iHighScore);
					PlayerPrefs.SetInt("iHSData100", Score.iData100(GlobalScript.iHighScore));
					PlayerPrefs.SetInt("iHSData200", ScoreShadow.iData200(GlobalScript.iHighScore));
					PlayerPrefs.SetInt("iHSData300", Score.iData100(GlobalScript.iHighScore) + ScoreShadow.iData200(GlobalScript.iHighScore) + 14);
				}	
		
				isGameOver.gameObject.renderer.enabled = true;
				anim.speed = 0;
			}
		}
	}
}

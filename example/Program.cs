// The example: it does the Unity player's part for the game's scripts. It builds the menu (level 0)
// and the game (level 1), runs frames of the engine stand-in and turns typed commands into input.
using System;
using System.Linq;
using UnityEngine;

public static class Program {

	const string sCommands = "commands: tap | click NAME | back | hit NAME | pass NAME | wait N";

	/// <summary>
	/// Reads commands until Application.Quit sets Engine.bQuit or input ends; ReadLine gives null
	/// at the end of input, which stops the loop.
	/// </summary>
	public static void Main (string[] args) {
		// Passing --android anywhere among the arguments makes Application.platform Android;
		// otherwise the scripts see a Linux player.
		Start(args.Contains("--android"));
		string sLine;
		while (!Engine.bQuit && (sLine = Console.ReadLine()) != null)
			Run(sLine);
	}

	public static void Start (bool bAndroid) {
		Application.platform = bAndroid ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		// Launch builds level 0 through Build and runs its first frame, so Print already shows the
		// menu as it stands after that frame.
		Engine.Launch(Build);
		Print();
	}

	// Runs one command: its input, its frames, then what the scene shows.
	public static void Run (string sLine) {
		// Splits on the first space only, so "click Score Text" gives the command "click" and the
		// name "Score Text"; a line without a space has no name.
		string[] s = sLine.Trim().Split(new[] { ' ' }, 2);
		string sName = s.Length > 1 ? s[1] : null;
		// Find matches only active objects, and a null name matches none of the objects built
		// here, so o is null for a missing or inactive target.
		GameObject o = GameObject.Find(sName), bird = GameObject.Find("Bird");
		int iFrames = 1;
		// Each command starts with the pointer at (-1, -1), outside every pixel inset built here,
		// so only a click on a GUITexture puts it on one.
		Input.mousePosition = new Vector3(-1, -1, 0);
		if (s[0] == "tap" && sName == null)
			Input.bMouseDown = true;
		else if (s[0] == "click" && o != null)
		{
			// The pointer goes to the inset's lower-left corner, which Rect.Contains counts as
			// inside, so the texture's HitTest succeeds in the coming frame.
			if (o.guiTexture != null)
				Input.mousePosition = new Vector3(o.guiTexture.pixelInset.x, o.guiTexture.pixelInset.y, 0);
			Input.bMouseDown = true;
			// Nothing detects clicks on colliders, so OnMouseDown is sent here, at once and before
			// the frame runs; a disabled collider gets none.
			if (o.collider2D != null && o.collider2D.enabled)
				o.SendMessage("OnMouseDown");
		}
		else if (s[0] == "back" && sName == null)
			Input.bEscape = true;
		else if (s[0] == "hit" && o != null && o.collider2D != null && bird.collider2D != null)
		{
			// Both sides of a contact get OnCollisionEnter2D, each carrying the other's collider,
			// the Bird first.
			bird.SendMessage("OnCollisionEnter2D", new Collision2D { collider = o.collider2D });
			o.SendMessage("OnCollisionEnter2D", new Collision2D { collider = bird.collider2D });
		}
		else if (s[0] == "pass" && o != null && o.collider2D != null && bird.collider2D != null)
		{
			// A trigger passes the other collider itself, not a Collision2D.
			bird.SendMessage("OnTriggerEnter2D", o.collider2D);
			o.SendMessage("OnTriggerEnter2D", bird.collider2D);
		}
		else if (s[0] != "wait" || !int.TryParse(sName, out iFrames) || iFrames < 1)
		{
			Console.WriteLine(sCommands);
			return;
		}
		// Input set above lasts one frame only, since Engine.Frame clears it at its end; "wait 5"
		// runs five frames with no input.
		for (int i = 0; i < iFrames; i++)
			Engine.Frame();
		Print();
	}

	static void Print () {
		Console.WriteLine("level " + Application.loadedLevel + " time " + Time.time.ToString("0.00"));
		string sShown = "shown:";
		foreach (GameObject o in Engine.objects.Where(o => o.activeSelf))
		{
			Vector3 p = o.transform.position;
			Animator anim = o.GetComponent<Animator>();
			if (anim != null || o.GetComponent<Rigidbody2D>() != null)
				Console.WriteLine(o.name + " " + p.x.ToString("0.00") + " " + p.y.ToString("0.00") + " " + o.transform.rotation.eulerAngles.z + (anim != null ? " anim " + anim.speed : ""));
			// A visible GUIText is listed with its text, as "[Score Text 2]"; otherwise a visible
			// renderer or GUITexture is listed by name, with its sorting layer when that is not
			// Default.
			if (o.guiText != null && o.guiText.enabled)
				sShown += " [" + o.name + " " + o.guiText.text + "]";
			else if ((o.renderer != null && o.renderer.enabled) || (o.guiTexture != null && o.guiTexture.enabled))
				sShown += " [" + o.name + (o.renderer != null && o.renderer.sortingLayerName != "Default" ? " on " + o.renderer.sortingLayerName : "") + "]";
		}
		Console.WriteLine(sShown);
	}

	static GameObject Make (string sName, params Type[] types) {
		// The new object is active, so AddComponent runs each script's Awake at once, in the order
		// given; a script listed after Renderer or Collider2D finds them already attached.
		GameObject o = new GameObject(sName);
		foreach (Type t in types)
			o.AddComponent(t);
		return o;
	}

	static AudioClip Clip (string sName) {
		return new AudioClip { name = sName };
	}

	// The scenes: the objects that the scripts look up, with their components.
	static void Build (int iLevel) {
		// Buttons get a Renderer so they can be shown and a Collider2D so the click command sends
		// them OnMouseDown.
		Type[] button = { typeof(Renderer), typeof(Collider2D) };
		if (iLevel == 0)
		{
			Make("AdmobPluginScript", typeof(AdmobPluginScript));
			Make("Bird", typeof(Renderer), typeof(Animator), typeof(PlayerControlStart));
			Make("sLoadingButton", typeof(Renderer));
			Make("sButtonPlay", button.Append(typeof(sButtonPlay)).ToArray());
			Make("sButtonMore", button.Append(typeof(sButtonMore)).ToArray());
			Make("sButtonExit", button.Append(typeof(sButtonExit)).ToArray());
			return;
		}
		Make("GlobalScript", typeof(GlobalScript));
		foreach (string s in new[] { "sTaptoStart", "sGetReady", "sGameOver" })
			Make(s, typeof(Renderer));
		foreach (string s in new[] { "xMedalTable", "xBronzeMedal", "xSilverMedal", "xGoldMedal", "xPlatinaMedal" })
			Make(s, typeof(GUITexture));
		foreach (string s in new[] { "xScore", "xScoreShadow", "xScoreBest", "xScoreBestShadow" })
			Make(s, typeof(GUIText));
		// The click command moves the pointer to this inset's corner (10, 10).
		Make("xButtonPause", typeof(GUITexture)).guiTexture.pixelInset = new Rect(10, 10, 64, 64);
		Make("sButtonBack", button.Append(typeof(sButtonBack)).ToArray());
		Make("sButtonPlay", button.Append(typeof(sButtonPlay)).ToArray());
		Make("Score Text", typeof(GUIText), typeof(Score));
		Make("Score Text Shadow", typeof(GUIText), typeof(ScoreShadow));
		// The sorting layer is set after Awake has run but before Start, which the next frame
		// calls.
		Make("explosionParticle", typeof(Renderer), typeof(ParticleSystem), typeof(SetParticleSortingLayer)).GetComponent<SetParticleSortingLayer>().sortingLayerName = "Foreground";

		GameObject pipe = Make("Pipe", typeof(Renderer), typeof(Collider2D), typeof(Rigidbody2D), typeof(ScoreHit));
		pipe.tag = "Respawn";
		// With no gravity the obstacle moves only by its velocity.
		pipe.GetComponent<Rigidbody2D>().gravityScale = 0;
		pipe.GetComponent<ScoreHit>().audioScore = Clip("score");
		GameObject explosion = Make("Explosion", typeof(Renderer));
		GameObject effect = Make("CollisionEffect", typeof(Renderer), typeof(Collider2D), typeof(Rocket));
		effect.GetComponent<Rocket>().explosion = explosion;
		// Prefabs are made inactive, so Find, Print and the frame loop skip them, while the clones
		// that Instantiate makes start active.
		foreach (GameObject prefab in new[] { pipe, explosion, effect })
			prefab.SetActive(false);

		GameObject spawner = Make("Spawner", typeof(Spawn));
		spawner.transform.position = new Vector3(10, 0, 0);
		spawner.GetComponent<Spawn>().spawnobject = pipe;
		Make("Ground", typeof(Collider2D)).tag = "Respawn";

		GameObject bird = Make("Bird", typeof(Renderer), typeof(Animator), typeof(Rigidbody2D), typeof(Collider2D), typeof(PlayerControl));
		bird.tag = "Player";
		bird.transform.position = new Vector3(-2, 0, 0);
		PlayerControl control = bird.GetComponent<PlayerControl>();
		control.audioFlap = Clip("flap");
		control.audioCollision = Clip("collision");
		control.CollisonEffect = effect;
	}
}

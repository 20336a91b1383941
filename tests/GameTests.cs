/*
 * Drives the game with the same text commands as the example, then checks what the Console printed
 * and what Engine.objects holds. Launch resets the statics that a scene load leaves alone and
 * restarts at the menu. Game adds the click on Play and the frame that opens level 1, so each test
 * begins from a known state whatever ran before. Timings are counted in frames of 0.02 s: each
 * accepted command runs at least one frame, and "wait N" runs N frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// What the game does, through the example's scenes and commands. The scripts keep static state, so
// the tests of this one class run one at a time.
public class GameTests {

	// Runs the commands and returns what they printed.
	static string Run (params string[] commands) {
		// Console.SetOut replaces the writer for the whole process, so output from earlier calls
		// is not mixed in.
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		foreach (string s in commands)
			Program.Run(s);
		return output.ToString();
	}

	// A new launch: the flags that a launch starts with, no interstitial ready, the menu open.
	static string Launch (bool bAndroid = false) {
		// GlobalScript.Awake clears only the round flags and the best score, so these launch-wide
		// statics are reset here by hand.
		GlobalScript.bGameExit = GlobalScript.bAdMobInterstitialAtStart = AdmobPluginScript.bAdVisible = false;
		GlobalScript.iAdMobInterstitialCounter = 0;
		// Displaying is how the stub clears its ready flag, and its line goes to the previous
		// writer, so the launch's own request shows in the output.
		if (AdMobAndroid.isInterstitalReady())
			AdMobAndroid.displayInterstital();
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Program.Start(bAndroid);
		return output.ToString();
	}

	static string Game (bool bAndroid = false) {
		// The click's own frame leaves the menu showing the loading button, and the extra frame
		// loads level 1.
		return Launch(bAndroid) + Run("click sButtonPlay", "wait 1");
	}

	static GameObject Find (string sName) { return GameObject.Find(sName); }
	static int Count (string sName) { return Engine.objects.Count(o => o.activeSelf && o.name == sName); }
	static Vector3 Position (string sName) { return Find(sName).transform.position; }
	static bool Shown (string sName) {
		GameObject o = Find(sName);
		return o.renderer != null ? o.renderer.enabled : o.guiTexture != null ? o.guiTexture.enabled : o.guiText.enabled;
	}

	[Fact]
	public void MenuBobsTheBirdAndPlayOpensTheGame () {
		Launch();
		// Twenty single frames: the menu Bird must take more than five distinct x values while
		// staying within 0.5 of 0.
		float[] xs = Enumerable.Range(0, 20).Select(i => { Run("wait 1"); return Position("Bird").x; }).ToArray();
		Assert.True(xs.Distinct().Count() > 5 && xs.All(x => Math.Abs(x) < 0.5f));
		Run("click sButtonPlay");
		Assert.True(!Shown("sButtonPlay") && !Shown("sButtonMore") && !Shown("sButtonExit") && Shown("sLoadingButton"));
		Run("wait 1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void MoreOpensThePublishersPage () {
		Launch();
		Assert.Contains("open URL market://search?q=pub:Sample Publisher", Run("click sButtonMore"));
	}

	[Fact]
	public void ExitQuitsAndThenNothingIsHandled () {
		Launch();
		Assert.DoesNotContain("quit", Run("back"));
		Assert.Contains("quit", Run("click sButtonExit"));
		Assert.True(Engine.bQuit);
		// Once quit, a Play click and 250 frames neither show an interstitial nor leave level 0.
		Assert.DoesNotContain("ad interstitial displayed", Run("click sButtonPlay", "wait 250"));
		Assert.Equal(0, Application.loadedLevel);
		// On Android the back key alone quits, which the first check showed it does not do on
		// Linux.
		Launch(true);
		Assert.Contains("quit", Run("back"));
	}

	[Fact]
	public void InterstitialAtStartAfterThreeWholeSecondsOnce () {
		Assert.Contains("ad interstitial requested", Launch());
		// Launch ran frame 0 and this runs frames 1 to 198, so the display falls in frame 199 or
		// 200, at Time.time 3.98 or 4.00; a second request afterwards is not displayed within 10
		// frames.
		Assert.DoesNotContain("ad interstitial displayed", Run("wait 198"));
		Assert.Contains("ad interstitial displayed", Run("wait 2"));
		AdMobAndroid.requestInterstital(GlobalScript.sAdmobAndroidInterstitialID);
		Assert.DoesNotContain("ad interstitial displayed", Run("wait 10"));
	}

	[Fact]
	public void GetReadyHoldsTheBirdAndTapsFlap () {
		Game();
		Run("wait 20");
		// Gravity would lower the Bird within 20 frames, so a y of exactly 0 shows it is held
		// before the first tap.
		Assert.Equal(0f, Position("Bird").y);
		Run("tap");
		Assert.True(!Shown("sTaptoStart") && !Shown("sGetReady") && Shown("xButtonPause"));
		Assert.Contains("sound flap", Run("wait 1"));
		// The flap tilts the Bird to 30 degrees and the next frame brings it to 27, while x stays
		// at -2.
		Assert.Equal(30f, Find("Bird").transform.rotation.eulerAngles.z);
		float y = Position("Bird").y;
		Run("wait 1");
		Assert.Equal(27f, Find("Bird").transform.rotation.eulerAngles.z);
		Assert.True(Position("Bird").y > y);
		Assert.Equal(-2f, Position("Bird").x);
	}

	[Fact]
	public void ObstaclesSpawnMoveAndStop () {
		Game();
		Run("tap", "wait 48");
		// Counted from the tap's own frame: none after 49 frames, one after 52, still one after
		// 140 and two after 142.
		Assert.Equal(0, Count("Pipe(Clone)"));
		Run("wait 3");
		Assert.Equal(1, Count("Pipe(Clone)"));
		Run("wait 88");
		Assert.Equal(1, Count("Pipe(Clone)"));
		Run("wait 2");
		Assert.Equal(2, Count("Pipe(Clone)"));
		Assert.All(Engine.objects.Where(o => o.name == "Pipe(Clone)"), o => Assert.InRange(o.transform.position.y, -5f, 6.5f));
		GameObject first = Find("Pipe(Clone)");
		float x = first.transform.position.x;
		Run("wait 10");
		// Ten frames of 0.02 s move an obstacle 1 unit to the left, 5 units a second, compared to
		// 3 decimals.
		Assert.Equal(x - 1f, first.transform.position.x, 3);
		Run("click xButtonPause", "wait 1");
		x = first.transform.position.x;
		// While paused no obstacle moves and no new one appears within 100 frames.
		Run("wait 100");
		Assert.Equal(x, first.transform.position.x);
		Assert.Equal(2, Count("Pipe(Clone)"));
		// After the resuming tap the spawn count starts over: the third obstacle comes between 50
		// and 52 frames, counting the tap's frame.
		Run("tap", "wait 49");
		Assert.Equal(2, Count("Pipe(Clone)"));
		Run("wait 2");
		Assert.Equal(3, Count("Pipe(Clone)"));
		Run("wait 300");
		// 300 frames later the first obstacle has been removed from Engine.objects.
		Assert.DoesNotContain(first, Engine.objects);
		Run("hit Ground", "wait 1");
		int n = Count("Pipe(Clone)");
		x = Position("Pipe(Clone)").x;
		// After a crash into Ground nothing spawns and the obstacle in front no longer moves.
		Run("wait 200");
		Assert.Equal(n, Count("Pipe(Clone)"));
		Assert.Equal(x, Position("Pipe(Clone)").x);
	}

	[Fact]
	public void PassingAnObstacleScores () {
		Game();
		Run("tap", "wait 55");
		string s = Run("pass Pipe(Clone)", "pass Pipe(Clone)");
		// Splitting on the sound's text gives one piece more than its count, so two passes play it
		// twice.
		Assert.Equal(2, s.Split("sound score").Length - 1);
		Assert.Contains("[Score Text 2] [Score Text Shadow 2]", s);
		Run("hit Ground");
		// After the crash a pass scores nothing and the shown score stays at 2.
		Assert.DoesNotContain("sound score", Run("pass Pipe(Clone)"));
		Assert.Equal("2", Find("Score Text").guiText.text);
	}

	[Fact]
	public void PauseHoldsAndTheResumingTapDoesNotFlap () {
		Game();
		Run("tap", "wait 55", "click xButtonPause", "wait 1");
		Assert.True(Shown("sTaptoStart"));
		Vector3 bird = Position("Bird"), pipe = Position("Pipe(Clone)");
		Run("wait 20");
		Assert.Equal(bird.y, Position("Bird").y);
		Assert.Equal(pipe.x, Position("Pipe(Clone)").x);
		// The tap that resumes the game plays no flap, and the Bird falls over the next two
		// frames; only the following tap flaps.
		Assert.DoesNotContain("sound flap", Run("tap", "wait 2"));
		Assert.True(Position("Bird").y < bird.y && !Shown("sTaptoStart"));
		Assert.Contains("sound flap", Run("tap", "wait 1"));
	}

	[Fact]
	public void CrashEndsTheRoundAndSavesANewBest () {
		PlayerPrefs.SetInt("iHighScore", 0);
		Game();
		Run("tap", "wait 55");
		for (int i = 0; i < 10; i++)
			Run("pass Pipe(Clone)");
		// Leaves no interstitial ready when the crash comes.
		AdMobAndroid.displayInterstital();
		string s = Run("hit Pipe(Clone)");
		foreach (string sLine in new[] { "sound collision", "particles explosionParticle", "ad interstitial requested", "[sGameOver]", "anim 0" })
			Assert.Contains(sLine, s);
		Assert.Equal(1, Count("CollisionEffect(Clone)"));
		Assert.Equal(1, GlobalScript.iAdMobInterstitialCounter);
		Assert.Equal(new[] { 10, 44, 64, 122 }, new[] { "iHighScore", "iHSData100", "iHSData200", "iHSData300" }.Select(PlayerPrefs.GetInt));
		Run("wait 60", "click sButtonPlay", "wait 1", "tap", "wait 55", "pass Pipe(Clone)");
		// A second round scoring 1 requests no interstitial and leaves the first round's saved
		// values.
		Assert.DoesNotContain("ad interstitial requested", Run("hit Ground"));
		Assert.Equal(10, PlayerPrefs.GetInt("iHighScore"));
		Assert.Equal(44, PlayerPrefs.GetInt("iHSData100"));
	}

	[Fact]
	public void TableShowsTheMedalForTheScore () {
		string[] medals = { "xBronzeMedal", "xSilverMedal", "xGoldMedal", "xPlatinaMedal" };
		// Each pair is a score and the medal expected: none at 0, bronze up to 25, silver up to
		// 50, gold up to 100, platina above.
		foreach (var c in new[] { (0, ""), (1, "xBronzeMedal"), (25, "xBronzeMedal"), (26, "xSilverMedal"), (50, "xSilverMedal"), (51, "xGoldMedal"), (100, "xGoldMedal"), (101, "xPlatinaMedal") })
		{
			Game();
			Run("tap");
			// The score is set straight on the Score script after the tap, in place of passing
			// that many obstacles.
			Find("Score Text").GetComponent<Score>().score = c.Item1;
			Run("hit Ground");
			float y = 0;
			// y keeps the Bird's height from before the frame that shows the table, which must be
			// -8.
			while (!Shown("xMedalTable"))
			{
				y = Position("Bird").y;
				Run("wait 1");
			}
			Assert.Equal(-8f, y);
			Assert.Equal(c.Item2, string.Join("", medals.Where(Shown)));
			Assert.True(Shown("sButtonBack") && Shown("sButtonPlay") && !Shown("xButtonPause") && Shown("xScoreShadow") && Shown("xScoreBestShadow"));
			Assert.Equal(c.Item1.ToString(), Find("xScore").guiText.text);
			Assert.Equal(GlobalScript.iHighScore.ToString(), Find("xScoreBest").guiText.text);
		}
	}

	[Fact]
	public void TableBackOpensTheMenuAndPlayStartsARoundWithAnAdEveryThirdCrash () {
		Game();
		for (int i = 1; i <= 3; i++)
		{
			Run("tap", "wait 55", "pass Pipe(Clone)", "hit Ground", "wait 60");
			string s = Run("click sButtonPlay", "wait 1");
			// Of the three rounds, only the third crash shows an interstitial on Play, its display
			// line directly followed by a new request.
			Assert.Equal(i == 3, s.Contains("ad interstitial displayed\nad interstitial requested"));
			Assert.True(!GlobalScript.bGameStarted && !GlobalScript.bGameOver && !GlobalScript.bShowTable);
			Assert.Equal(0, Find("Score Text").GetComponent<Score>().score);
		}
		// A round ends without scoring, and the table's back button leads to the menu.
		Run("tap", "hit Ground", "wait 60", "click sButtonBack", "wait 1");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void BackKeyInTheGameOnlyBeforeTheFirstTapOrAfterACrash () {
		Game(true);
		// On Android, back before the first tap returns to the menu, back after a tap is ignored,
		// and back after a crash returns again.
		Run("back", "wait 1");
		Assert.Equal(0, Application.loadedLevel);
		Run("click sButtonPlay", "wait 1", "tap", "back", "wait 1");
		Assert.Equal(1, Application.loadedLevel);
		Run("hit Ground", "back", "wait 1");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void BannerShownOnTheMenuAndBeforeTheFirstTapOnAndroidOnly () {
		// The Linux player prints no banner lines through a whole round.
		Assert.DoesNotContain("ad banner", Game() + Run("tap", "hit Ground", "wait 60"));
		Assert.Contains("ad banner shown", Game(true));
		Assert.Contains("ad banner hidden", Run("tap"));
		Assert.Contains("ad banner shown", Run("hit Ground", "wait 1"));
	}

	[Fact]
	public void GameReadsTheSavedBest () {
		PlayerPrefs.SetInt("iHighScore", 7);
		Game();
		Run("tap", "hit Ground", "wait 60");
		// A round with no points keeps the saved 7 as the best shown.
		Assert.Equal("7", Find("xScoreBest").guiText.text);
	}

	[Fact]
	public void CollisionEffectExplodesOnTriggersAndGoesAfterTwoSeconds () {
		Game();
		Run("tap", "hit Ground");
		Vector3 p = Position("CollisionEffect(Clone)");
		// Each pass through the effect makes one Explosion at the effect's height.
		Run("pass CollisionEffect(Clone)", "pass CollisionEffect(Clone)");
		Assert.All(Engine.objects.Where(o => o.name == "Explosion(Clone)"), o => Assert.Equal(p.y, o.transform.position.y));
		Assert.Equal(2, Count("Explosion(Clone)"));
		// Counted from the hit's frame, the effect is still there 98 frames later and gone after
		// 100, that is 2 s.
		Run("wait 96");
		Assert.Equal(1, Count("CollisionEffect(Clone)"));
		Run("wait 2");
		Assert.Equal(0, Count("CollisionEffect(Clone)"));
	}

	[Fact]
	public void ParticlesGoOnTheirSortingLayer () {
		Game();
		// The sorting layer set in Build is still Foreground once the game scene runs.
		Assert.Equal("Foreground", Find("explosionParticle").renderer.sortingLayerName);
	}
}

/*
 * Drives the example host through Program.Start and Program.Run, then checks scene objects,
 * statics, PlayerPrefs and the console output that the game and the engine classes write.
 * PlayerPrefs, the static flags and Console.Out live for the whole process, so the constructor
 * clears them before each test. Tests must run one at a time, because they share that state and
 * one captured writer. The helpers look objects up by name among active objects only, so a null
 * result means hidden or absent.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/JOBS.md, in its order, then the rules that they rest on. Each starts its
/// scene as the example does, with the saved values, statics and output of the tests before it
/// cleared, and reads what the game shows, saves or has the stand-ins write.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Collects everything written to Console from the constructor on; Count and LastBannerLine
	/// search it.
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	public GameTests ()
	{
		// xUnit makes a new instance for each test, but these values outlive scene loads, so each
		// is reset before the test starts its scene.
		PlayerPrefs.DeleteAll ();
		GameController.GAMEOVER = GameController.CONFIG = GameController1.GAMEOVER = false;
		GameController.DeathCounter = GameController1.DeathCounter = 0;
		SoundManager.SoundOn = true;
		Time.timeScale = 1;
		Social.localUser.authenticated = false;
		// A fixed seed makes UnityEngine.Random give the same sequence in every test.
		UnityEngine.Random.InitState (1);
		Console.SetOut (output);
	}

	// Dodges the first bough, which is on the monkey's column, and hits the second: one point.
	static readonly string [] OnePointRun = { "tap", "wait 20", "tap", "wait 80" };

	/// <summary>
	/// Looked up anew on each use, so after a reload it returns the new scene's controller.
	/// </summary>
	static GameController Game => GameObject.Find ("GameController").GetComponent<GameController> ();
	static Transform Monkey => GameObject.Find ("Monkey").transform;
	/// <summary>
	/// Gives null when the object is inactive or absent, since GameObject.Find skips inactive
	/// objects.
	/// </summary>
	static string Shown (string name) => GameObject.Find (name)?.GetComponent<Text> ().text;
	/// <summary>
	/// The text is escaped so dots and brackets match literally.
	/// </summary>
	int Count (string text) => Regex.Matches (output.ToString (), Regex.Escape (text)).Count;
	/// <summary>
	/// Enumerable.Last throws when no banner line has been written yet.
	/// </summary>
	string LastBannerLine => output.ToString ().Split ('\n').Last (line => line.StartsWith ("ad: banner"));

	/// <summary>
	/// Each command runs its frames as the host would, in order.
	/// </summary>
	static void Run (params string [] commands)
	{
		foreach (var command in commands) {
			Program.Run (command);
		}
	}

	[Fact]
	public void StartLoadsTheSavedValuesAndALowerTapStartsTheClimb ()
	{
		// Set before Start, so the first frame's Start reads them.
		PlayerPrefs.SetInt ("Sprite", 2);
		PlayerPrefs.SetInt ("Environment", 1);
		PlayerPrefs.SetInt ("Bananas", 40);
		PlayerPrefs.SetFloat ("Darkness", 0.5f);
		Program.Start ("Level");
		// The expected names are resource paths, because Resources.Load names each placeholder
		// after its path.
		Assert.Equal ("Sprites/MonkeyClimb_2_1", Monkey.GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal ("Sprites/Background1", Game.Background [2].sprite.name);
		Assert.Equal ("Sprites/treetrunkBig1", Game.Trunks [1].sprite.name);
		Assert.Equal (40, Shop.COINS);
		Assert.Equal (0.5f, Game.sldDarkness.value);
		Assert.EndsWith ("hidden", LastBannerLine);
		Assert.Contains ("Play Games activated", output.ToString ());
		// A top tap at 0.9 of the height, 1728 of 1920, leaves the game paused; the lower one at
		// 960 starts it.
		Run ("tap top");
		Assert.True (GameController.PAUSE);
		Run ("tap");
		Assert.False (GameController.PAUSE);
		Assert.Null (GameObject.Find ("goStart"));
		Assert.True (Game.MenuAnims.GetBool ("Playing"));
		// Six frames of 0.02 s make 0.12 s, past SpriteAnim's 0.1 s step at 10 frames per second,
		// so the second climb frame shows.
		Run ("wait 6");
		Assert.Equal ("Sprites/MonkeyClimb_2_2", Monkey.GetComponent<SpriteRenderer> ().sprite.name);
	}

	[Fact]
	public void TheClimbSpeedsUpToItsLimitRecyclesTrunksAndBoughsAndScoresEachPassedBough ()
	{
		Program.Start ("Level");
		// With the monkey inactive, its collider takes no part in contacts, so no bough ends the
		// run.
		Monkey.gameObject.SetActive (false);
		Run ("tap", "wait 50");
		Assert.Equal (-3.6f, Game.Speed.y, 3);
		Run ("wait 1000");
		Assert.Equal (-15, Game.Speed.y);
		// Trunks are 20 high with the anchor at the top, so the anchors stay 20 apart.
		Assert.Equal (20, Game.nextAnkor.position.y - Game.LastTreeTrunk.transform.GetChild (0).position.y, 2);
		Assert.InRange (Game.nextAnkor.position.y, 302, 322);
		var heights = Game.goBough.Select (b => b.position.y).OrderBy (y => y).ToArray ();
		Assert.InRange (heights [0], 284.3f, 287.4f);
		for (int i = 1; i < 6; i++) {
			Assert.Equal (3.06f, heights [i] - heights [i - 1], 2);
		}
		// Each bough faces the side that it was recycled to.
		Assert.All (Game.goBough, b => Assert.Equal (b.position.x < -347 ? 180 : 0, b.rotation.eulerAngles.y));
		// goMove starts at y 0, so its negated height is the distance scrolled.
		float climbed = -GameObject.Find ("goMove").transform.position.y;
		// One point for each bough below 290, but for the newest, which counts once the one before it
		// is recycled.
		int passed = (int)((climbed - 4) / 3.06f) + 1;
		Assert.InRange (GameController.Points, passed - 1, passed);
		Assert.Equal ("" + GameController.Points, Shown ("txtPoints"));
	}

	[Fact]
	public void ATapFlipsTheMonkeyToTheOtherColumnWhereItStops ()
	{
		Program.Start ("Level");
		var monkey = Monkey.GetComponent<MonkeyController> ();
		// The first tap only starts the climb, so only the second flips and plays Flip.
		Run ("tap", "tap");
		Assert.True (monkey.left);
		Assert.Equal (1, Count ("sound: Flip"));
		Run ("wait 15");
		Assert.Equal (-348.53f, Monkey.position.x);
		// A first finger held and a new touch of the second.
		Input.touches = new [] { new Touch { phase = TouchPhase.Stationary }, new Touch { phase = TouchPhase.Began } };
		// Run directly, since Program.Run can only set one Began touch.
		PlayerLoop.RunFrame ();
		Input.touches = new Touch [0];
		Assert.False (monkey.left);
	}

	[Fact]
	public void TouchingABoughEndsTheRunAndSavesTheScoreAndBananas ()
	{
		// Starting from 10, the run's one point should leave 11 bananas.
		PlayerPrefs.SetInt ("Bananas", 10);
		Program.Start ("Level");
		// Signing in first lets game over post the score checked below.
		Run ("click GameController.showLeaderboard");
		Run (OnePointRun);
		Assert.True (GameController.GAMEOVER);
		float height = Game.goBough [1].position.y;
		Run ("wait 10");
		// After game over the boughs no longer move.
		Assert.Equal (height, Game.goBough [1].position.y);
		Assert.Equal ("Sprites/MonkeyXBig_0", Monkey.GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal (1, Count ("sound: GameOver"));
		Assert.Equal ("1", Shown ("txtCurrentScore"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Highscore"));
		Assert.Equal ("1", Shown ("txtNewBananasGameOver"));
		Assert.Equal ("11", Shown ("txtBananasGameOver"));
		Assert.Equal (11, PlayerPrefs.GetInt ("Bananas"));
		Assert.EndsWith ("shown", LastBannerLine);
		Assert.Contains ("leaderboard YOUR_LEADERBOARD_ID: score 1 posted", output.ToString ());
		Assert.True (Game.MenuAnims.GetBool ("GameOver"));
	}

	[Fact]
	public void TheFinalScoreCountsUpAndARestartedCountEndsOnTheNewTarget ()
	{
		Program.Start ("Level");
		// Points is set directly, so no play is needed.
		GameController.Points = 120;
		Run ("click LevelReloader.startHSCounter", "wait 5");
		Assert.InRange (int.Parse (Shown ("txtScore")), 1, 119);
		Run ("wait 30");
		Assert.Equal ("120", Shown ("txtScore"));
		GameController.Points = 300;
		Run ("click LevelReloader.startHSCounter", "wait 5");
		// The count toward 300 is stopped part way, at restartedAt.
		int restartedAt = int.Parse (Shown ("txtScore"));
		// The new target 50 lies below the shown value, so every value must stay between them
		// while the count runs down.
		GameController.Points = 50;
		Run ("click LevelReloader.startHSCounter");
		for (int i = 0; i < 30; i++) {
			Run ("wait 1");
			Assert.InRange (int.Parse (Shown ("txtScore")), 50, restartedAt);
		}
		Assert.Equal ("50", Shown ("txtScore"));
	}

	[Fact]
	public void ReplayShowsTheStartScreenAndAReloadStartsAFreshRun ()
	{
		Program.Start ("Level");
		Run (OnePointRun);
		Run ("click GameController.Replay");
		Assert.False (GameController.GAMEOVER);
		Assert.True (GameController.PAUSE);
		Assert.NotNull (GameObject.Find ("goStart"));
		Assert.True (Game.MenuAnims.GetBool ("Replay"));
		Assert.EndsWith ("hidden", LastBannerLine);
		// LoadScene clears the object list and rebuilds, so the reloaded controller must be a
		// different object.
		var old = Game;
		Run ("click LevelReloader.LevelReload");
		Assert.NotSame (old, Game);
		Assert.Equal ("0", Shown ("txtPoints"));
		// The banana saved by the earlier run is read back on reload.
		Assert.Equal (1, Shop.COINS);
		Run ("tap", "wait 10");
		// Bough 0 is built at 294, so a lower height shows the fresh run climbing.
		Assert.True (Game.goBough [0].position.y < 294);
	}

	[Fact]
	public void AChosenSkinOrSceneryIsSavedAndShownAtOnceAndAfterAReload ()
	{
		Program.Start ("Level");
		Run (OnePointRun);
		Run ("click GameController.ShowShop");
		Assert.True (Game.MenuAnims.GetBool ("ShowShop"));
		Run ("click MonkeyGold.activate", "click Jungle.activate");
		Assert.Equal ("Sprites/MonkeyClimb_1_1", Monkey.GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal ("Sprites/treeBig1", Game.Boughs [0].sprite.name);
		// Zeroing COINS checks that the game-over text is read again when leaving the shop.
		Shop.COINS = 0;
		Run ("click GameController.showGameOverScreenFromShop");
		Assert.Equal ("0", Shown ("txtBananasGameOver"));
		Assert.False (Game.MenuAnims.GetBool ("ShowShop"));
		Run ("click GameController.Replay", "click LevelReloader.LevelReload");
		Assert.Equal ("Sprites/MonkeyClimb_1_1", Monkey.GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal ("Sprites/GroundBig1", Game.Ground [0].sprite.name);
	}

	[Fact]
	public void TheSoundButtonTurnsTheSoundOffAndOn ()
	{
		Program.Start ("Level");
		// Sound is off before both taps, so neither the flip nor anything else plays.
		Run ("click GameController.ToggleSound", "tap", "tap");
		Assert.Equal ("SoundOff", Game.btnSound.image.sprite.name);
		Assert.Equal (0, Count ("sound:"));
		Run ("click GameController.ToggleSound", "tap");
		Assert.Equal ("SoundOn", Game.btnSound.image.sprite.name);
		Assert.Equal (1, Count ("sound: Flip"));
	}

	[Fact]
	public void PauseFreezesTheClimbAndLeavesTheStartScreenAsItWas ()
	{
		Program.Start ("Level");
		// The tap during pause must not start the run or hide the start screen.
		Run ("click GameController.Pause true", "tap", "click GameController.Pause false");
		Assert.True (GameController.PAUSE);
		Assert.NotNull (GameObject.Find ("goStart"));
		Run ("tap", "wait 5", "click GameController.Pause true");
		float height = Game.goBough [0].position.y;
		Run ("wait 20");
		Assert.Equal (height, Game.goBough [0].position.y);
		Run ("click GameController.Pause false", "wait 5");
		Assert.False (GameController.PAUSE);
		Assert.True (Game.goBough [0].position.y < height);
	}

	[Fact]
	public void TheLeaderboardAndAchievementButtonsSignInOnDemand ()
	{
		Program.Start ("Level");
		Run ("click GameController.showLeaderboard", "click GameController.showAchievement");
		Assert.Equal (1, Count ("signed in"));
		Assert.Contains ("leaderboard YOUR_LEADERBOARD_ID shown", output.ToString ());
		Assert.Contains ("achievements shown", output.ToString ());
	}

	[Fact]
	public void TheBannerIsCreatedHiddenAndAnInterstitialShowsOnceLoaded ()
	{
		// The test reads GoogleAds.Instance right after the constructor.
		new GoogleAds ();
		GoogleAds.Instance.showBVAdd (false);
		GoogleAds.Instance.showBVAdd (true);
		GoogleAds.Instance.showIntAdd ();
		GoogleAds.Instance.destroyIntAd ();
		GoogleAds.Instance.destroyBVAd ();
		GoogleAds.Instance.showBVAdd (true);
		// The replacements shorten the unit names; the last "loaded" shows a new banner after one
		// is destroyed.
		Assert.Equal (new [] { "banner B loaded", "banner B hidden", "banner B shown", "interstitial I shown", "interstitial I destroyed", "banner B destroyed", "banner B loaded" },
			output.ToString ().Replace ("YOUR_BANNER_AD_UNIT_ID", "B").Replace ("YOUR_INTERSTITIAL_AD_UNIT_ID", "I").Replace ("ad: ", "").Split ('\n', StringSplitOptions.RemoveEmptyEntries));
	}

	[Fact]
	public void TheVariantAddsAndScoresABoughEachStepAndShowsAnInterstitialEveryTenthDeath ()
	{
		Program.Start ("Level1");
		Run ("tap", "wait 400");
		// In Level1 only boughs carry a Collider2D and the prefab was destroyed, so this counts
		// the scene's boughs; every one but the newest has scored.
		int boughs = Object.FindObjectsOfType<Collider2D> ().Length;
		Assert.True (boughs > 3);
		Assert.Equal ("" + (boughs - 1), Shown ("txtPoints"));
		// Trunks built in the scene are named "Trunk", copies from the prefab "Trunk(Clone)";
		// exactly one of each is active.
		Assert.Equal (new [] { "Trunk", "Trunk(Clone)" }, Object.FindObjectsOfType<SpriteRenderer> ().Select (r => r.gameObject.name).Where (n => n.StartsWith ("Trunk")));
		// Boughs scrolled past go with their trunk.
		Run ("wait 2000");
		string points = Shown ("txtPoints");
		// A bounded collider count after so many points shows passed boughs were removed.
		Assert.True (int.Parse (points) > 100 && Object.FindObjectsOfType<Collider2D> ().Length < 20);
		for (int i = 0; i < 20; i++) {
			// Twenty deaths should give two interstitials, one every tenth.
			Run ("click GameController1.showGameOverScreen", "click GameController1.Replay");
		}
		Assert.Equal (points, Shown ("txtCurrentScore"));
		Assert.Equal (2, Count ("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown"));
		Assert.True (GameController1.PAUSE);
	}

	[Fact]
	public void TheMultiplierStepsEveryHundredPointsAndSetsTheBananasAndOnlyABeatenHighScoreIsNew ()
	{
		PlayerPrefs.SetInt ("Highscore", 200);
		Program.Start ("Level");
		Monkey.gameObject.SetActive (false);
		Run ("tap");
		// From 199 the climb passes 200 during the wait; the test expects x3 and then 600 bananas.
		GameController.Points = 199;
		Run ("wait 70");
		Assert.Equal ("x3", Shown ("txtMultiplikator"));
		Run ("click GameController.showGameOverScreen");
		Assert.Equal ("600", Shown ("txtNewBananasGameOver"));
		Assert.Equal ("200", Shown ("txtHighscore"));
		// txtNewHS is built inactive, and a score only equal to the high score leaves it hidden.
		Assert.Null (GameObject.Find ("txtNewHS"));
		GameController.Points = 201;
		Run ("click GameController.showGameOverScreen");
		Assert.Equal ("201", Shown ("txtHighscore"));
		Assert.NotNull (GameObject.Find ("txtNewHS"));
	}

	[Fact]
	public void GameOverReportsTheHighestAchievementOfEachGroupWhenSignedInAndShowsAnInterstitialEveryFifthDeath ()
	{
		Program.Start ("Level");
		// Both values exceed the highest thresholds, so each group should report only its top
		// achievement.
		Shop.COINS = 60000;
		GameController.Points = 1000;
		for (int i = 0; i < 4; i++) {
			Run ("click GameController.showGameOverScreen");
		}
		// Four game overs while signed out post nothing and show no interstitial.
		Assert.Equal (0, Count ("posted") + Count ("reported") + Count ("interstitial"));
		Run ("click GameController.showLeaderboard", "click GameController.showGameOverScreen");
		Assert.Equal (new [] { "COINS_50000", "POINTS_900" }, Regex.Matches (output.ToString (), @"ACHIEVEMENT_ID_(\w+)").Select (m => m.Groups [1].Value));
		Assert.Equal (1, Count ("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown"));
		// The fifth death shows the interstitial and resets the counter.
		Assert.Equal (0, GameController.DeathCounter);
	}
}

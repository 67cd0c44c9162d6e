/*
 * Plays the game end to end through the example's command runner: each test wipes PlayerPrefs,
 * boots a fresh engine, then feeds commands and checks objects, PlayerPrefs, Time and captured
 * console output. Clicks are pixel points on the 1280 by 800 screen and waits count 0.02 s frames,
 * so wait lengths are chosen to outlast menu animations and level loads. The engine and
 * PlayerPrefs are static, which is why parallel runs are turned off just below.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh from the example, with empty PlayerPrefs, and plays it by the
/// example's commands.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Pixel points of menu Play and back and of the first two level buttons; the clicks 640 220,
	/// 830 220 and 1020 80 used below open Level3, Level4 and Level10.
	/// </summary>
	const string MenuPlay = "click 650 520", MenuBack = "click 250 520", Level1 = "click 250 220", Level2 = "click 450 220";
	const string ResultPlay = "click 1040 420", ResultHome = "click 250 420", RateMe = "click 100 560";
	const string PauseHome = "click 200 600", PauseRetry = "click 600 600", PauseClose = "click 1180 750";
	/// <summary>
	/// Three red and two blue gems, by the names the level gives them; in Level1 they make a total
	/// score of 230.
	/// </summary>
	static readonly string[] Gems = { "enter NewDiamondR", "enter NewDiamondR", "enter NewDiamondR", "enter NewDiamondB", "enter NewDiamondB" };

	public GameTests ()
	{
		// Boot keeps PlayerPrefs, so they are cleared first; xUnit builds a new instance for each
		// test, so every test starts here.
		PlayerPrefs.DeleteAll ();
		Program.Boot ();
	}

	static void Do (params string[] commands)
	{
		foreach (string command in commands)
			Program.Run (command);
	}

	static string Output (params string[] commands)
	{
		// Swaps the console writer so Debug.Log, OpenURL and Run's messages land in the returned
		// text; finally restores it even when a command throws.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			Do (commands);
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	static T Get<T> (string name)
	{
		// Throws a NullReferenceException when no active object has that name.
		return GameObject.Find (name).GetComponent<T> ();
	}

	static void PlayLevel1 ()
	{
		// The menu in 50 frames, the level list in 50 more, then 160 frames: Level1's load ends
		// between 2.9 and 3.2 s after its click, as LoadingScreenStaysUntilTheLevelHasLoaded
		// shows.
		Do ("wait 1", MenuPlay, "wait 1", Level1, "wait 3.2");
	}

	[Fact]
	public void FirstLaunchLocksLevels2To10OnlyOnce ()
	{
		Do ("wait 0.1");
		for (int i = 2; i <= 10; i++)
			Assert.Equal ("true", PlayerPrefs.GetString ("isLockLevel" + i));
		PlayerPrefs.SetString ("isLockLevel2", "false");
		// A second Boot without clearing prefs: the first-launch locking must not run again, so
		// the unlock survives.
		Program.Boot ();
		Do ("wait 0.1");
		Assert.Equal ("false", PlayerPrefs.GetString ("isLockLevel2"));
	}

	[Fact]
	public void LevelSelectionOpensOnlyUnlockedLevels ()
	{
		Do ("wait 1");
		MenuManager menu = Get<MenuManager> ("MenuManager");
		Assert.Equal (0.5f, menu.TitleGui.transform.position.y);
		Assert.Equal (0.444f, menu.PlayGui.transform.position.x);
		Do (MenuPlay, "wait 1");
		Assert.Equal ("normalBtnTexture", menu.level [1].texture.name);
		Assert.Equal ("ButtonLock", menu.level [2].texture.name);
		Assert.Equal ("", menu.levelText [2].text);
		Do (Level2);
		// Level2 is still locked, so its click saves no level choice.
		Assert.Equal (0, PlayerPrefs.GetInt ("Level"));
		Do (MenuBack, "wait 1");
		Assert.Equal ("PLAY", menu.playText.text);
		Assert.Equal (0.444f, menu.PlayGui.transform.position.x);
		// After going back, the level buttons have moved right of the screen, x above 1, past 1280
		// px.
		Assert.True (menu.level [1].transform.position.x > 1);
		Do (MenuPlay, "wait 1", Level1);
		Assert.Equal (1, PlayerPrefs.GetInt ("Level"));
		Assert.NotNull (GameObject.Find ("Loading"));
		Assert.Null (GameObject.Find ("MenuManager"));
	}

	[Fact]
	public void MenuServiceButtonsWaitWhileAnOverlayIsUp ()
	{
		string asked = Output ("wait 1", "click 600 200", "click 1000 200", "click 1100 700");
		Assert.Contains ("ShowLeaderBoard", asked);
		Assert.Contains ("ShowAchievement", asked);
		Assert.Contains ("OpenMoreGame", asked);
		// A live object named MoreGameP is enough for the same leaderboard click to ask nothing.
		new GameObject ("MoreGameP");
		Assert.DoesNotContain ("ShowLeaderBoard", Output ("click 600 200"));
	}

	[Fact]
	public void LoadingScreenStaysUntilTheLevelHasLoaded ()
	{
		Do ("wait 1", MenuPlay, "wait 1", Level1, "wait 0.1");
		Assert.NotNull (GameObject.Find ("Player"));
		// Within 5 frames the level has replaced its PlayerPos placeholder with a Player.
		Assert.Null (GameObject.Find ("PlayerPos"));
		Do ("wait 2.8");
		Assert.NotNull (GameObject.Find ("Loading"));
		// At 2.9 s the loading screen is still up and the GameManager is not yet placed.
		Assert.Null (GameObject.Find ("GameManager"));
		Do ("wait 0.3");
		Assert.NotNull (GameObject.Find ("GameManager"));
		Assert.True (LevelLoader.islevelLoaded);
		Assert.Null (GameObject.Find ("Loading"));
		Assert.Null (GameObject.Find ("LevelLoader"));
	}

	[Fact]
	public void LaterLevelsTakeLongerToLoad ()
	{
		Do ("wait 1");
		PlayerPrefs.SetString ("isLockLevel3", "false");
		Do (MenuPlay, "wait 1", "click 640 220", "wait 3.2");
		Assert.Equal (3, PlayerPrefs.GetInt ("Level"));
		// The 3.2 s that suffice for Level1 are not enough for Level3.
		Assert.Null (GameObject.Find ("GameManager"));
		Do ("wait 3");
		Assert.NotNull (GameObject.Find ("GameManager"));
	}

	[Fact]
	public void PlayerRidesTheLiftOnlyWhileOnIt ()
	{
		PlayLevel1 ();
		// move runs no frame and the check follows at once, so the player's new y of 5 can only
		// come through the transform hierarchy; after exit the lift's move to 9 leaves it at 5.
		Do ("enter MazeUpLift", "move MazeUpLift 20 5 0");
		Assert.Equal (5f, GameObject.Find ("Player").transform.position.y);
		Do ("exit MazeUpLift", "move MazeUpLift 20 9 0");
		Assert.Equal (5f, GameObject.Find ("Player").transform.position.y);
	}

	[Fact]
	public void SoundSwitchIsSavedAndAppliedAtTheNextStart ()
	{
		Do ("wait 0.1");
		Assert.Equal ("Sound ON", Get<GUIText> ("soundText").text);
		Assert.Equal (1f, AudioListener.volume);
		// click 200 260 hits the sound switch, saved as "Off".
		Do ("wait 1", "click 200 260");
		Assert.Equal ("Sound OFF", Get<GUIText> ("soundText").text);
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal ("Off", PlayerPrefs.GetString ("Sound"));
		// Boot returns before any Start runs, so the saved "Off" is applied by code run while the
		// menu is built.
		Program.Boot ();
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal ("Sound OFF", Get<GUIText> ("soundText").text);
	}

	static LevelFail Result ()
	{
		return Get<LevelFail> ("LevelFail");
	}

	[Fact]
	public void DestinationCompletesTheLevelAndOpensTheNext ()
	{
		PlayLevel1 ();
		// Reaching the destination saves the result and unlocks Level2 within that command's
		// single frame.
		Do ("enter Desty");
		Assert.Equal ("LCom", PlayerPrefs.GetString ("LevelStatus"));
		Assert.Equal ("false", PlayerPrefs.GetString ("isLockLevel2"));
		Do ("wait 1");
		Assert.Equal ("LEVEL COMPLETE", Result ().SelectLevelText.text);
		Assert.True (Result ().levelComObj.activeInHierarchy);
		Assert.False (Result ().levelFailObj.activeInHierarchy);
		// Play on the result screen reopens the level list with Level2 open and Level3 still
		// locked.
		Do (ResultPlay, "wait 1");
		Assert.Equal ("normalBtnTexture", Result ().level [2].texture.name);
		Assert.Equal ("ButtonLock", Result ().level [3].texture.name);
	}

	[Fact]
	public void LastLevelCompletedWinsTheGame ()
	{
		Do ("wait 1");
		PlayerPrefs.SetString ("isLockLevel10", "false");
		// 7.2 s covers Level10's load.
		Do (MenuPlay, "wait 1", "click 1020 80", "wait 7.2", "enter Desty", "wait 0.1");
		Assert.Equal ("GAME WIN", Result ().SelectLevelText.text);
		Assert.True (Result ().levelWinObj.activeInHierarchy);
		Assert.False (Result ().levelComObj.activeInHierarchy);
	}

	[Fact]
	public void FailTriggerFailsTheLevelAndCountsItsGems ()
	{
		PlayLevel1 ();
		Do (Gems);
		// FailTrigger exists only as the GameManager prefab's child, so it appears once the level
		// has loaded.
		Do ("enter FailTrigger", "wait 0.1");
		Assert.Equal ("LFail", PlayerPrefs.GetString ("LevelStatus"));
		Assert.Equal ("LEVEL FAIL", Result ().SelectLevelText.text);
		Assert.True (Result ().levelFailObj.activeInHierarchy);
		Assert.Equal ("TOTAL SCORE : 230", Result ().totalScore.text);
	}

	[Fact]
	public void GemsAddUpAcrossLevels ()
	{
		PlayLevel1 ();
		Do (Gems);
		Assert.Null (GameObject.Find ("NewDiamondR"));
		Do ("enter Desty", "wait 0.1");
		Assert.Equal (": 3", Result ().redDiamond.text);
		Assert.Equal (": 2", Result ().blueDiamond.text);
		Assert.Equal ("TOTAL SCORE : 230", Result ().totalScore.text);
		// Counts start again in Level2 while the total grows from 230 to 240.
		Do ("wait 1", ResultPlay, "wait 1", Level2, "wait 3.2", "enter NewDiamondR", "enter Desty", "wait 0.1");
		Assert.Equal (": 1", Result ().redDiamond.text);
		Assert.Equal (": 0", Result ().blueDiamond.text);
		Assert.Equal ("TOTAL SCORE : 240", Result ().totalScore.text);
	}

	[Fact]
	public void PausePageClosesRetriesAndGoesHome ()
	{
		PlayLevel1 ();
		Do ("key Escape");
		// timeScale 0 makes deltaTime 0, so invokes and coroutines stop while Update and clicks
		// still run.
		Assert.Equal (0f, Time.timeScale);
		Assert.NotNull (GameObject.Find ("PausePage"));
		Do (PauseClose);
		Assert.Equal (1f, Time.timeScale);
		Assert.Null (GameObject.Find ("PausePage"));
		// Retry reloads through the loading screen and puts timeScale back to 1.
		Do ("key Escape", PauseRetry);
		Assert.NotNull (GameObject.Find ("Loading"));
		Assert.Equal (1f, Time.timeScale);
		Do ("wait 3.2", "key Escape", PauseHome);
		Assert.NotNull (GameObject.Find ("MenuManager"));
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void ResultScreenButtonsAndRateMeFromLevel4 ()
	{
		Do ("wait 1");
		PlayerPrefs.SetString ("isLockLevel3", "false");
		PlayerPrefs.SetString ("isLockLevel4", "false");
		Do (MenuPlay, "wait 1", "click 640 220", "wait 6.2", "enter Desty");
		// The full-screen ad is asked within a second of the result screen.
		Assert.Contains ("LoadJAdFullScreen", Output ("wait 1"));
		Assert.False (Result ().rateBtn.gameObject.activeInHierarchy);
		// After Level3 the rate button is hidden, and clicking its spot opens nothing.
		Assert.DoesNotContain ("OpenURL", Output (RateMe));
		Do (ResultPlay, "wait 1");
		Assert.Equal ("HOME", Result ().playText.text);
		// The level buttons rest at y 0.07 on the result screen.
		Assert.Equal (0.07f, Result ().level [1].transform.position.y);
		Do ("click 830 220", "wait 5.2", "enter Desty", "wait 1");
		Assert.True (Result ().rateBtn.gameObject.activeInHierarchy);
		// After Level4 the rate button shows and its click asks OpenURL.
		Assert.Contains ("OpenURL market://details", Output (RateMe));
		Do (ResultPlay, "wait 1", ResultHome);
		Assert.NotNull (GameObject.Find ("MenuManager"));
	}
}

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
	const string MenuPlay = "click 650 520", MenuBack = "click 250 520", Level1 = "click 250 220", Level2 = "click 450 220";

	public GameTests ()
	{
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
		return GameObject.Find (name).GetComponent<T> ();
	}

	static void PlayLevel1 ()
	{
		Do ("wait 1", MenuPlay, "wait 1", Level1, "wait 3.2");
	}

	[Fact]
	public void FirstLaunchLocksLevels2To10OnlyOnce ()
	{
		Do ("wait 0.1");
		for (int i = 2; i <= 10; i++)
			Assert.Equal ("true", PlayerPrefs.GetString ("isLockLevel" + i));
		PlayerPrefs.SetString ("isLockLevel2", "false");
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
		Assert.Equal (0, PlayerPrefs.GetInt ("Level"));
		Do (MenuBack, "wait 1");
		Assert.Equal ("PLAY", menu.playText.text);
		Assert.Equal (0.444f, menu.PlayGui.transform.position.x);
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
		new GameObject ("MoreGameP");
		Assert.DoesNotContain ("ShowLeaderBoard", Output ("click 600 200"));
	}

	[Fact]
	public void LoadingScreenStaysUntilTheLevelHasLoaded ()
	{
		Do ("wait 1", MenuPlay, "wait 1", Level1, "wait 0.1");
		Assert.NotNull (GameObject.Find ("Player"));
		Assert.Null (GameObject.Find ("PlayerPos"));
		Do ("wait 2.8");
		Assert.NotNull (GameObject.Find ("Loading"));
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
		Assert.Null (GameObject.Find ("GameManager"));
		Do ("wait 3");
		Assert.NotNull (GameObject.Find ("GameManager"));
	}

	[Fact]
	public void PlayerRidesTheLiftOnlyWhileOnIt ()
	{
		PlayLevel1 ();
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
		Do ("wait 1", "click 200 260");
		Assert.Equal ("Sound OFF", Get<GUIText> ("soundText").text);
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal ("Off", PlayerPrefs.GetString ("Sound"));
		Program.Boot ();
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal ("Sound OFF", Get<GUIText> ("soundText").text);
	}
}

// The host's part, played here as Unity's player would: it builds each scene's objects from a table,
// registers the resources, loads "Menu", then runs frames by the commands typed on standard input.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds no state of its own: Boot and Run work only through the engine's static tables, Input,
/// Time and PlayerPrefs, so GameTests can call them directly just as the command loop does.
/// </summary>
public static class Program
{
	/// <summary>
	/// Printed at start and for an empty or unknown command word; Run matches the words
	/// case-sensitively.
	/// </summary>
	const string Help = "commands: click X Y, key NAME, wait S, enter NAME, exit NAME, move NAME X Y Z, show, prefs";

	/// <summary>
	/// Reads commands until standard input ends, echoing each with "&gt; " so a transcript shows
	/// every command just before its output.
	/// </summary>
	public static void Main ()
	{
		Boot ();
		Console.WriteLine (Help);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			try {
				Run (line);
			} catch (Exception e) {
				// Script methods run through Engine.Call's MethodInfo.Invoke, which wraps their
				// exceptions in a TargetInvocationException, so the inner message is printed;
				// parse errors and missing words arrive unwrapped and the loop goes on.
				Console.WriteLine ("Error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	/// <summary>
	/// A new start of the game: the engine emptied, the scene table and resources filled, "Menu"
	/// loaded. PlayerPrefs are kept.
	/// </summary>
	public static void Boot ()
	{
		// Set before anything parses or prints, so "0.5" parses as a half and Show writes
		// positions with a dot whatever the machine's locale is.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Clears the previous scenes, resources and objects, so a second Boot, as the tests make,
		// starts without the old run's objects; PlayerPrefs survive it.
		Engine.Reset ();
		Engine.Scenes ["Menu"] = Menu;
		Engine.Scenes ["Loading"] = LoadingScreen;
		// Level1 to Level10 all share one builder, so every level scene gets the same placeholder
		// layout.
		for (int i = 1; i <= 10; i++)
			Engine.Scenes ["Level" + i] = Level;
		Engine.Scenes ["LevelStatus"] = LevelStatus;
		Engine.Resource ("ButtonClick", new AudioClip ());
		// A prefab's lambda runs on every Instantiate copy, not now; here it tags the copy and
		// gives it the Collider that the enter and exit commands send.
		Engine.Prefab ("Player", g => {
			g.tag = "Player";
			g.AddComponent<Collider> ();
		});
		Engine.Prefab ("MazeUp", g => g.AddComponent<OnMazeLift> ());
		Engine.Prefab ("Destination", g => g.AddComponent<OnDestination> ());
		Engine.Prefab ("DiamondRed", g => g.AddComponent<OnDiamond> ());
		Engine.Prefab ("DiamondBlue", g => g.AddComponent<OnDiamond> ());
		Engine.Prefab ("GameManager", g => {
			g.AddComponent<GameManager> ();
			// A child, so that it starts once the GameManager it looks up exists.
			GameObject fail = new GameObject ("FailTrigger");
			// Parented before it is placed, so the offset is taken from the new copy: if the copy
			// is then placed by the three-argument Instantiate, which sets position after the
			// builder, a GameManager at (2, 1, 0) has its trigger at (2, -4, 0).
			fail.transform.parent = g.transform;
			fail.transform.position = new Vector3 (0, -5, 0);
			fail.AddComponent<OnTriggerFail> ();
		});
		Engine.Prefab ("PausePage", PausePage);
		// LoadLevel only records the request; this first frame has no behaviours yet, so it just
		// builds Menu at its end. The menu scripts' Awake has run when Boot returns, their Start
		// only at the next frame.
		Application.LoadLevel ("Menu");
		Engine.Frame ();
	}

	public static void Run (string line)
	{
		// Empty parts are dropped, so runs of spaces are fine and a blank line gives no words,
		// which falls to the help text; a missing argument makes w [n] throw, which Main reports.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.Length == 0 ? "" : w [0]) {
		case "click":
			// Pixel coordinates on the engine's fixed 1280 by 800 screen; the button is down for
			// exactly one frame.
			Engine.Click (float.Parse (w [1]), float.Parse (w [2]));
			break;
		case "key":
			// The name must match a KeyCode member exactly, such as Escape; anything else throws
			// and Main prints the error.
			Engine.Key (Enum.Parse<KeyCode> (w [1]));
			break;
		case "wait":
			// Runs round(S / 0.02) frames: wait 1 is 50 frames, wait 3.2 is 160.
			Engine.Wait (float.Parse (w [1]));
			break;
		case "enter":
		case "exit":
			// Both lookups see only active objects: the player by tag, the target by exact name,
			// the first match among duplicates.
			GameObject player = GameObject.FindWithTag ("Player");
			GameObject target = GameObject.Find (w [1]);
			if (player == null || target == null) {
				Console.WriteLine ("no player or no " + w [1] + " here");
				break;
			}
			// Calls the target's handlers directly, as physics would on contact, with the player's
			// Collider; the frame after it lets a Destroy or LoadLevel asked by the handler take
			// effect.
			target.SendMessage (w [0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", player.GetComponent<Collider> ());
			Engine.Frame ();
			break;
		case "move":
			// Sets a world position without running a frame; children keep their offsets and move
			// along. Find gives null for an unknown or inactive name, so .transform throws and
			// Main reports it.
			GameObject.Find (w [1]).transform.position = new Vector3 (float.Parse (w [2]), float.Parse (w [3]), float.Parse (w [4]));
			break;
		case "show":
			Show ();
			break;
		case "prefs":
			// Listed in key order, as the engine keeps the prefs sorted.
			foreach (var pref in Engine.Prefs)
				Console.WriteLine (pref.Key + " = " + pref.Value);
			break;
		default:
			Console.WriteLine (Help);
			break;
		}
	}

	/// <summary>
	/// One line per active object in creation order: name and world position, then for a GUI
	/// texture or text its screen rectangle and its texture name or quoted text.
	/// </summary>
	static void Show ()
	{
		foreach (GameObject o in Engine.Objects) {
			Vector3 p = o.transform.position;
			string line = string.Format ("{0} ({1:0.###}, {2:0.###}, {3:0.###})", o.name, p.x, p.y, p.z);
			GUITexture texture = o.GetComponent<GUITexture> ();
			GUIText text = o.GetComponent<GUIText> ();
			if (texture != null)
				line += Rect (texture.GetScreenRect ()) + " " + (texture.texture ? texture.texture.name : "-");
			if (text != null)
				line += Rect (text.GetScreenRect ()) + " \"" + text.text + "\"";
			Console.WriteLine (line);
		}
		Console.WriteLine ("timeScale " + Time.timeScale + " volume " + AudioListener.volume);
	}

	static string Rect (Rect r)
	{
		// Whole pixels: a rect at x 568.32 prints as 568.
		return string.Format (" rect {0:0} {1:0} {2:0} {3:0}", r.x, r.y, r.width, r.height);
	}

	/// <summary>
	/// -0.5 puts the play button left of the screen (-640 px on the 1280 px width); the tests see
	/// it at 0.444 a second later.
	/// </summary>
	static void Menu ()
	{
		// AddComponent has already run MenuManager's Awake, before Fill gives it its fields; its
		// Start comes at the next frame, when they are set.
		MenuManager m = Scene (new GameObject ("MenuManager").AddComponent<MenuManager> ());
		Buttons (m.level, m.levelText, m.normalBtnTexture);
		Children (m.playText, m.PlayGui, m.soundText, m.soundGui, m.leadText, m.leaderGui, m.achText, m.achGui);
		// The sound switch sits on the sound text's own object; its own fields are filled at the
		// scene root, as no holder is given.
		Fill (m.soundText.gameObject.AddComponent<SoundOnOff> (), null);
		m.leadText.text = "LEADERBOARD";
		m.achText.text = "ACHIEVEMENTS";
		At (m.PlayGui, -0.5f, 0.45f);
		At (m.SelectLevelText, 0.3f, 0.8f);
		At (m.moreGame, 0.85f, 0.85f);
	}

	static void LoadingScreen ()
	{
		GameObject holder = new GameObject ("Loading");
		// Every Loading field's object is made a child of the holder, so finding or removing
		// "Loading" covers the whole screen.
		Loading l = Fill (holder.AddComponent<Loading> (), holder.transform);
		new GameObject ("Main Camera").tag = "MainCamera";
		l.LoadingText.text = "Loading";
		At (l.LoadingText, 0.42f, 0.3f);
	}

	static void Level ()
	{
		new GameObject ("Main Camera").tag = "MainCamera";
		new GameObject ("LevelLoader").AddComponent<LevelLoader> ();
		// One object per entry, so three DiamondRed and two DiamondBlue exist, laid in a row at x
		// = 2i, y = 1: PlayerPos at (0, 1, 0), Destination at (18, 1, 0), Obs1 at (22, 1, 0).
		string[] placeholders = { "PlayerPos", "DiamondRed", "DiamondRed", "DiamondRed", "DiamondBlue", "DiamondBlue",
			"maze", "fence", "ColliderCube", "Destination", "MazeUp", "Obs1" };
		for (int i = 0; i < placeholders.Length; i++)
			new GameObject (placeholders [i]).transform.position = new Vector3 (i * 2, 1, 0);
	}

	static void LevelStatus ()
	{
		LevelFail f = Scene (new GameObject ("LevelFail").AddComponent<LevelFail> ());
		Buttons (f.level, f.levelText, f.normalBtnTexture);
		Children (f.playText, f.PlayGui, f.soundText, f.soundGui, f.leadText, f.leaderGui, f.achText, f.achGui, f.rateTextBtn, f.rateBtn);
		Fill (f.soundText.gameObject.AddComponent<SoundOnOff> (), null);
		f.leadText.text = "LEADERBOARD";
		f.achText.text = "ACHIEVEMENTS";
		f.rateTextBtn.text = "RATE";
		f.rateText.text = "Like the game? Rate it";
		At (f.PlayGui, -0.5f, 0.3f);
		At (f.SelectLevelText, 0.3f, 0.8f);
		At (f.moregameGUi, 0.85f, 0.88f);
		At (f.rateBtn, 0.02f, 0.55f);
		At (f.rateText, 0.02f, 0.8f);
		// Result banners and the rate pieces start inactive: Find skips them and their behaviours
		// get no Start or Update until something shows them.
		foreach (GameObject banner in new [] { f.levelComObj, f.levelFailObj, f.levelWinObj, f.rateBtn.gameObject, f.rateText.gameObject })
			banner.SetActive (false);
	}

	static void PausePage (GameObject page)
	{
		// The page's pieces become its children, so removing the page object removes them all.
		PausePage p = Fill (page.AddComponent<PausePage> (), page.transform);
		Children (p.homeText, p.homeBtn, p.soundText, p.SoundBtn, p.retryText, p.RetryBtn);
		Fill (p.soundText.gameObject.AddComponent<SoundOnOff> (), null);
		p.homeText.text = "HOME";
		p.retryText.text = "RETRY";
		At (p.boxGui, 0.3f, 0.3f);
		At (p.homeBtn, 0.05f, 0.6f);
		At (p.RetryBtn, 0.37f, 0.6f);
		At (p.SoundBtn, 0.69f, 0.6f);
		At (p.closeBtn, 0.9f, 0.9f);
	}

	/// <summary>
	/// A menu-like scene: its script's fields filled, a camera and the ad and more-games services.
	/// </summary>
	static T Scene<T> (T script) where T : MonoBehaviour
	{
		new GameObject ("Main Camera").tag = "MainCamera";
		new GameObject ("AdController").AddComponent<AdController> ();
		new GameObject ("MoreGame").AddComponent<MoreGameAction> ();
		return Fill (script, null);
	}

	/// <summary>
	/// Gives each public GUITexture, GUIText, GameObject and Texture field a new object, and each
	/// array of them 11; the new objects go under holder where one is given.
	/// </summary>
	static T Fill<T> (T script, Transform holder) where T : MonoBehaviour
	{
		// Only public instance fields declared on T itself; inherited ones stay unset. A field
		// type other than GUITexture, GUIText or Texture receives a plain GameObject.
		foreach (FieldInfo field in typeof(T).GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
			if (!field.FieldType.IsArray) {
				field.SetValue (script, New (field.FieldType, field.Name, holder));
				continue;
			}
			// Arrays get 11 items named by field and index, level0 to level10; the tests read
			// level [1] for Level1 and level [2] for Level2.
			Array items = Array.CreateInstance (field.FieldType.GetElementType (), 11);
			for (int i = 0; i < items.Length; i++)
				items.SetValue (New (field.FieldType.GetElementType (), field.Name + i, holder), i);
			field.SetValue (script, items);
		}
		return script;
	}

	static object New (Type type, string name, Transform holder)
	{
		// A texture is only a name; lockTexture is named ButtonLock, the name the tests compare to
		// tell a locked level button.
		if (type == typeof(Texture))
			return new Texture { name = name == "lockTexture" ? "ButtonLock" : name };
		GameObject o = new GameObject (name);
		// A null holder leaves the object at the root, where the next scene load removes it.
		o.transform.parent = holder;
		if (type == typeof(GUITexture))
			return o.AddComponent<GUITexture> ();
		if (type == typeof(GUIText))
			return o.AddComponent<GUIText> ();
		return o;
	}

	static void Buttons (GUITexture[] level, GUIText[] levelText, Texture normal)
	{
		// Every button starts with the normal texture; levelText must be at least as long as
		// level.
		for (int i = 0; i < level.Length; i++) {
			level [i].texture = normal;
			Children (levelText [i], level [i]);
		}
	}

	/// <summary>
	/// Makes each text, given before its button, a child of that button, so that it moves with it.
	/// </summary>
	static void Children (params Component[] textsAndButtons)
	{
		// Pairs go (text, button); an odd last element is skipped. The text keeps its world
		// position when parented, then follows the button.
		for (int i = 0; i + 1 < textsAndButtons.Length; i += 2)
			textsAndButtons [i].transform.parent = textsAndButtons [i + 1].transform;
	}

	static void At (Component element, float x, float y)
	{
		// Viewport fractions, as the GUI rects multiply x by 1280 and y by 800: (0.3, 0.8) lands
		// at 384, 640 px.
		element.transform.position = new Vector3 (x, y, 1);
	}
}

// A plain stand-in for the Unity engine, which is not on these machines: only the members that the
// scripts in src/ call, plus Engine, the little that the host example needs to build scenes, run
// frames and press the mouse and keys. Nothing is drawn and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o)
		{
			return o != null && !o.destroyed;
		}

		public override string ToString ()
		{
			// Unlike Unity, whose ToString gives the name followed by the type in parentheses,
			// this gives the bare name.
			return name;
		}

		public static void Destroy (Object obj)
		{
			Engine.doomed.Add (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			((target as Component)?.gameObject ?? (GameObject)target).kept = true;
		}

		/// <summary>
		/// A prefab's copy is a new live object; its builder, where the example registered one,
		/// gives it its components and children.
		/// </summary>
		public static Object Instantiate (Object original)
		{
			// Unlike Unity, which copies the original's components and children, this makes a
			// fresh object named with "(Clone)" and runs the registered builder; an original
			// without one gives a bare object.
			GameObject copy = new GameObject (original.name + "(Clone)");
			(original as GameObject)?.build?.Invoke (copy);
			return copy;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Instantiate (original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public override string ToString ()
		{
			return gameObject.name;
		}
	}

	/// <summary>
	/// A child's position is its parent's plus its own offset; rotation and scale are only kept.
	/// </summary>
	public class Transform : Component
	{
		Vector3 offset;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Quaternion rotation;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			get {
				if (parentTransform == null)
					return offset;
				Vector3 p = parentTransform.position;
				// Only offsets add up: unlike Unity, a parent's rotation and scale do not affect
				// the child's position.
				return new Vector3 (p.x + offset.x, p.y + offset.y, p.z + offset.z);
			}
			set {
				Vector3 p = parentTransform == null ? new Vector3 (0, 0, 0) : parentTransform.position;
				offset = new Vector3 (value.x - p.x, value.y - p.y, value.z - p.z);
			}
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = world;
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal Action<GameObject> build;
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";

		public Transform transform { get; }

		public GameObject (string name) : this (name, true)
		{
		}

		internal GameObject (string name, bool live)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			if (live)
				Engine.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			active = value;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			if (component is MonoBehaviour behaviour) {
				Engine.behaviours.Add (behaviour);
				if (activeInHierarchy)
					Engine.Call (behaviour, "Awake");
			}
			return component;
		}

		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindWithTag (string tag)
		{
			return Engine.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
		}

		public void SendMessage (string methodName, object value = null)
		{
			bool received = false;
			foreach (Component component in components.ToArray ())
				received |= Engine.Call (component, methodName, value);
			if (!received)
				Console.WriteLine ("Error: SendMessage " + methodName + " has no receiver!");
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add (new Engine.Timer { owner = this, method = methodName, due = Engine.clock + time });
		}

		public void StartCoroutine (string methodName)
		{
			IEnumerator routine = (IEnumerator)GetType ().GetMethod (methodName, Engine.Any).Invoke (this, null);
			Engine.Resume (new Engine.Timer { owner = this, routine = routine });
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Quaternion
	{
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains (Vector3 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public class Texture : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Collider : Component
	{
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;
		public Texture texture;

		public Rect GetScreenRect ()
		{
			Vector3 p = transform.position;
			return new Rect (p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class GUIText : Component
	{
		public string text = "";
		public int fontSize;
		public Vector2 pixelOffset;

		public Rect GetScreenRect ()
		{
			Vector3 p = transform.position;
			// Unity measures text with its font; this estimates 0.6 × fontSize per character and
			// fontSize high, so "PLAY" at size 40 is 96 by 40 px.
			return new Rect (p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y, text.Length * 0.6f * fontSize, fontSize);
		}
	}

	public static class AudioSource
	{
		/// <summary>
		/// Plays nothing, where Unity plays the clip at that point.
		/// </summary>
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position)
		{
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held in memory only, unlike Unity, which writes PlayerPrefs to storage; keys are kept
		/// sorted here.
		/// </summary>
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object> ();

		public static int GetInt (string key)
		{
			return values.TryGetValue (key, out object v) && v is int i ? i : 0;
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
		}

		public static string GetString (string key)
		{
			return values.TryGetValue (key, out object v) && v is string s ? s : "";
		}

		public static void SetString (string key, string value)
		{
			values [key] = value;
		}

		public static void DeleteAll ()
		{
			values.Clear ();
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message == null ? "Null" : message.ToString ());
		}
	}

	public static class Application
	{
		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadLevel (string name)
		{
			Engine.nextScene = name;
		}

		public static void OpenURL (string url)
		{
			// Only prints the URL, where Unity opens it.
			Console.WriteLine ("OpenURL " + url);
		}
	}

	public static class Resources
	{
		/// <summary>
		/// The art is not here: a name the example did not register gives a blank placeholder.
		/// </summary>
		public static Object Load (string path)
		{
			// Unlike Unity, which gives null for a path it cannot load, an unregistered name gives
			// a new GameObject of that name that is not in the scene.
			return Engine.resources.TryGetValue (path, out Object asset) ? asset : new GameObject (path, false);
		}
	}

	public static class Screen
	{
		public static int width {
			// Fixed at 1280 by 800, where Unity reports the real screen size.
			get { return 1280; }
		}

		public static int height {
			get { return 800; }
		}
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool mouseDown;
		internal static KeyCode keyDown;

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return key == keyDown;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;

		public static float deltaTime {
			// Every frame counts as 0.02 s, where Unity measures real frame time; timeScale 0
			// still gives 0.
			get { return Engine.FrameTime * timeScale; }
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The host's side of the stand-in: the scene table, the registered resources and the frame loop.
	/// </summary>
	public static class Engine
	{
		internal const float FrameTime = 0.02f;
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public double due;
		}

		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action> ();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object> ();
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static readonly List<Timer> invokes = new List<Timer> ();
		internal static readonly List<Timer> routines = new List<Timer> ();
		internal static readonly List<Object> doomed = new List<Object> ();
		internal static double clock;
		internal static string nextScene;

		/// <summary>
		/// Every live object that is active in the hierarchy.
		/// </summary>
		public static IEnumerable<GameObject> Objects {
			get { return objects.Where (o => o.activeInHierarchy).ToArray (); }
		}

		public static IEnumerable<KeyValuePair<string, object>> Prefs {
			get { return PlayerPrefs.values; }
		}

		/// <summary>
		/// Empties the scene table, the resources and the scene, as a new start of the player does;
		/// PlayerPrefs are kept, as on a device.
		/// </summary>
		public static void Reset ()
		{
			Scenes.Clear ();
			resources.Clear ();
			objects.Clear ();
			behaviours.Clear ();
			invokes.Clear ();
			routines.Clear ();
			doomed.Clear ();
			clock = 0;
			nextScene = null;
			Time.timeScale = 1;
			AudioListener.volume = 1;
		}

		public static void Resource (string name, Object asset)
		{
			asset.name = name;
			resources [name] = asset;
		}

		/// <summary>
		/// Registers a prefab: Instantiate runs build on each new copy.
		/// </summary>
		public static void Prefab (string name, Action<GameObject> build)
		{
			Resource (name, new GameObject (name, false) { build = build });
		}

		public static void Click (float x, float y)
		{
			Input.mousePosition = new Vector3 (x, y, 0);
			Input.mouseDown = true;
			Frame ();
			Input.mouseDown = false;
		}

		public static void Key (KeyCode key)
		{
			Input.keyDown = key;
			Frame ();
			Input.keyDown = KeyCode.None;
		}

		public static void Wait (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds / FrameTime); i++)
				Frame ();
		}

		/// <summary>
		/// One frame: Start for new behaviours, Update for all on active objects, the invokes and
		/// coroutines that are due on scaled time, then the destroys and a requested scene load.
		/// </summary>
		public static void Frame ()
		{
			clock += Time.deltaTime;
			MonoBehaviour[] running = behaviours.Where (b => b.gameObject.activeInHierarchy).ToArray ();
			foreach (MonoBehaviour behaviour in running.Where (b => !b.started)) {
				behaviour.started = true;
				Call (behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in running)
				Call (behaviour, "Update");
			foreach (Timer timer in invokes.Where (Due).OrderBy (t => t.due).ToArray ()) {
				invokes.Remove (timer);
				if (!timer.owner.destroyed)
					Call (timer.owner, timer.method);
			}
			foreach (Timer timer in routines.Where (Due).ToArray ()) {
				routines.Remove (timer);
				if (!timer.owner.destroyed)
					Resume (timer);
			}
			foreach (Object obj in doomed.ToArray ())
				Kill (obj);
			doomed.Clear ();
			if (nextScene != null)
				LoadScene ();
		}

		static bool Due (Timer timer)
		{
			return timer.due <= clock + 1e-6;
		}

		internal static void Resume (Timer timer)
		{
			if (timer.routine.MoveNext ()) {
				timer.due = clock + ((timer.routine.Current as WaitForSeconds)?.seconds ?? 0);
				routines.Add (timer);
			}
		}

		static void LoadScene ()
		{
			string name = nextScene;
			nextScene = null;
			if (!Scenes.TryGetValue (name, out Action build)) {
				Console.WriteLine ("Error: Level '" + name + "' couldn't be loaded because it is not in the scene table");
				return;
			}
			foreach (GameObject root in objects.Where (o => o.transform.parent == null && !o.kept).ToArray ())
				Kill (root);
			build ();
		}

		static void Kill (Object obj)
		{
			obj.destroyed = true;
			if (obj is GameObject gameObject) {
				objects.Remove (gameObject);
				foreach (Component component in gameObject.components)
					component.destroyed = true;
				foreach (Transform child in gameObject.transform.children.ToArray ())
					Kill (child.gameObject);
				behaviours.RemoveAll (b => b.gameObject == gameObject);
			} else if (obj is Component component) {
				component.gameObject.components.Remove (component);
				behaviours.Remove (component as MonoBehaviour);
			}
		}

		/// <summary>
		/// Calls the method of that name, whatever its access; false when the target has none.
		/// </summary>
		internal static bool Call (object target, string methodName, object value = null)
		{
			MethodInfo method = target.GetType ().GetMethod (methodName, Any);
			if (method == null)
				return false;
			method.Invoke (target, method.GetParameters ().Length == 0 ? null : new [] { value });
			return true;
		}
	}
}

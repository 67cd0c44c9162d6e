// A small working replacement for the iTween tween asset, which is not on these machines: the two
// members the scripts call. MoveTo adds one of these to the object; each frame it moves the object
// on scaled time with a spring ease, then settles it exactly on the target and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	Vector3 from;
	float elapsed;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash [args [i]] = args [i + 1];
		return hash;
	}

	/// <summary>
	/// A new move replaces one still running on the same object.
	/// </summary>
	public static void MoveTo (GameObject target, Hashtable args)
	{
		iTween running = target.GetComponent<iTween> ();
		if (running)
			Destroy (running);
		target.AddComponent<iTween> ().args = args;
	}

	float Get (string key, float fallback)
	{
		return args.ContainsKey (key) ? Convert.ToSingle (args [key]) : fallback;
	}

	void Start ()
	{
		from = transform.position;
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		float duration = Get ("time", 1);
		float t = Math.Min (1, Math.Max (0, (elapsed - Get ("delay", 0)) / duration));
		// Spring: rises past the target, swings back and settles on it at t = 1.
		float s = t >= 1 ? 1 : 1 - (float)(Math.Pow (1 - t, 2) * Math.Cos (2.5 * Math.PI * t));
		transform.position = new Vector3 (from.x + (Get ("x", from.x) - from.x) * s, from.y + (Get ("y", from.y) - from.y) * s, from.z);
		if (t >= 1)
			Destroy (this);
	}
}

/*
 * Toggles all game audio through AudioListener.volume, stores the choice in the "Sound" pref and
 * shows it on this object's GUIText. Awake and Start both set the default and apply the saved
 * state. Each frame, a click on the label flips it.
 */
using UnityEngine;

public class SoundOnOff : MonoBehaviour
{
	public Texture onTexture;
	public Texture OffTexture;
	
	
	// Use this for initialization
	void Awake ()
	{
		FirstTimeSoundOn ();
		CheckSound ();
	}
	
	void Start ()
	{
		FirstTimeSoundOn ();
		CheckSound ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (this.transform.GetComponent<GUIText>().GetScreenRect().Contains (Input.mousePosition) && Input.GetMouseButtonDown (0)) {
			SwitchSound ();
		}
	}
	
	void FirstTimeSoundOn ()
	{
		// A missing key reads as 0, so sound starts on the first time only.
		if (PlayerPrefs.GetInt ("OneTimeSoundCheck") == 0)
		{
			Debug.Log ("SoundOn");
			PlayerPrefs.SetString ("Sound", "On");
			PlayerPrefs.SetInt ("OneTimeSoundCheck", 1);
			AudioListener.volume = 1;
			
		}
	}
	
	void CheckSound ()
	{
		// Any value other than "On", including a missing key, counts as off.
		if (PlayerPrefs.GetString ("Sound") != "On") {
			AudioListener.volume = 0;
			this.transform.GetComponent<GUIText>().text = "Sound OFF";
		} else 
		{
			AudioListener.volume = 1;
			this.transform.GetComponent<GUIText>().text = "Sound ON";
			
		}
	}
	
	void SwitchSound ()
	{
		if (PlayerPrefs.GetString ("Sound") != "On") {
			Debug.Log ("On");
			PlayerPrefs.SetString ("Sound", "On");
			AudioListener.volume = 1;
			this.transform.GetComponent<GUIText>().text = "Sound ON";
		} else {
			AudioListener.volume = 0;
			PlayerPrefs.SetString ("Sound", "Off");
			this.transform.GetComponent<GUIText>().text = "Sound OFF";
			Debug.Log ("Off");
		}
		
	}
}

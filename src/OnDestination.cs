using UnityEngine;

public class OnDestination : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
		Debug.Log ("Level Completed " );
		PlayerPrefs.SetString("LevelStatus","LCom");
		Application.LoadLevel("LevelStatus");
			// Application.LoadLevel takes effect after this frame, so the unlock still runs. It
			// unlocks the saved Level + 1.
			UnlockNextlevel();
		}
	}
	
	void UnlockNextlevel()
	{
		int i = PlayerPrefs.GetInt("Level") + 1;
		PlayerPrefs.SetString("isLockLevel" + i.ToString(),"false");
	}
}

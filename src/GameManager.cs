using UnityEngine;

/// <summary>
/// Sits on the "GameManager" prefab, which LevelLoader places once the level has loaded.
/// </summary>
public class GameManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The result screen counts only the gems picked up in this level.
		PlayerPrefs.SetInt("RedDia",0);
		PlayerPrefs.SetInt("BlueDia",0);
	}
	
	// Update is called once per frame
	void Update () {
		// The back key pauses play and opens the pause page, whose buttons set timeScale back.
		if(Input.GetKeyDown(KeyCode.Escape) && GameObject.Find("PausePage") == null)
		{
			Time.timeScale = 0;
			GameObject Object = Instantiate(Resources.Load ("PausePage")) as GameObject;
			Object.name="PausePage";
		}
	}
	
	/// <summary>
	/// OnTriggerFail sends this when the player falls on a fail trigger, and saves "LFail" after.
	/// </summary>
	void LevelFailByTime()
	{
		Debug.Log ("Level Failed");
		Application.LoadLevel("LevelStatus");
	}
}

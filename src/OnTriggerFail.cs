using UnityEngine;

public class OnTriggerFail : MonoBehaviour {
	 /// <summary>
	 /// This is set only if a GameManager object was found in Start.
	 /// </summary>
	 GameObject GameM;
	// Use this for initialization
	void Start () {
		
		if(GameObject.Find("GameManager"))
		{
			GameM = GameObject.Find("GameManager");
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
		GameM.SendMessage("LevelFailByTime");
		
		PlayerPrefs.SetString("LevelStatus","LFail");
		}
	}
}

using UnityEngine;

public class OnDiamond : MonoBehaviour {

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
			// LevelLoader names the red gems "NewDiamondR" and the blue ones "NewDiamondB".
			if(gameObject.name == "NewDiamondR")
			{
				PlayerPrefs.SetInt("RedDia",PlayerPrefs.GetInt("RedDia") + 1);
			}
			else if(gameObject.name == "NewDiamondB")
			{
				PlayerPrefs.SetInt("BlueDia",PlayerPrefs.GetInt("BlueDia") + 1);
			}
			Destroy(gameObject);
		}
	}
}

using UnityEngine;

public class OnMazeLift : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "Player") {
			
			Debug.Log (col.transform.parent);
			
			// Parenting the player to the lift makes it move along with the lift.
			col.transform.parent = this.transform;
			Debug.Log ("player Has Enter");
			
		}
	}
	
	void OnTriggerExit (Collider col)
	{
		if (col.gameObject.tag == "Player") {

			Debug.Log("Exiting");
			// Returns the player to the scene root once it leaves the lift.
			col.transform.parent = null;
		}
		
	}
	
}

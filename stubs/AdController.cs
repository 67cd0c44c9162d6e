// A plain stand-in for the ad and leaderboard service, which is not on these machines: it only logs
// what was asked of it.
using UnityEngine;

public class AdController : MonoBehaviour
{
	void ShowLeaderBoard ()
	{
		Debug.Log ("AdController: ShowLeaderBoard");
	}

	void ShowAchievement ()
	{
		Debug.Log ("AdController: ShowAchievement");
	}

	void LoadJAdFullScreen ()
	{
		Debug.Log ("AdController: LoadJAdFullScreen");
	}
}

// A plain stand-in for the more-games service, which is not on these machines: it logs the request,
// and no overlay opens, so ismoreGameShowing stays false.
using UnityEngine;

public class MoreGameAction : MonoBehaviour
{
	public static bool ismoreGameShowing;

	void OpenMoreGame ()
	{
		Debug.Log ("MoreGame: OpenMoreGame");
	}
}

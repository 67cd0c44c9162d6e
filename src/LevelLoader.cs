/*
 * Replaces named placeholder objects in the scene with fresh prefab copies from Resources for a
 * delay chosen by the saved "Level" preference, then spawns the GameManager prefab and removes
 * itself. Start picks the delay and schedules Loaded with Invoke. Until Loaded fires, Update runs
 * every replacement method each frame. Each method looks up a placeholder by name, instantiates
 * the matching prefab at its position and rotation, gives the copy a different name and destroys
 * the placeholder, so each placeholder is swapped only once.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {
	/// <summary>
	/// Static, so it keeps its value across scene loads and is shared by every instance; it is
	/// false from Start until Loaded runs.
	/// </summary>
	public static bool islevelLoaded ; 
	/// <summary>
	/// Delay in seconds before Loaded runs; LoadLevelByTime sets it.
	/// </summary>
	float timeToLoadLevel ;
	// Use this for initialization
	void Start () {
		LoadLevelByTime();
		// Must follow LoadLevelByTime; otherwise the delay would still be 0 and Loaded would run
		// on the next frame, leaving no time for the replacement passes.
		Invoke ("Loaded", timeToLoadLevel);
		// Reset here because the static flag may still be true from an earlier level.
		islevelLoaded=false;
	}
	void LoadLevelByTime()
	{
		
		// GetInt returns 0 when the key is missing, which falls through to default. For example,
		// level 4 gives 5 seconds, while level 0 or 12 gives 7.
		switch(PlayerPrefs.GetInt("Level"))
		{
		case 1:
			timeToLoadLevel = 3;
			break;
		case 2:
			timeToLoadLevel =3;
			break;
		case 3:
			timeToLoadLevel = 6;
			break;
		case 4:
			timeToLoadLevel =5;
			break;
			
		case 5:
			timeToLoadLevel =6;
			break;
		case 6:
			timeToLoadLevel =6;
			break;
			
		case 7:
			timeToLoadLevel =6;
			break;
		case 8:
			timeToLoadLevel =7;
			break;
		case 9:
			timeToLoadLevel = 7;
			break;
		case 10:
			timeToLoadLevel =7;
			break;		
		default:
			timeToLoadLevel=7;
			break;
		}
	}
	/// <summary>
	/// Ends the loading window once the Invoke delay has passed.
	/// </summary>
	void Loaded()
	{
		LoadGameManager();
		// Destroy is deferred to the end of the frame, so the next line still runs. After this,
		// Update is no longer called and replacement stops.
		Destroy (gameObject);
		islevelLoaded = true;
	}
	void LoadGameManager()
	{
		// Resources.Load fetches the prefab by path name; the as-cast yields null if the result is
		// not a GameObject.
		GameObject Object = Instantiate(Resources.Load ("GameManager")) as GameObject;
		Object.transform.position =new Vector3 (0,0,0);
		// Instantiate names the copy with a "(Clone)" suffix, so it is renamed to the plain name.
		Object.name="GameManager";
	}
//[LevelLoading]------------------------------------------------------
	void LoadDiamondRed()
	{
		// If no object has this name, nothing happens. When several objects share the name, Find
		// returns one, so one is replaced per frame. Unlike the other swaps, this copy keeps the
		// prefab's own scale instead of copying the placeholder's.
		if (GameObject.Find ("DiamondRed")) {
			GameObject oldObj =GameObject.Find("DiamondRed");
			GameObject Object = Instantiate (Resources.Load ("DiamondRed"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			// The new name must differ from the lookup name, or the copy would be found and
			// replaced again on every frame.
			Object.name="NewDiamondR";
			Destroy (oldObj);
		}
	}
	void LoadDiamondBlue()
	{
		if (GameObject.Find ("DiamondBlue")) {
			GameObject oldObj =GameObject.Find("DiamondBlue");
			GameObject Object = Instantiate (Resources.Load ("DiamondBlue"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="NewDiamondB";
			Destroy (oldObj);
		}
	}
	void LoadFenceFull()
	{
		// The lookup name "fence" differs from the prefab name "fenceFull".
		if (GameObject.Find ("fence")) {
			GameObject oldObj =GameObject.Find("fence");
			GameObject Object = Instantiate (Resources.Load ("fenceFull"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="FenceF";
			Destroy (oldObj);
		}
	}
	void LoadFenceHalf()
	{
		if (GameObject.Find ("fenceHalf")) {
			GameObject oldObj =GameObject.Find("fenceHalf");
			GameObject Object = Instantiate (Resources.Load ("fenceHalf"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="FenceH";
			Destroy (oldObj);
		}
	}
	void LoadMaze()
	{
		// Three independent placeholders; any of them may be absent from a level.
		if (GameObject.Find ("maze")) {
			GameObject oldObj =GameObject.Find("maze");
			GameObject Object = Instantiate (Resources.Load ("Maze"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="GroundMaze";
			Destroy (oldObj);
		}
		if (GameObject.Find ("maze3")) {
			GameObject oldObj =GameObject.Find("maze3");
			GameObject Object = Instantiate (Resources.Load ("Maze3"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="GroundMaze3R";
			Destroy (oldObj);
		}
		if (GameObject.Find ("mazeH1")) {
			GameObject oldObj =GameObject.Find("mazeH1");
			GameObject Object = Instantiate (Resources.Load ("mazeH1"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="mazeH1R";
			Destroy (oldObj);
		}
	}
	void LoadColliders()
	{
		// The copy takes the placeholder's scale, so the collider keeps the size set in the scene.
		if (GameObject.Find ("ColliderCube")) {
			GameObject oldObj =GameObject.Find("ColliderCube");
			GameObject Object = Instantiate (Resources.Load ("ColliderCube"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="ColliderCol";
			Destroy (oldObj);
		}
	}
	void LoadDestination()
	{
		if (GameObject.Find ("Destination")) {
			GameObject oldObj =GameObject.Find("Destination");
			GameObject Object = Instantiate (Resources.Load ("Destination"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="Desty";
			Destroy (oldObj);
		}
	}
	void LoadPlayer()
	{
		// A position marker is swapped for the Player prefab at its transform.
		if (GameObject.Find ("PlayerPos")) {
			GameObject oldObj =GameObject.Find("PlayerPos");
			GameObject Object = Instantiate (Resources.Load ("Player"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="Player";
			Destroy (oldObj);
		}
	}
	void LoadObstacal()
	{
		// Placeholders Obs1 to Obs8 map one to one onto prefabs Obstacal1 to Obstacal8; each check
		// is independent.
		if (GameObject.Find ("Obs1")) {
			GameObject oldObj =GameObject.Find("Obs1");
			GameObject Object = Instantiate (Resources.Load ("Obstacal1"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="Obstacal1";
			Destroy (oldObj);
		}
		if (GameObject.Find ("Obs2")) {
			GameObject oldObj =GameObject.Find("Obs2");
			GameObject Object = Instantiate (Resources.Load ("Obstacal2"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="Obstacal2";
			Destroy (oldObj);
		}
		if (GameObject.Find ("Obs3")) {
			GameObject oldObj =GameObject.Find("Obs3");
			GameObject Object = Instantiate (Resources.Load ("Obstacal3"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="Obstacal3";
			Destroy (oldObj);
		}
		if (GameObject.Find ("Obs4")) {
			GameObject oldObj =GameObject.Find("Obs4");
			GameObject Object = Instantiate (Resources.Load ("Obstacal4"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="Obstacal4";
			Destroy (oldObj);
		}
		if (GameObject.Find ("Obs5")) {
			GameObject oldObj =GameObject.Find("Obs5");
			GameObject Object = Instantiate (Resources.Load ("Obstacal5"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="Obstacal5";
			Destroy (oldObj);
		}
		if (GameObject.Find ("Obs6")) {
			GameObject oldObj =GameObject.Find("Obs6");
			GameObject Object = Instantiate (Resources.Load ("Obstacal6"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="Obstacal6";
			Destroy (oldObj);
		}
		if (GameObject.Find ("Obs7")) {
			GameObject oldObj =GameObject.Find("Obs7");
			GameObject Object = Instantiate (Resources.Load ("Obstacal7"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="Obstacal7";
			Destroy (oldObj);
		}
		if (GameObject.Find ("Obs8")) {
			GameObject oldObj =GameObject.Find("Obs8");
			GameObject Object = Instantiate (Resources.Load ("Obstacal8"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="Obstacal8";
			Destroy (oldObj);
		}
	}
	void LoadMazeLifts()
	{
		// The two lift placeholders are handled separately, with their own prefab and output
		// names.
		if (GameObject.Find ("MazeZMove")) {
			GameObject oldObj =GameObject.Find("MazeZMove");
			GameObject Object = Instantiate (Resources.Load ("MazeZMove"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="MazeZMoveR";
			Destroy (oldObj);
		}
		if (GameObject.Find ("MazeUp")) {
			GameObject oldObj =GameObject.Find("MazeUp");
			GameObject Object = Instantiate (Resources.Load ("MazeUp"), oldObj.transform.position,oldObj.transform.rotation) as GameObject;
			Object.transform.localScale=oldObj.transform.localScale;
			Object.name="MazeUpLift";
			Destroy (oldObj);
		}
	}
	//-----------------------------------------------------------------
	// Update is called once per frame
	void Update () {
		// Runs every frame until Loaded destroys this object. Once a placeholder has been
		// replaced, its lookup finds nothing and the call does no work.
		LoadDiamondRed();
		LoadDiamondBlue();
		LoadFenceFull();
		LoadFenceHalf();
		LoadMaze();
		LoadColliders();
		LoadObstacal();
		LoadDestination();
		LoadPlayer();
		LoadMazeLifts();
	}
}

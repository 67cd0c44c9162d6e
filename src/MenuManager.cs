/*
 * Drives the main menu. It scales GUITextures from a 1280x800 design size to the current screen,
 * slides the title and Play button in with iTween, and swaps between the main buttons and a
 * ten-button level grid. Start locks levels 2 to 10 once, then lays out and animates the menu.
 * Each frame ButtonClick tests mouse clicks, unless an overlay object or the more-games panel is
 * up. The Play label text, "PLAY" or "BACK", is the shared state that tells which view is showing.
 */
using UnityEngine;
using System;

public class MenuManager : MonoBehaviour {

	
	
	public GUITexture TitleGui;
	/// <summary>
	/// Viewport y of 1.5 is above the screen, so the TweenMenu tween can drop the title in to y
	/// 0.5.
	/// </summary>
	Vector3 titleGuiPos = new Vector3(0.2f,1.5f,2);
	
	
	public GUITexture PlayGui;
	public GUITexture bg;
	public GUITexture soundGui;
	public GUITexture leaderGui;
	public GUITexture achGui;
	public GUITexture moreGame;
	
	public GUIText playText;
	public GUIText soundText;
	public GUIText leadText;
	public GUIText achText;
	public GUIText SelectLevelText;

	/// <summary>
	/// DeTweenMenu multiplies these by 20 to push the bottom buttons off screen, and TweenMenu puts
	/// them back here.
	/// </summary>
	Vector3 soundPos = new Vector3(0.09f,0.12f,2);
	Vector3 leadPos = new Vector3(0.41f,0.12f,2);
	Vector3 achPos = new Vector3(0.72f,0.12f,2);
	
	/// <summary>
	/// Anchors for the first button of each grid row: level 1 goes on the upper row and level 6 on
	/// the lower row.
	/// </summary>
	Vector3 level15Pos = new Vector3(0.12f,0.07f,3);
	Vector3 level610Pos = new Vector3(0.12f,-0.11f,3);
	
	public  Texture lockTexture;
	public  Texture normalBtnTexture;
	
	/// <summary>
	/// Indexed by level number, and the loops start at 1. levelText must be at least as long as
	/// level.
	/// </summary>
	public GUITexture [] level;
	public GUIText[] levelText;
	
	/// <summary>
	/// Reference resolution for the sizes passed to GuiTextureSizer.
	/// </summary>
	float buildTexPageWidth = 1280f;
	float buildTexPageHeight = 800f;

    GameObject adController;
	// Use this for initialization
	void Start ()
	{
		GuiTextureSizer(moreGame,173,71);
        FindAdController();
		LevelLoader.islevelLoaded = false;
		OneTimeLockSystem ();
		SetMenu ();
		// SetMenu must run first, because it puts the title at the off-screen start this tween
		// animates from.
		TweenMenu ();

	}

    void FindAdController()
    {
        // adController stays null when no such object exists, and the leaderboard and achievement
        // clicks then do nothing.
        if (GameObject.Find("AdController"))
        {
            adController = GameObject.Find("AdController");
        
        }
    }
	void OneTimeLockSystem ()
	{
		// GetInt returns 0 for a missing key, so this runs only on the first launch, until the
		// flag below is stored.
		if(PlayerPrefs.GetInt("OneTimeLocks") == 0)
		{
			for(int i = 2;i <= 10 ; i++)
			{
				PlayerPrefs.SetString("isLockLevel" + i.ToString(),"true");
				
			}
			Debug.Log("Only One Time Lock Executed");
			PlayerPrefs.SetInt("OneTimeLocks",1);
		}
		
	}
	void SetMenu()
	{ 
		GuiTextureSizer(TitleGui,802,306);
		GuiTextureSizer(PlayGui,220,220);	
		GuiTextureSizer(soundGui,331.25f,157);
		GuiTextureSizer(leaderGui,331.25f,157);
		GuiTextureSizer(achGui,331.25f,157);
		bg.pixelInset = new Rect(0,0,Screen.width,Screen.height );
		TitleGui.transform.position = titleGuiPos;
		SelectLevelText.fontSize = Screen.width/20;
		playText.fontSize = Screen.width/22;
 		// Sizes are fractions of the screen. At 1920 pixels wide, the font becomes 1920/22 = 87 by
 		// integer division.
 		playText.pixelOffset = new Vector2(Screen.width*0.031f,Screen.height*0.24f);
	
		soundText.fontSize = Screen.width/22;
     	soundText.pixelOffset = new Vector2(Screen.width*0.031f,Screen.height*0.18f);
		
		leadText.fontSize = Screen.width/28;
     	leadText.pixelOffset = new Vector2(Screen.width*0.04f,Screen.height*0.18f);
		
		achText.fontSize = Screen.width/28;
     	achText.pixelOffset = new Vector2(Screen.width*0.04f,Screen.height*0.18f);
		
		
	
	}
	
	/// <summary>
	/// Runs 0.35 s after Play is clicked. Buttons 1 to 5 form the upper row at x 0.12, 0.27, 0.42,
	/// 0.57 and 0.72. Each of buttons 7 to 10 sits 0.15 right of the button six indexes back, so
	/// button 7 is at 0.27, under button 2.
	/// </summary>
	void SetlevelSelection()
	{
			SelectLevelText.text = "SELECT  LEVEL";
			for(int i = 1 ; i < level.Length;i++)
			{
			GuiTextureSizer(level[i],220,220);
			levelText[i].fontSize = Screen.width/24;
			levelText[i].pixelOffset = new Vector2(Screen.width*0.031f,Screen.height*0.24f);
			// A two-digit label gets a smaller left offset.
			if(i == 10)
			{
				levelText[i].pixelOffset = new Vector2(Screen.width*0.025f,Screen.height*0.24f);
			}
			
			levelText[i].text = "  " + i.ToString();
		
			if(i == 1)
			{
				level[i].transform.position = level15Pos;
			}
			else if(i < 6)
			{
				level[i].transform.position = new Vector3(level[i-1].transform.position.x + 0.15f,.07f,3);
			}
			else if(i == 6)
			{
				level[i].transform.position = level610Pos;
			}
			else 
			{
				level[i].transform.position = new Vector3(level[i-6].transform.position.x + 0.15f,-.11f,3);
			}
			// Lock state is read again each time the grid is shown.
			CheckLock(i);
			}
		
	}
	/// <summary>
	/// Hides the grid by putting the row anchors at 20 times their positions, e.g. level 1 at (2.4,
	/// 1.4, 60). The other buttons chain off the anchors, so every button lands outside the
	/// viewport.
	/// </summary>
	void DeTweenLevelSelection()
	{
			SelectLevelText.text = string.Empty;
			for(int i = 1 ; i < level.Length;i++)
			{
			GuiTextureSizer(level[i],220,220);
			levelText[i].fontSize = Screen.width/22;
			levelText[i].pixelOffset = new Vector2(Screen.width*0.031f,Screen.height*0.24f);
			
			levelText[i].text = "  " + i.ToString();
		
			if(i == 1)
			{
				level[i].transform.position = level15Pos * 20;
			}
			else if(i < 6)
			{
				level[i].transform.position = new Vector3(level[i-1].transform.position.x + 0.15f,.07f,3);
			}
			else if(i == 6)
			{
				level[i].transform.position = level610Pos * 20;
			}
			else 
			{
				level[i].transform.position = new Vector3(level[i-6].transform.position.x + 0.15f,-.11f,3);
				
			}
		
			}
		
		
	}

	
	/// <summary>
	/// Level 1 is never locked. Any other level counts as locked only while its pref is exactly
	/// "true".
	/// </summary>
	void CheckLock(int i)
	{
		if(PlayerPrefs.GetString("isLockLevel" + i.ToString()) == "true" && i != 1 )
		{
			level[i].texture = lockTexture;
			levelText[i].text = string.Empty;
		}
		else
		{
			level[i].texture = normalBtnTexture;
			levelText[i].text =  "  " + i.ToString();
		}
		
		
	}
	
	
	/// <summary>
	/// Play slides to x 0.444 over 0.7 s after a 0.1 s delay, and the "PLAY" label marks the main
	/// view as active.
	/// </summary>
	void TweenMenu()
	{
		
		
	iTween.MoveTo(TitleGui.gameObject,iTween.Hash("y",0.5,"time",0.7f,"delay",0.1f,"easetype","spring"));
	iTween.MoveTo(PlayGui.gameObject,iTween.Hash("x",0.444,"time",0.7f,"delay",0.1f,"easetype","spring"));
		
		playText.text = "PLAY";
		
		leaderGui.transform.position = leadPos;
		achGui.transform.position = achPos;
		soundGui.transform.position = soundPos;
	}
	
	
	void DeTweenMenu()
	{
		
	soundGui.transform.position = soundPos * 20;
	leaderGui.transform.position = leadPos * 20;
	achGui.transform.position = achPos * 20;
		
	iTween.MoveTo(PlayGui.gameObject,iTween.Hash("x",0.12,"time",0.7f,"delay",0.1f,"easetype","spring"));
		
		playText.text = "BACK";
		
	}
	
	
	
	
	// Update is called once per frame
	void Update () {

        // Clicks are ignored while any of these named objects exists, so they don't fall through
        // an overlay.
        if ((GameObject.Find("LoginObj") == null) && (GameObject.Find("MoreGameP") ==  null )&& (GameObject.Find("ExitPage") ==  null ) &&!MoreGameAction.ismoreGameShowing )
        {
            ButtonClick();
        }
	
	}
	
	void ButtonClick()
	{
		
		
		// Only the upper half of the texture is hit-tested, since y moves up by half the height in
		// bottom-left screen coordinates. The x check waits until the Play tween is near 0.444.
		if(new Rect(PlayGui.GetScreenRect().x,PlayGui.GetScreenRect().y + PlayGui.GetScreenRect().height/2,PlayGui.GetScreenRect().width,PlayGui.GetScreenRect().height/2).Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
				if( playText.text == "PLAY")
				{
					if(this.PlayGui.transform.position.x >= 0.38f)
					{
						AudioSource.PlayClipAtPoint(Resources.Load("ButtonClick") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
		
						Invoke("SetlevelSelection",0.35f);
						DeTweenMenu();
						
					}
				}
			
		}
		
		// This runs in the same frame as the block above. After DeTweenMenu sets "BACK", the
		// button has not moved yet, so the x <= 0.15 check fails and one click can't switch views
		// twice.
		if(new Rect(PlayGui.GetScreenRect().x,PlayGui.GetScreenRect().y + PlayGui.GetScreenRect().height/2,PlayGui.GetScreenRect().width,PlayGui.GetScreenRect().height/2).Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
				if(playText.text == "BACK")
				{
					if(PlayGui.transform.position.x <= 0.15f)
					{
						AudioSource.PlayClipAtPoint(Resources.Load("ButtonClick") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
						TweenMenu();
						DeTweenLevelSelection();
						
						
					}
				}
			
		}
		
		if(new Rect(leaderGui.GetScreenRect().x,leaderGui.GetScreenRect().y + leaderGui.GetScreenRect().height/2,leaderGui.GetScreenRect().width,leaderGui.GetScreenRect().height/2).Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			
			if(adController)
				adController.SendMessage("ShowLeaderBoard");
		}
		
		if(new Rect(achGui.GetScreenRect().x,achGui.GetScreenRect().y + achGui.GetScreenRect().height/2,achGui.GetScreenRect().width,achGui.GetScreenRect().height/2).Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			
			if(adController)
				adController.SendMessage("ShowAchievement");
		}
		
		// Here the whole rect of moreGame is clickable.
		if(moreGame.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			if(GameObject.Find("MoreGame"))
			{
				GameObject.Find("MoreGame").SendMessage("OpenMoreGame");
			}
		}
		
		for(int i = 1; i < level.Length;i++)
		{
		
			// Locked buttons are skipped by texture name, so this test matches only a lock texture
			// whose asset is named "ButtonLock".
			if(level[i].texture.name != "ButtonLock")
			{
				if (new Rect (level [i].GetScreenRect ().x, level [i].GetScreenRect ().y + level [i].GetScreenRect ().height / 2, level [i].GetScreenRect ().width, level [i].GetScreenRect ().height / 2).Contains (Input.mousePosition) && Input.GetMouseButtonDown (0)) 
				{
					AudioSource.PlayClipAtPoint (Resources.Load("ButtonClick") as AudioClip, GameObject.FindWithTag ("MainCamera").transform.position);
					// The chosen level reaches the "Loading" scene through PlayerPrefs.
					PlayerPrefs.SetInt("Level",i);
					Application.LoadLevel("Loading");
				}
			}
			
		}
	
	
	}
	
	/// <summary>
	/// Keeps the inset origin at 0. At 1920x1080, a 220x220 design becomes 1920*220/1280 = 330 by
	/// 1080*220/800 = 297 pixels.
	/// </summary>
	void GuiTextureSizer(GUITexture guiTexture , float textureWidth, float textureHeight)
	
	    { 
			guiTexture.pixelInset=new Rect(0,0,
				Screen.width * ( textureWidth/buildTexPageWidth), 
				Screen.height * ( textureHeight/buildTexPageHeight ) );

		}
	
	/// <summary>
	/// Uses the same scaling with an explicit pixel origin.
	/// </summary>
	void GuiTextureSizerWithPixels(float valx,float valy ,GUITexture guiTexture, float textureWidth, float textureHeight)
	{guiTexture.pixelInset=new Rect(valx,valy,
		Screen.width * ( textureWidth/buildTexPageWidth), 
		Screen.height * ( textureHeight/buildTexPageHeight ) );

	}
	
	
}

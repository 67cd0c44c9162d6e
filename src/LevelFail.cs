/*
 * Drives the post-level results screen, with a level picker after that. Start reads the saved
 * level status and level number and fills one of three result panels: win, complete or fail. It
 * then lays out the menu and slides the title and Play button in. Update polls mouse clicks every
 * frame unless an overlay is present. A click on Play swaps the results for the level grid and
 * turns the button into Home. Sizes come from a 1280x800 reference layout, and positions are
 * screen fractions, so pushing a position far past 1 hides an element.
 */
using UnityEngine;

public class LevelFail : MonoBehaviour {
	
	public GUITexture TitleGui;
	public GUITexture PlayGui;
	public GUITexture bg;
	public GUITexture soundGui;
	public GUITexture leaderGui;
	public GUITexture achGui;
	
	public GUIText playText;
	public GUIText soundText;
	public GUIText leadText;
	public GUIText achText;
	public GUIText SelectLevelText;
	
	public GameObject levelComObj;
	public GameObject levelFailObj;
	public GameObject levelWinObj;
	/// <summary>
	/// Starts with y 1.5, above the screen, so TweenTitle can slide it down to 0.5.
	/// </summary>
	Vector3 titleGuiPos=new Vector3(0.2f, 1.5f, 2);
	Vector3 soundPos=new Vector3(0.09f, -0.08f, 2);
	Vector3 leadPos=new Vector3(0.41f, -0.08f, 2);
	Vector3 achPos=new Vector3(0.72f, -0.08f, 2);
	Vector3 level15Pos=new Vector3(0.12f, 0.07f, 3);
	Vector3 level610Pos=new Vector3(0.12f, -0.11f, 3);	
	
	Vector3 redDiaPos=new Vector3(0.55f, 0.37f, 5);
	Vector3 blueDiaPos=new Vector3(0.55f, 0.285f, 5);
	Vector3 totalScorePos=new Vector3(0.4f, 0.2f, 5);
	
	Vector3 reddiamGuiPos=new Vector3(0.4f, 0.3f, 5);
	Vector3 bluediamGuiPos=new Vector3(0.4f, 0.22f, 5);
	
	 /// <summary>
	 /// Reference resolution that the pixel sizes passed to GuiTextureSizer are written for.
	 /// </summary>
	 float buildTexPageWidth=1280f;
	 float buildTexPageHeight=800f;	
	 /// <summary>
	 /// Set in Start before TweenTitle reads it as the Play button's target x; ButtonClick's 0.38
	 /// threshold is measured against this slide.
	 /// </summary>
	 float playXVal; 

	 float TitleTextXVal;
	
	
	
	public GUITexture moregameGUi;
	GameObject adController;
	
	
	/// <summary>
	/// Index 0 is skipped by every loop here, so levels 1..10 map to indices 1..10; levelText must
	/// be at least as long.
	/// </summary>
	public GUITexture[] level;
	public GUIText[] levelText;
	
	public Texture lockTexture;
	public Texture normalBtnTexture;
	
	public GUIText redDiamond;
	public GUIText blueDiamond;
	public GUIText totalScore;
	
	public GUITexture redDiamondGui;
	public GUITexture blueDiamondGui;
	
	public GUIText rateText;
	public GUIText rateTextBtn;
	public GUITexture rateBtn;
	
	
	
	 void Start () {
		GuiTextureSizer(moregameGUi, 173, 71);
		
		FindAdController();
		
		// Clears the static loaded flag each time this scene starts.
		LevelLoader.islevelLoaded=false;
		
		// OnDestination saves "LCom" and OnTriggerFail "LFail"; level 10 is the last.
		if(PlayerPrefs.GetString("LevelStatus")=="LCom" && PlayerPrefs.GetInt("Level")==10)
		{
			ShowWinResult();
			levelWinObj.SetActive(true);
		}
		else if(PlayerPrefs.GetString("LevelStatus")=="LCom")
		{
			ShowComResult();
			levelComObj.SetActive(true);
		}
		else
		{
			ShowFailResult();
			levelFailObj.SetActive(true);
		}
		
		// Must be assigned before TweenTitle runs, or the Play button would tween to x 0.
		playXVal=0.725f;
		
		TitleTextXVal=0.32f;
		
		SetMenu();
		
		ShowRateMeText();
		
		TweenTitle();
		
		
		// The delay gives the scene time to finish starting; the lookup by name happens again when
		// it fires.
		Invoke("LoadJAdFullScreen",0.45f);
	}
	
	void LoadJAdFullScreen()
	{
		if(GameObject.Find("AdController"))
		{
			GameObject.Find("AdController").SendMessage("LoadJAdFullScreen");
		}
	}

	
	void FindAdController()
	{
		if(GameObject.Find("AdController"))
		{
			adController=GameObject.Find("AdController");
		}
	}
	
	/// <summary>
	/// Guarded by the OneTimeLocks key, so it locks levels 2 through 10 only on the first run after
	/// prefs are cleared; level 1 is left alone.
	/// </summary>
	void OneTimeLockSystem()
	{
		if(PlayerPrefs.GetInt("OneTimeLocks")==0)
		{
			for(int i=2;i<=10;i++)
			{
				PlayerPrefs.SetString("isLockLevel"+i.ToString(),"true");
			}
			Debug.Log("Only One Time Lock Executed");
			PlayerPrefs.SetInt("OneTimeLocks", 1);
		}
	}
	void SetMenu (){
		GuiTextureSizer(TitleGui, 802, 306);
		GuiTextureSizer(PlayGui, 220, 220);
		GuiTextureSizer(soundGui, 331.25f, 157);
		GuiTextureSizer(leaderGui, 331.25f, 157);
		GuiTextureSizer(achGui, 331.25f, 157);
		GuiTextureSizer(rateBtn, 198.75f, 157);
		
		bg.pixelInset=new Rect(0,0,Screen.width, Screen.height);
		TitleGui.transform.position=titleGuiPos;
		
		SelectLevelText.transform.position=new Vector3(TitleTextXVal, SelectLevelText.transform.position.y, SelectLevelText.transform.position.z);
		// Font sizes scale with screen width, e.g. a 1920-pixel-wide screen gives 1920/20 = 96
		// here and 1920/22 = 87 (integer division) for the buttons.
		SelectLevelText.fontSize=Screen.width/20;
		
		playText.fontSize=Screen.width/22;
		playText.pixelOffset=new Vector2(Screen.width*0.031f, Screen.height*0.24f);
		
		soundText.fontSize=Screen.width/22;
		soundText.pixelOffset=new Vector2(Screen.width*0.031f, Screen.height*0.18f);

		leadText.fontSize=Screen.width/28;
		leadText.pixelOffset=new Vector2(Screen.width*0.04f, Screen.height*0.18f);
		
		achText.fontSize=Screen.width/28;
		achText.pixelOffset=new Vector2(Screen.width*0.04f, Screen.height*0.18f);
		
		rateTextBtn.fontSize=Screen.width/28;
		rateTextBtn.pixelOffset=new Vector2(Screen.width*0.031f, Screen.height*0.175f);

	}
	/// <summary>
	/// Lays out two rows of five buttons. Row one sits at y 0.07 with x 0.12, 0.27, 0.42, 0.57 and
	/// 0.72. Row two sits at y -0.11. Each row-two x is built from the button six places earlier,
	/// so the top row must be placed first. For example, level 7 gets level 1's 0.12 + 0.15 = 0.27
	/// and sits under level 2.
	/// </summary>
	void SetlevelSelection(){
		{
			SelectLevelText.text="SELECT  LEVEL";
			for(int i=1; i<level.Length; i++)
			{
				GuiTextureSizer(level[i], 220, 220);
				levelText[i].fontSize=Screen.width/24;
				levelText[i].pixelOffset=new Vector2(Screen.width*0.031f, Screen.height*0.24f);
				// Two-digit label gets a smaller offset so "10" stays centred like the single
				// digits.
				if(i==10){levelText[i].pixelOffset=new Vector2(Screen.width*0.025f, Screen.height*0.24f);}
				levelText[i].text="  "+i.ToString();
				if(i==1)
				{
					level[i].transform.position=level15Pos;
				}
				else if(i<6)
				{
					level[i].transform.position=new Vector3(level[i-1].transform.position.x+0.15f, 0.07f,3);
				}
				else if(i==6)
				{
					level[i].transform.position=level610Pos;
				}
				else
				{
					level[i].transform.position=new Vector3(level[i-6].transform.position.x+0.15f, -0.11f,3);
				}

				CheckLock(i);
			
			}
		}
	}
	/// <summary>
	/// Same chained layout as SetlevelSelection, but levels 1 and 6 start at 20 times their
	/// positions; the rest chain off them, so the grid lands off screen horizontally.
	/// </summary>
	void DeTweenLevelSelection()
	{
		for(int i=1; i<level.Length; i++)
		{
			GuiTextureSizer(level[i], 220, 220);
			levelText[i].fontSize=Screen.width/22;
			levelText[i].pixelOffset=new Vector2(Screen.width*0.031f, Screen.height*0.24f);
			levelText[i].text="  "+i.ToString();
			if(i==1)
			{
				level[i].transform.position=level15Pos*20;
			}
			else if(i<6)
			{
				level[i].transform.position=new Vector3(level[i-1].transform.position.x+0.15f, 0.07f,3);
			}
			else if(i==6)
			{
				level[i].transform.position=level610Pos*20;
			}
			else
			{
				level[i].transform.position=new Vector3(level[i-6].transform.position.x+0.15f, -0.11f,3);
			}
		}
	}


	/// <summary>
	/// Level 1 can never be locked, whatever its saved key says. A locked button loses its number
	/// text.
	/// </summary>
	void CheckLock(int i)
	{
		if(PlayerPrefs.GetString("isLockLevel"+i.ToString())=="true" && i!=1)
		{
			level[i].texture=lockTexture;
			levelText[i].text=string.Empty;
		}
		else
		{
			level[i].texture=normalBtnTexture;
			levelText[i].text="  "+i.ToString();
		}
	}
	/// <summary>
	/// Both tweens wait 0.1 s and then run 0.7 s with a spring ease. ButtonClick reads the Play
	/// button's current x, so its clicks depend on where the tween has reached.
	/// </summary>
	void TweenTitle()
	{
		iTween.MoveTo(TitleGui.gameObject, iTween.Hash("y",0.5, "time",0.7, "delay",0.1,"easetype", "spring"));
		iTween.MoveTo(PlayGui.gameObject, iTween.Hash("x", playXVal, "time",0.7, "delay",0.1,"easetype", "spring"));

		playText.text="PLAY";
		
		leaderGui.transform.position=leadPos;
		achGui.transform.position=achPos;
		soundGui.transform.position=soundPos;
	
		
	}
	
	/// <summary>
	/// Multiplying by 20 throws the buttons off screen, e.g. soundPos becomes (1.8, -1.6, 40).
	/// </summary>
	void DeTweenMenu()
	{
		soundGui.transform.position=soundPos*20;
		leaderGui.transform.position=leadPos*20;
		achGui.transform.position=achPos*20;
		
		
		// Moves Play to x 0.12, inside the x <= 0.15 window that ButtonClick needs before Home
		// will act.
		iTween.MoveTo(PlayGui.gameObject, iTween.Hash("x", 0.12, "time",0.7, "delay",0.1,"easetype", "spring"));
		
		playText.text="HOME";
		playText.pixelOffset=new Vector2(Screen.width*0.022f, Screen.height*0.24f);
	}
	
	/// <summary>
	/// ShowWinResult and ShowFailResult repeat this body and differ only in the heading; Start runs
	/// just one of the three per scene load.
	/// </summary>
	void ShowComResult()
	{
		SelectLevelText.text="LEVEL COMPLETE";
		
		GuiTextureSizer(redDiamondGui, 68f, 39.5f);
		GuiTextureSizer(blueDiamondGui, 68f, 39.5f);
		
		redDiamond.fontSize=Screen.width/22;
		blueDiamond.fontSize=Screen.width/22;
		totalScore.fontSize=Screen.width/22;
		
		
		blueDiamond.text=": "+(PlayerPrefs.GetInt("BlueDia").ToString());
		redDiamond.text=": "+(PlayerPrefs.GetInt("RedDia").ToString());
		int tot=( PlayerPrefs.GetInt("RedDia")*10 + PlayerPrefs.GetInt("BlueDia")*100 + PlayerPrefs.GetInt("TotalScore"));
		totalScore.text="TOTAL SCORE : "+tot.ToString();
		// Writing the sum back means the shown total becomes the base for the next result screen.
		PlayerPrefs.SetInt("TotalScore", tot);
		redDiamond.transform.position=redDiaPos;
		blueDiamond.transform.position=blueDiaPos;
		totalScore.transform.position=totalScorePos;
		redDiamondGui.transform.position=reddiamGuiPos;
		blueDiamondGui.transform.position=bluediamGuiPos;
		

	}
	
	void ShowWinResult()
	{
		SelectLevelText.text="GAME WIN";
		
		GuiTextureSizer(redDiamondGui, 68f, 39.5f);
		GuiTextureSizer(blueDiamondGui, 68f, 39.5f);
		
		redDiamond.fontSize=Screen.width/22;
		blueDiamond.fontSize=Screen.width/22;
		totalScore.fontSize=Screen.width/22;
		
		
		blueDiamond.text=": "+(PlayerPrefs.GetInt("BlueDia").ToString());
		redDiamond.text=": "+(PlayerPrefs.GetInt("RedDia").ToString());
		int tot=( PlayerPrefs.GetInt("RedDia")*10 + PlayerPrefs.GetInt("BlueDia")*100 + PlayerPrefs.GetInt("TotalScore"));
		totalScore.text="TOTAL SCORE : "+tot.ToString();
		PlayerPrefs.SetInt("TotalScore", tot);
		redDiamond.transform.position=redDiaPos;
		blueDiamond.transform.position=blueDiaPos;
		totalScore.transform.position=totalScorePos;
		redDiamondGui.transform.position=reddiamGuiPos;
		blueDiamondGui.transform.position=bluediamGuiPos;
		
	}
	
	void ShowFailResult()
	{
		SelectLevelText.text="LEVEL FAIL";
		
		GuiTextureSizer(redDiamondGui, 68f, 39.5f);
		GuiTextureSizer(blueDiamondGui, 68f, 39.5f);
		
		redDiamond.fontSize=Screen.width/22;
		blueDiamond.fontSize=Screen.width/22;
		totalScore.fontSize=Screen.width/22;
		
		
		blueDiamond.text=": "+(PlayerPrefs.GetInt("BlueDia").ToString());
		redDiamond.text=": "+(PlayerPrefs.GetInt("RedDia").ToString());
		// Red gems are worth 10 and blue 100 here too, e.g. 3 red, 2 blue and a stored 50 give 30 +
		// 200 + 50 = 280. The sum is written back, so every run adds the current gem counts again.
		int tot=( PlayerPrefs.GetInt("RedDia")*10 + PlayerPrefs.GetInt("BlueDia")*100 + PlayerPrefs.GetInt("TotalScore"));
		totalScore.text="TOTAL SCORE : "+tot.ToString();
		PlayerPrefs.SetInt("TotalScore", tot);
		redDiamond.transform.position=redDiaPos;
		blueDiamond.transform.position=blueDiaPos;
		totalScore.transform.position=totalScorePos;
		redDiamondGui.transform.position=reddiamGuiPos;
		blueDiamondGui.transform.position=bluediamGuiPos;
		
	}
	
	void ShowRateMeText()
	{
		// Below level 4 nothing here touches the rate prompt, so it keeps whatever active state
		// the scene gave it.
		if(PlayerPrefs.GetInt("Level")>=4)
		{
			rateText.fontSize=Screen.width/35;
			
			rateText.gameObject.SetActive(true);
			rateBtn.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Uses the same times-20 trick as DeTweenMenu to clear the result panel when the level grid
	/// appears.
	/// </summary>
	void HideResult()
	{
		redDiamond.transform.position=redDiaPos*20;
		blueDiamond.transform.position=blueDiaPos*20;
		totalScore.transform.position=totalScorePos*20;
		redDiamondGui.transform.position=reddiamGuiPos*20;
		blueDiamondGui.transform.position=bluediamGuiPos*20;
	}
	 
	void Update () {
		
		// Searching for these overlays by name each frame keeps clicks from reaching the menu
		// underneath a login, more-games or exit page.
		if(GameObject.Find("LoginObj")==null && GameObject.Find("MoreGameP")==null && GameObject.Find("ExitPage")==null && !(MoreGameAction.ismoreGameShowing))
				{
		ButtonClick();		
		}
	}
	
	void ButtonClick(){
		// Only the half of the button rect that starts at y + height/2 accepts clicks; the same
		// pattern is used for the level, leaderboard, achievement and rate buttons.
		if(new Rect(PlayGui.GetScreenRect().x, 
						PlayGui.GetScreenRect().y + PlayGui.GetScreenRect().height/2,
						PlayGui.GetScreenRect().width, 
						PlayGui.GetScreenRect().height/2).Contains(Input.mousePosition)&& Input.GetMouseButtonDown(0))
		{
			if(playText.text=="PLAY")
			{
				// Ignores clicks until the intro slide has carried the button past 0.38. Order
				// also matters: this block sets the label to HOME before the next block checks it.
				// The same click then fails there, because the button is still near 0.725, not <=
				// 0.15.
				if(PlayGui.transform.position.x>=0.38f)
				{
					AudioSource.PlayClipAtPoint(Resources.Load("ButtonClick") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
				
					SetlevelSelection();
					DeTweenMenu();
					HideResult();
				}
			}
			
		}
		
		if(new Rect(PlayGui.GetScreenRect().x, 
						PlayGui.GetScreenRect().y + PlayGui.GetScreenRect().height/2,
						PlayGui.GetScreenRect().width, 
						PlayGui.GetScreenRect().height/2).Contains(Input.mousePosition)&& Input.GetMouseButtonDown(0))
		{
			if(playText.text=="HOME")
			{
				if(PlayGui.transform.position.x<=0.15f)
				{
					AudioSource.PlayClipAtPoint(Resources.Load("ButtonClick") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
					Application.LoadLevel("Menu");
				}
			}
			
		}
		
		
		if(moregameGUi.GetScreenRect().Contains(Input.mousePosition)&& Input.GetMouseButtonDown(0))
		{
			AudioSource.PlayClipAtPoint(Resources.Load("ButtonClick") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
			if(GameObject.Find("MoreGame"))
			{
				GameObject.Find("MoreGame").SendMessage("OpenMoreGame");
			}
		}

		if(soundText.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0)){
		}
		
		for(int i=1; i<level.Length; i++)
		{
			// Lock state is read from the texture's asset name, so this only blocks clicks if
			// lockTexture is named "ButtonLock".
			if(level[i].texture.name!="ButtonLock")
			{
				Rect pressRect=new Rect(level[i].GetScreenRect().x, 
						level[i].GetScreenRect().y + level[i].GetScreenRect().height/2,
						level[i].GetScreenRect().width, 
						level[i].GetScreenRect().height/2);
				if(pressRect.Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
				{
					//play sound
					AudioSource.PlayClipAtPoint(Resources.Load("ButtonClick") as AudioClip, GameObject.FindWithTag("MainCamera").transform.position);
					// The chosen level is stored under the same Level key that Start and
					// ShowRateMeText read.
					PlayerPrefs.SetInt("Level", i);
					Application.LoadLevel("Loading");
				}
			}
			
			
		}
		
		
		
		if(new Rect(leaderGui.GetScreenRect().x, 
						leaderGui.GetScreenRect().y + leaderGui.GetScreenRect().height/2,
						leaderGui.GetScreenRect().width, 
						leaderGui.GetScreenRect().height/2).Contains(Input.mousePosition)&& Input.GetMouseButtonDown(0))
		{	
			// adController is only set if the object existed when Start ran; otherwise these
			// clicks do nothing.
			if(adController)
				adController.SendMessage("ShowLeaderBoard");
			
		}
		
		if(new Rect(achGui.GetScreenRect().x, 
						achGui.GetScreenRect().y + achGui.GetScreenRect().height/2,
						achGui.GetScreenRect().width, 
						achGui.GetScreenRect().height/2).Contains(Input.mousePosition)&& Input.GetMouseButtonDown(0))
		{	
			Debug.Log("Achievement click");
			if(adController)
				adController.SendMessage("ShowAchievement");
		}
		
		// The activeInHierarchy test stops a hidden rate button from catching clicks.
		if(new Rect(rateBtn.GetScreenRect().x, 
						rateBtn.GetScreenRect().y + rateBtn.GetScreenRect().height/2,
						rateBtn.GetScreenRect().width, 
						rateBtn.GetScreenRect().height/2).Contains(Input.mousePosition)&& Input.GetMouseButtonDown(0) && rateBtn.gameObject.activeInHierarchy)
		{
			Debug.Log("RateMe click");
			Application.OpenURL("market://details?id=com.galrotor.obstacleToonbalance");
		}
	}
	
		
	
	void GuiTextureSizer(GUITexture guiTexture, float textureWidth, float textureHeight)
	{
		// Converts reference pixels to the current screen, e.g. 220x220 on 1920x1080 gives
		// 1920*220/1280 = 330 by 1080*220/800 = 297. Width and height scale on their own, so
		// aspect ratio follows the screen's.
		guiTexture.pixelInset=new Rect(0, 0, Screen.width*(textureWidth/buildTexPageWidth), Screen.height*(textureHeight/buildTexPageHeight));
	}
	
	void GuiTextureSizerWithPixels(float valx, float valy, GUITexture guiTexture, float textureWidth, float textureHeight)
	{
		// Same scaling as GuiTextureSizer, but keeps the given inset origin instead of 0,0.
		guiTexture.pixelInset=new Rect(valx, valy, Screen.width*(textureWidth/buildTexPageWidth), Screen.height*(textureHeight/buildTexPageHeight));
	}
}

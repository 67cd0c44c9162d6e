/*
 * Runs a pause overlay. Start sizes the box and buttons from a 1280x800 design size and sets label
 * fonts and offsets as fractions of the screen. Each frame ButtonClick tests clicks: Home loads
 * "Menu", Retry clears LevelLoader.islevelLoaded and loads "Loading", and Close destroys this
 * overlay. Each path sets Time.timeScale back to 1 so play continues at normal speed.
 */
using UnityEngine;
using System;

public class PausePage : MonoBehaviour
{
	
	public  GUITexture boxGui;
	public  GUITexture homeBtn;
	public  GUITexture RetryBtn;
	public  GUITexture SoundBtn;
	public  GUITexture closeBtn;
	public GUIText homeText;
	public GUIText soundText;
	public GUIText retryText;
	
	float buildTexPageWidth = 1280f;
	float buildTexPageHeight = 800f;
	
	// Use this for initialization
	void Start ()
	{
		GuiTextureSizer (boxGui, 500, 360);
		GuiTextureSizer (SoundBtn, 331.25f, 157);
		GuiTextureSizer (closeBtn, 64, 64);
		GuiTextureSizer (homeBtn, 331.25f, 157);
		GuiTextureSizer (RetryBtn, 331.25f, 157);
		
		soundText.fontSize = Screen.width / 22;
		soundText.pixelOffset = new Vector2 (Screen.width * 0.031f, Screen.height * 0.18f);
		
		homeText.fontSize = Screen.width / 22;
		homeText.pixelOffset = new Vector2 (Screen.width * 0.05f, Screen.height * 0.18f);
		
		retryText.fontSize = Screen.width / 22;
		retryText.pixelOffset = new Vector2 (Screen.width * 0.05f, Screen.height * 0.18f);
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		ButtonClick ();
	}
	
	void ButtonClick ()
	{
		// Home and Retry respond only to the upper half of their screen rects.
		if (new Rect (homeBtn.GetScreenRect ().x, homeBtn.GetScreenRect ().y + homeBtn.GetScreenRect ().height / 2, homeBtn.GetScreenRect ().width, homeBtn.GetScreenRect ().height / 2).Contains (Input.mousePosition) && Input.GetMouseButtonDown (0)) {
			Application.LoadLevel ("Menu");
			// LoadLevel finishes at the end of the frame, so resetting the time scale after the
			// call still applies.
			Time.timeScale = 1;
		}
		
		if (new Rect (RetryBtn.GetScreenRect ().x, RetryBtn.GetScreenRect ().y + RetryBtn.GetScreenRect ().height / 2, RetryBtn.GetScreenRect ().width, RetryBtn.GetScreenRect ().height / 2).Contains (Input.mousePosition) && Input.GetMouseButtonDown (0)) {
			
			Application.LoadLevel ("Loading");
			LevelLoader.islevelLoaded = false;
			Time.timeScale = 1;
		
		}
		
		// Close uses its full screen rect.
		if (closeBtn.GetScreenRect().Contains (Input.mousePosition) && Input.GetMouseButtonDown (0)) {
			
			Time.timeScale = 1;
			Destroy (this.gameObject);
		}
		
	}

	/// <summary>
	/// A 64x64 close button stays 64x64 on a 1280x800 screen and becomes 128x128 on a 2560x1600
	/// one.
	/// </summary>
	void GuiTextureSizer(GUITexture guiTexture , float textureWidth, float textureHeight)
	
	    { 
			guiTexture.pixelInset=new Rect(0,0,
				Screen.width * ( textureWidth/buildTexPageWidth), 
				Screen.height * ( textureHeight/buildTexPageHeight ) );
		}
	
	void GuiTextureSizerWithPixels(float valx,float valy ,GUITexture guiTexture, float textureWidth, float textureHeight)
	{guiTexture.pixelInset=new Rect(valx,valy,
		Screen.width * ( textureWidth/buildTexPageWidth), 
		Screen.height * ( textureHeight/buildTexPageHeight ) );
	}
	
}

/*
 * Shows a loading screen that outlives the scene change: Start clears LevelLoader.islevelLoaded,
 * sizes the title and background to the screen, starts a looping dot animation and then loads the
 * saved level. Update destroys the screen once that flag turns true.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

    public GUITexture TitleGui;
    public GUITexture bg;
    public GUIText LoadingText;

    private Vector3 titleGuiPos = new Vector3(0.2f, 0.5f, 2.0f);

    /// <summary>
    /// Sizers scale by share of this page, e.g. 802 wide on a 1920-pixel screen gives 1920*802/1280
    /// = 1203 pixels.
    /// </summary>
    private float buildTexPageWidth = 1280f;
    private float buildTexPageHeight = 800f;

    // Use this for initialization
    void Start()
    {
        LevelLoader.islevelLoaded = false;

        // Kept alive so the screen stays up during loading.
        DontDestroyOnLoad(gameObject);

        //Title GUI
        this.GuiTextureSizer(TitleGui, 802, 306);
        TitleGui.transform.position = titleGuiPos;

        bg.pixelInset = new Rect(0, 0, Screen.width, Screen.height);

        LoadingText.fontSize = Screen.width / 22;

        StartCoroutine("LoadTextFollow");
        Invoke("LoadLevel", .05f);
    }

    void LoadLevel()
    {
        // A saved 3 loads "Level3"; with no saved key, GetInt gives 0, so "Level0".
        Application.LoadLevel("Level" + PlayerPrefs.GetInt("Level"));
    }

    IEnumerator LoadTextFollow()
    {
        for (int i = 0; i < 20; i++)
        {
            yield return new WaitForSeconds(.2f);
            LoadingText.text = LoadingText.text + ".";
        }
        yield return new WaitForSeconds(1f);
        LoadingText.text = "Loading";
        // Loops after 20 dots and a one-second pause, until destroyed.
        StartCoroutine("LoadTextFollow");
    }

    void Update() {
        if (LevelLoader.islevelLoaded)
        {
            Destroy(gameObject);
        }
    }

    void GuiTextureSizer(GUITexture guiTexture, float textureWidth, float textureHeight)
    {
        guiTexture.pixelInset = new Rect(
                                        0,
                                        0,
                                        Screen.width * (textureWidth / buildTexPageWidth),
                                        Screen.height * (textureHeight / buildTexPageHeight)
                                    );

    }
    void GuiTextureSizerWithPixels(float valx, float valy, GUITexture guiTexture, float textureWidth, float textureHeight)
    {
        guiTexture.pixelInset = new Rect(
                                        valx,
                                        valy,
                                        Screen.width * (textureWidth / buildTexPageWidth),
                                        Screen.height * (textureHeight / buildTexPageHeight)
                                    );

    }
}

/*
 * Shows the main menu as a GUI block registered with GUIController. Start initialises sound,
 * scales the button and title rects and sizes the button style. It also loads a title texture for
 * the current language and looks up a LoginAndVersionHandling in the scene. Each repaint draws the
 * background, the title and four buttons; Play, Help and Credits play a sound and load their
 * scene, and Quit exits. A second area then draws the login options.
 */
using UnityEngine;

public class MainMenuGUI : MonoBehaviour
{
	public Texture background;
	public Rect playButton;
	public Rect helpButton;
	public Rect creditsButton;
	public Rect quitButton;
	public Rect titelRect;

	public Rect gameRect;
	protected Texture2D titel;
	protected GUIStyle blueButtonShadow;

	private LoginAndVersionHandling loginAndVersionScript;

	protected float aspectRatio = 4.0f / 3.0f;

	private GUIController.GUIBlock mainMenuBlock;

	private void Start()
	{
		Sound.get.Init();
		gameRect = GUIScale.CalculateNewScreenPosition(Screen.width, Screen.height);

		playButton = GUIScale.ScaleOffset(playButton);
		helpButton = GUIScale.ScaleOffset(helpButton);
		creditsButton = GUIScale.ScaleOffset(creditsButton);
		quitButton = GUIScale.ScaleOffset(quitButton);
		titelRect = GUIScale.ScaleOffset(titelRect);

		// GUIStyle is a reference type, so the font size and height set below also change
		// Styles.get.blueButtonShadow itself.
		blueButtonShadow = Styles.get.blueButtonShadow;
		blueButtonShadow.fontSize = (int)(17 * GUIScale.Ratio);
		blueButtonShadow.fixedHeight = (int)(37 * GUIScale.Ratio);

		// The title image is chosen by the current language, and DrawMainMenuGUI skips it if none
		// is returned.
		titel = LocalizationController.get.GetTexture2DByName("Start_Screen", LocalizationController.currentLanguage);
		loginAndVersionScript = FindObjectOfType(typeof(LoginAndVersionHandling)) as LoginAndVersionHandling;

		ShowMainMenuBlock();
	}

	void OnDisable()
	{
		HideMainMenuBlock();
	}

	private void ShowMainMenuBlock()
	{
		// The guard keeps Start from adding the menu callback a second time.
		if(mainMenuBlock == null)
		{
			mainMenuBlock = GUIController.get.ShowBlock(DrawMainMenuGUI);
			mainMenuBlock.depth = 10;
		}
	}

	private void HideMainMenuBlock()
	{
		// When GUIController.exist is false, no close is attempted. The field is cleared after
		// closing.
		if(mainMenuBlock != null && GUIController.exist)
		{
			GUIController.get.CloseBlock(mainMenuBlock);
			mainMenuBlock = null;
		}
	}

	protected void DrawMainMenuGUI(GUIController.GUIBlock block)
	{
		GUILayout.BeginArea(gameRect);



		// Background image
		if (background)
			GUI.DrawTexture(new Rect(0, 0, gameRect.width, gameRect.height), background);

		// Titel
		if (titel)
			GUI.DrawTexture(new Rect(0, 0, titelRect.width, titelRect.height), titel);

		// New Game
		if(GUI.Button(playButton, Local.STR["Play"], blueButtonShadow))
		{
			Sound.get.PlayMenuPlay();
			Application.LoadLevel("Init");
		}

		// Help
		if(GUI.Button(helpButton, Local.STR["Help"], blueButtonShadow))
		{
			Sound.get.PlayMenuHelp();
			Application.LoadLevel("Help");
		}

		// Credits
		if(GUI.Button(creditsButton, Local.STR["Credits"], blueButtonShadow))
		{
			Sound.get.PlayCredits();
			Application.LoadLevel("Credits");
		}

		// Quit
		if(GUI.Button(quitButton, Local.STR["Quit"], blueButtonShadow))
		{
			Application.Quit();
		}
		GUILayout.EndArea();

		// Login options get their own full-screen area, separate from the menu buttons.
		GUILayout.BeginArea(gameRect);
		// Without a LoginAndVersionHandling in the scene no login options are drawn.
		if(loginAndVersionScript!=null)
		loginAndVersionScript.DrawLoginOptions();

		GUILayout.EndArea();
	}
}

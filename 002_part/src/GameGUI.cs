/*
 * Draws the persistent in-game HUD through GUIController blocks: a full-screen background, a row
 * of five advisor boxes, and a round bar with navigation buttons and a timeline. One instance is
 * kept across scene loads, either found or loaded from Resources by the static accessor, or kept
 * by Awake. Init opens each block, and each Show method creates its block only if the field
 * holding it is null, so repeated Init calls add nothing. The draw callbacks read the loaded scene
 * name, DataController state and PlayerPrefs each frame to decide what is shown, enabled or
 * highlighted. A timed quitPrompt flag, shared by two blocks, shows the game menu.
 */
using UnityEngine;
using System.Collections;

public class GameGUI : MonoBehaviour {

    public Texture2D background;
	protected GUIController.GUIBlock bgBlock;
	protected GUIController.GUIBlock advisorsBlock;
	protected GUIController.GUIBlock menuHackBlock;

	protected int screenMargin = 3;

	/// <summary>
	/// Each of the Rect and Vector2 layout fields below is converted once in Start by
	/// GUIScale.ScaleOffset, and the draw code uses the converted values.
	/// </summary>
	public Rect advisorsRect;
	public GUIStyle redAdvisorBox;
	public GUIStyle yellowAdvisorBox;
	public GUIStyle greenAdvisorBox;
	public GUIStyle blueAdvisorBox;
	public GUIStyle orangeBox;
	public GUIStyle advisorLabel;

	public GUIStyle redAdvisorCounter;
	public GUIStyle yellowAdvisorCounter;
	public GUIStyle greenAdvisorCounter;
	public GUIStyle blueAdvisorCounter;

	/// <summary>
	/// Indexed by advisor id 0 to 4, so it needs five textures.
	/// </summary>
	public Texture2D[] advisorIcons = new Texture2D[0];
	/// <summary>
	/// Indexed by advisor id 0 to 3, so it needs four textures.
	/// </summary>
	public Texture2D[] advisorPersonIcons = new Texture2D[0];

    public Rect gameHelpRect;
    public GUIStyle helpBackground;
    public GUIStyle helpButton;

    public Vector2 politicalPowerLabelPos;

    public Rect menuButtonRect;

    public Rect statsRect;
    public Rect cardsRect;

    /// <summary>
    /// Set for three seconds by the QuitPrompt coroutine; while true, the game menu is drawn.
    /// </summary>
    protected bool quitPrompt;

	protected GUIController.GUIBlock menuBlock;
	protected GUIController.GUIBlock roundBlock;
	
	public Rect roundInfoRect;
	public Rect infoBarRect;

	public Vector2 timerPos;

	public Texture2D emptyTimer;
	public Texture2D blueTimer;
	public Texture2D redTimer;

	public Rect date1;
	public Rect date2;

    /// <summary>
    /// Recomputed each DrawRoundInfo call; true in the Newspaper scene and in Region with RoundMode
    /// 1, where the timer bar shows empty.
    /// </summary>
    protected bool betweenRounds;
    /// <summary>
    /// Ensures the red-timer sound plays once per round; it is cleared only while betweenRounds is
    /// true.
    /// </summary>
    protected bool playedWarning;

	protected static GameGUI instance = null;
	/// <summary>
	/// Returns the single instance, searching the scene first and otherwise instantiating the
	/// GameGUI prefab from Resources; Init runs only when the cached reference was null.
	/// </summary>
	public static GameGUI get
	{
		get {
			if(instance==null)
			{
				instance = GameObject.FindObjectOfType(typeof(GameGUI)) as GameGUI;
				
				if(instance == null)
				{
                    GameObject go =  GameObject.Instantiate(Resources.Load("Standard/EditMode/GameGUI")) as GameObject;
					instance = go.GetComponent(typeof(GameGUI)) as GameGUI;
                    Debug.Log("INSTANTIATE");
				}
				instance.Init();
			}	
			return instance; 
		}
	}
	
	public static bool exist{
		get{
			return instance!=null;
		}
	}
	
	/// <summary>
	/// A second copy destroys its own GameObject and disables itself, so only the first instance
	/// keeps drawing; the survivor is kept across scene loads.
	/// </summary>
	void Awake () {
		if(instance != null && instance != this)
		{			
			Destroy(gameObject);
			this.enabled = false;
			return;
		}
		
		instance = this;		
		DontDestroyOnLoad(instance);
		instance.Init();
	}

    /// <summary>
    /// Layout values are scaled here, once, so calling ScaleOffset on them again would scale them
    /// twice.
    /// </summary>
    void Start () {
        roundInfoRect = GUIScale.ScaleOffset(roundInfoRect);
        infoBarRect = GUIScale.ScaleOffset(infoBarRect);
        timerPos = GUIScale.ScaleOffset(timerPos);
        date1 = GUIScale.ScaleOffset(date1);
        date2 = GUIScale.ScaleOffset(date2);
        politicalPowerLabelPos = GUIScale.ScaleOffset(politicalPowerLabelPos);
        menuButtonRect = GUIScale.ScaleOffset(menuButtonRect);
        statsRect = GUIScale.ScaleOffset(statsRect);
        cardsRect = GUIScale.ScaleOffset(cardsRect);
        advisorsRect = GUIScale.ScaleOffset(advisorsRect);
        gameHelpRect = GUIScale.ScaleOffset(gameHelpRect);
    }
	
	public void Init()
	{
		ShowBG();
		ShowAdvisors();
		ShowRoundInfo();
	}
	
	/// <summary>
	/// Closes the three groups opened by Init; each Hide method checks GUIController.exist so it
	/// does not create a controller just to close a block.
	/// </summary>
	public void Clear()
	{
		HideBG();
		HideAdvisors();
		HideRoundInfo();
	}
	
	//	BG
	protected void ShowBG()
	{
		if(bgBlock == null)
		{	 
			// The delegate is invoked by GUIController every GUI pass; the returned block is kept
			// so HideBG can close it and so ShowBG does not open a second one.
			bgBlock = GUIController.get.ShowBlock(new GUIController.DrawCustomBlock(DrawBG),0f);
			bgBlock.depth = 18;
		}
	}
	
	protected void HideBG()
	{
		if(bgBlock != null && GUIController.exist)
		{			
			GUIController.get.CloseBlock(bgBlock,0f);
			bgBlock = null;			
		}
		
	}
	
	protected void DrawBG(GUIController.GUIBlock block)
	{
		
		// Shrink with zero margins gives a group the size of the camera's screen rect; the texture
		// is then stretched over Screen.width by Screen.height inside that group.
		Rect containerRect = Utilities.Shrink(CameraController.get.screenRect,0f,0f);
		GUI.BeginGroup(containerRect);
		//Draw BG
		
		if(background)
		{
			GUI.DrawTexture(new Rect(0f,0f,Screen.width,Screen.height),background);
		}
		
		GUI.EndGroup();
	}


	
	//	Advisor boxes	
	protected void ShowAdvisors()
	{
		if(advisorsBlock == null)
		{			
			advisorsBlock = GUIController.get.ShowBlock(new GUIController.DrawCustomBlock(DrawAdvisors),0f);
			advisorsBlock.depth = 19;
			// The label and counter style tweaks run only when the block is first created, because
			// they sit inside this null check.
			advisorLabel = GUIScale.Scale(advisorLabel);
            advisorLabel.fontSize = (int)(17 * GUIScale.Ratio);
			advisorLabel.contentOffset = new Vector2(0f,3 * GUIScale.Ratio);
			blueAdvisorCounter.fontSize = (int)(11 * GUIScale.Ratio);
		}

		// A separate block at depth 5 that draws the game menu whenever quitPrompt is set; it has
		// no scene filter, unlike DrawAdvisors.
		if (menuHackBlock == null) {
			menuHackBlock = GUIController.get.ShowBlock(new GUIController.DrawCustomBlock(DrawGameMenuButtonHack), 0f);
			menuHackBlock.depth = 5;
		}
	}
	
	protected void HideAdvisors()
	{
		if(advisorsBlock != null && GUIController.exist)
		{			
			GUIController.get.CloseBlock(advisorsBlock,0f);
			advisorsBlock = null;			
		}

		if(menuHackBlock != null && GUIController.exist)
		{			
			GUIController.get.CloseBlock(menuHackBlock,0f);
			menuHackBlock = null;			
		}
	}
	
	protected void DrawAdvisors(GUIController.GUIBlock block)
	{
		// Menu and other non-game scenes get no advisor row.
		if(Application.loadedLevelName == "Init" || Application.loadedLevelName == "Credits" || Application.loadedLevelName == "Help" || Application.loadedLevelName == "MainMenu" || Application.loadedLevelName == "Ending" || Application.loadedLevelName == "Statistics" || Application.loadedLevelName == "CrossPromoScene" || Application.loadedLevelName == "EndOfDemo")
			return;

		Rect containerRect = Utilities.Shrink(CameraController.get.screenRect,screenMargin, screenMargin);
		
		// In the Newspaper scene, and in Region while RoundMode is 1, every control in the row is
		// drawn disabled; the last line of the method turns GUI.enabled back on.
		if(Application.loadedLevelName == "Newspaper")
			GUI.enabled = false;

		if(Application.loadedLevelName == "Region" && PlayerPrefs.GetInt("RoundMode") == 1)
			GUI.enabled = false;
		
		GUI.BeginGroup(containerRect);
		GUILayout.BeginArea(new Rect(0,0,containerRect.width,containerRect.height));			
			
		GUILayout.BeginArea(advisorsRect);
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		
		float areaWidth = advisorsRect.width;
		// For example, a 500-pixel-wide advisorsRect gives five 100-pixel boxes at x = 0, 100,
		// 200, 300 and 400.
		float boxWidth = areaWidth / 5f;	// 5 areas
		
		for(int i = 0; i < 5; i++)
		{
			Rect boxRect = new Rect(i * boxWidth,0,boxWidth,advisorsRect.height);
			DrawAdvisorBox(boxRect, i);
		}
		
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();

		if (quitPrompt) {
            DrawGameMenu();
		}

		GUILayout.EndArea();
		GUI.EndGroup();
		
		GUI.enabled = true;
	}

	protected void DrawGameMenuButtonHack(GUIController.GUIBlock block)
    {
        Rect containerRect = Utilities.Shrink(CameraController.get.screenRect, screenMargin, screenMargin);

        GUI.BeginGroup(containerRect);
        GUILayout.BeginArea(new Rect(0, 0, containerRect.width, containerRect.height));

        if (quitPrompt)
        {
            DrawGameMenu();
        }

        GUILayout.EndArea();
        GUI.EndGroup();
    }

    /// <summary>
    /// Lays out three equal buttons, each one fifth of gameHelpRect's height, with 10-pixel gaps,
    /// centred vertically by the flexible spaces.
    /// </summary>
    private void DrawGameMenu()
    {
        GUILayout.BeginArea(gameHelpRect, helpBackground);

        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();

        // The caption reflects the current state: while help is shown it offers to turn help off.
        string helpCaption = DataController.get.showingHelp ? Local.STR["HelpToggleOff"] : Local.STR["HelpToggleOn"];

        if (GUILayout.Button(helpCaption, helpButton, GUILayout.Width(gameHelpRect.width), GUILayout.Height(gameHelpRect.height / 5f)))
        {
			DataController.get.showingHelp = !DataController.get.showingHelp;
        }

        GUILayout.Space(10f);

        string soundCaption = DataController.get.muted ? Local.STR["SoundToggleOn"] : Local.STR["SoundToggleOff"];

        if (GUILayout.Button(soundCaption, helpButton, GUILayout.Width(gameHelpRect.width), GUILayout.Height(gameHelpRect.height / 5f)))
        {
			DataController.get.muted = !DataController.get.muted;
        }

        GUILayout.Space(10f);

        if (GUILayout.Button(Local.STR["QuitPrompt"], helpButton, GUILayout.Width(gameHelpRect.width), GUILayout.Height(gameHelpRect.height / 5f)))
        {
			// Rounds are stopped and the prompt flag cleared before loading MainMenu, because this
			// object survives the scene change.
			DataController.get.StopRounds();
            quitPrompt = false;
            Application.LoadLevel("MainMenu");
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();

        GUILayout.EndArea();
    }
	
	/// <summary>
	/// Draws one box inside the row's layout area. Ids 0 to 3 are advisors with a portrait, a click
	/// area and stats and cards buttons; id 4 is the political power box with a power readout and
	/// the game menu button.
	/// </summary>
	protected void DrawAdvisorBox(Rect rect, int advisorID)
	{		
		GUILayout.BeginArea(rect,GetAdvisorStyle(advisorID));
		if(advisorID < 4)
		{
			Texture2D personIcon = GetAdvisorPersonIcon(advisorID);
			GUI.DrawTexture(new Rect(4,0,personIcon.width * GUIScale.Ratio, personIcon.height * GUIScale.Ratio),personIcon);
			
			// An invisible button over the portrait that opens the advisor's scene.
			if(	GUI.Button(new Rect(6f, 30f, 90f * GUIScale.Ratio, 84f * GUIScale.Ratio),string.Empty, GUIStyle.none))
			{
				Application.LoadLevel(GetAdvisorSceneName(advisorID));
			}		
		}
				
		
		Texture2D icon = GetAdvisorIcon(advisorID);
		GUI.DrawTexture(new Rect(4,0,icon.width * GUIScale.Ratio, icon.height * GUIScale.Ratio),icon);

		//Draw label
		GUILayout.BeginArea(new Rect(0,0,rect.width,icon.height * GUIScale.Ratio));
		GUILayout.BeginHorizontal();
		GUILayout.Space(19 * GUIScale.Ratio);
        GUILayout.FlexibleSpace();
		string additionalString = string.Empty;
		// Only ids 0 to 2 show a value; for example, health 57 gives the label text plus ": 57%".
		if(advisorID < 3)
		{
			additionalString = GetAdvisorValue(advisorID);
			additionalString += "%";
		}

        GUILayout.Label(GetAdvisorLabel(advisorID) + additionalString, advisorLabel);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();

        //number counters
		if(advisorID == 4)
        {
            // The incoming figure is the sum of politicalPowerGeneration over all districts in all
            // regions.
            int powerGain = 0;
            foreach (Region r in DataController.get.data.regions) {
                foreach (District d in r.districts) {
                    powerGain += d.politicalPowerGeneration;
                }
            }

            string advisorValue = DataController.get.data.politicalPower.ToString();
            string nextLabel = Local.STR["Help_Next"];
            string incomingValue = powerGain.ToString();

            GUIStyle newStyle = new GUIStyle(Styles.get.politicalPowerLabel);
            newStyle.fontSize /= 2;

            // Positive totals get a leading "+", so 5 becomes "+5", -5 stays "-5" and 0 stays "0".
            if (powerGain > 0)
            {
                incomingValue = "+" + incomingValue;
            }
            else if (powerGain < 0)
            {
                incomingValue = "-" + Mathf.Abs(powerGain).ToString();
            }

            GUILayout.BeginArea(new Rect(politicalPowerLabelPos.x, politicalPowerLabelPos.y, rect.width, 40f * GUIScale.Ratio));
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(advisorValue, Styles.get.politicalPowerLabel);
            GUILayout.Space(15);
            GUILayout.BeginVertical();
            GUILayout.Label(nextLabel + "\n" + incomingValue, newStyle);
            GUILayout.EndVertical();
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.EndArea();

            string menu = Local.STR["GameMenu"];
            if (GUI.Button(menuButtonRect, menu, Styles.get.blackButton))
            {               
				Sound.get.PlayGameMenu();

                // Stopping first restarts the three-second window on each click instead of running
                // two timers, one of which would clear the flag early.
                StopCoroutine("QuitPrompt");
                StartCoroutine("QuitPrompt");
			}
        }
        else
        {
            GUIStyle style;
            // The highlighted style marks the current advisor. Region and Newspaper highlight
            // none, Area uses the stored CurrentAdvisor key, and other scenes compare the scene
            // name with the non-localised label.
            if (Application.loadedLevelName == "Region" || Application.loadedLevelName == "Newspaper")
            {
                style = Styles.get.greenInactiveButton;
            }
            else if (Application.loadedLevelName == "Area")
            {
                string currentAdvisor = PlayerPrefs.GetString("CurrentAdvisor");
                string advisorLookup = advisorID == 0 ? "Health" :
                                       advisorID == 1 ? "Popularity" :
                                       advisorID == 2 ? "Control" :
                                       "ForeignRelations";

                style = (currentAdvisor == advisorLookup) ? Styles.get.greenButtonShadow : Styles.get.greenInactiveButton;
            }
            else
            {
                string levelName = Application.loadedLevelName;
                style = (GetAdvisorLabelNonLocal(advisorID) == levelName) ? Styles.get.greenButtonShadow : Styles.get.greenInactiveButton;
            }


            // The style is copied, so swapping its background for a blink does not change the
            // shared style in Styles.
            GUIStyle statsButtonStyle = new GUIStyle(style);

            if ((advisorID == 3) && DataController.get.AnyFRDemandsFulfilled())
            {
                // RoundToInt(Time.time * 2) changes every half second, so the background flips
                // between normal and hover about once a second; for example, time 1.8 gives 4,
                // which is even, and 2.3 gives 5, which is odd.
                bool blink = (Mathf.RoundToInt(Time.time * 2f) % 2) == 0;
                if (blink)
                {
                    statsButtonStyle.normal.background = statsButtonStyle.hover.background;
                }
            }
                        
            // statsRect and cardsRect are relative to the current box's area, so the same rects
            // place the buttons in each of the four advisor boxes.
            if (GUI.Button(statsRect, Local.STR["StatsLabel"], statsButtonStyle))
            {
                Sound.get.PlayAdvisorStat();
                Application.LoadLevel(GetAdvisorSceneName(advisorID));
            }           

            if (advisorID < 4)
            {
                GUIStyle cardsButtonStyle = new GUIStyle(style);

                if ((advisorID == 3) && InfoController.get.IsVariableSet("Blink_FRCardsButton"))
                {
                    bool blink = (Mathf.RoundToInt(Time.time * 2f) % 2) == 0;
                    if (blink)
                    {
                        cardsButtonStyle.normal.background = cardsButtonStyle.hover.background;
                    }
                }
                
                if (GUI.Button(cardsRect, Local.STR["CardsLabel"], cardsButtonStyle))
                {
                    Sound.get.PlayAdvisorCard();
                    // The advisor key is stored before the scene changes, so the Area scene can
                    // read which advisor's cards to show.
                    PlayerPrefs.SetString("CurrentAdvisor", 
                                          advisorID == 0 ? "Health" : 
                                          advisorID == 1 ? "Popularity" : 
                                          advisorID == 2 ? "Control" : 
                                          "ForeignRelations");

                    // If an AreaGUI is already in the scene, it switches card sets in place (0, 2,
                    // 4 or 6 for ids 0 to 3) instead of reloading Area.
                    if (GameObject.Find("AreaGUI"))
                    {
                        int cardSetIndex = 0;
                        if (advisorID == 1)
                        {
                            cardSetIndex = 2;
                        }
                        if (advisorID == 2)
                        {
                            cardSetIndex = 4;
                        }
                        if (advisorID == 3)
                        {
                            cardSetIndex = 6;
                        }

                        AreaGUI areaGUI = GameObject.Find("AreaGUI").GetComponent<AreaGUI>();
                        areaGUI.cardSetIndex = cardSetIndex;
                    }
                    else
                    {
                        Application.LoadLevel("Area");
                    }

                    if (advisorID == 3)
                    {
                        // Opening the foreign relations cards clears the flag that makes this
                        // button blink.
                        InfoController.get.ClearVariable("Blink_FRCardsButton");
                    }
                }
            }
        }

		GUILayout.EndArea();
	}

    /// <summary>
    /// Run by name through StartCoroutine; it keeps the menu open for three seconds after the last
    /// click on the menu button.
    /// </summary>
    protected IEnumerator QuitPrompt()
    {
        quitPrompt = true;
        yield return new WaitForSeconds(3);
        quitPrompt = false;
    }
	
	/// <summary>
	/// Returns the name that is compared with the loaded scene name to pick the highlighted button;
	/// an unknown id returns an empty string.
	/// </summary>
	protected string GetAdvisorLabelNonLocal(int advisorID)
	{
		string label = string.Empty;
		
		switch(advisorID)
		{
		case 0: 
			label = "Health"; 
			break;
		case 1: 
			label = "Popularity";
			break;		
		case 2: 
			label = "Military"; 
			break;
		case 3: 
			label = "ForeignRelations"; 
			break;		
		
		case 4: 
			label = "Political Power"; 
			break;
		}				
		
		return label;
	}
	
	protected string GetAdvisorLabel(int advisorID)
	{
		string label = string.Empty;
		
		switch(advisorID)
		{
		case 0: 
			label = Local.STR["Health"]; 
			break;
		case 1: 
			label = Local.STR["Popularity"];
			break;		
		case 2: 
			label = Local.STR["Control"]; 
			break;
		case 3: 
			label = Local.STR["ForeignRelations"]; 
			break;		
		
		case 4: 
			label = Local.STR["PoliticalPower"]; 
			break;
		}				
		
		return label;
	}
	
	/// <summary>
	/// Scene loaded by the portrait and stats buttons; an id outside 0 to 3 returns an empty
	/// string.
	/// </summary>
	protected string GetAdvisorSceneName(int advisorID)
	{
		string label = string.Empty;
		
		switch(advisorID)
		{
		case 0: 
			label = "Health"; 
			break;
		case 1: 
			label = "Popularity";
			break;		
		case 2: 
			label = "Military"; 
			break;
		case 3: 
			label = "ForeignRelations"; 
			break;		
		}				
		
		return label;
	}
	
	protected GUIStyle GetAdvisorStyle(int advisorID)
	{
		GUIStyle style = GUIStyle.none;
		
		switch(advisorID)
		{
		case 0: 
			style = redAdvisorBox; 
			break;
		case 1: 
			style = yellowAdvisorBox;
			break;		
		case 2: 
			style = greenAdvisorBox; 
			break;
		case 3: 
			style = blueAdvisorBox; 
			break;		
		case 4: 
			style = orangeBox; 
			break;
		}				
		
		return style;
	}
	
	/// <summary>
	/// Any id outside 0 to 4 falls back to the first icon.
	/// </summary>
	protected Texture2D GetAdvisorIcon(int advisorID)
	{
		Texture2D icon = null;
		
		switch(advisorID)
		{
		case 0: 
			icon = advisorIcons[0]; 
			break;
		case 1: 
			icon = advisorIcons[1];
			break;		
		case 2: 
			icon = advisorIcons[2]; 
			break;
		case 3: 
			icon = advisorIcons[3]; 
			break;		
		case 4: 
			icon = advisorIcons[4]; 
			break;
		default:
			icon = advisorIcons[0];
			break;
		}				
		
		return icon;
	}

	protected Texture2D GetAdvisorPersonIcon(int advisorID)
	{
		Texture2D icon = null;
		
		switch(advisorID)
		{
		case 0: 
			icon = advisorPersonIcons[0]; 
			break;
		case 1: 
			icon = advisorPersonIcons[1];
			break;		
		case 2: 
			icon = advisorPersonIcons[2]; 
			break;
		case 3: 
			icon = advisorPersonIcons[3]; 
			break;		
		default:
			icon = advisorIcons[0];
			break;
		}				
		
		return icon;
	}
	
	protected GUIStyle GetAdvisorCounterStyle(int advisorID)
	{
		GUIStyle style = GUIStyle.none;
		
		switch(advisorID)
		{
		case 0: 
			style = redAdvisorCounter; 
			break;
		case 1: 
			style = yellowAdvisorCounter;
			break;		
		case 2: 
			style = greenAdvisorCounter; 
			break;
		case 3: 
			style = blueAdvisorCounter; 
			break;		
		}				
		
		return style;
	}

	/// <summary>
	/// Returns ": " plus the raw stored value; the caller appends the "%".
	/// </summary>
	protected string GetAdvisorValue(int advisorID)
	{
		string counter = string.Empty;
		switch(advisorID)
		{
		case 0: 
			counter = ": " + DataController.get.data.health.ToString(); 	//PERCENT 
			break;
		case 1: 
			counter = ": " + DataController.get.data.popularity.ToString();	//PERCENT
			break;		
		case 2: 
			counter = ": " + DataController.get.data.control.ToString(); 	//PERCENT
			break;
		}				
		
		return counter;
	}
	
	//Menu	
	protected void ShowMenu()
	{
		if(menuBlock == null)
		{		
			// This block is opened with a boolean argument, unlike the float delay the other Show
			// methods pass.
			menuBlock = GUIController.get.ShowBlock(new GUIController.DrawCustomBlock(DrawMenu),true);
			menuBlock.depth = 20;
		}
	}
	
	protected void HideMenu()
	{
		if(menuBlock != null && GUIController.exist)
		{			
			GUIController.get.CloseBlock(menuBlock);
			menuBlock = null;			
		}
	}

	protected void DrawMenu(GUIController.GUIBlock block)
	{
	}
    	
	//Round info	
	protected void ShowRoundInfo()
	{
		if(roundBlock == null)
		{		
			roundBlock = GUIController.get.ShowBlock(new GUIController.DrawCustomBlock(DrawRoundInfo),0f);
			roundBlock.depth = 19;
		}
	}
	
	protected void HideRoundInfo()
	{
		if(roundBlock != null && GUIController.exist)
		{			
			GUIController.get.CloseBlock(roundBlock,0f);
			roundBlock = null;			
		}
	}
		
	/// <summary>
	/// Draws the back-to-map and next-round buttons, then a timeline bar between the current
	/// round's date and the next one's; it has the same scene filter as DrawAdvisors.
	/// </summary>
	protected void DrawRoundInfo(GUIController.GUIBlock block)
	{
		if(Application.loadedLevelName == "Init" || Application.loadedLevelName == "Credits" || Application.loadedLevelName == "Help" || Application.loadedLevelName == "MainMenu" || Application.loadedLevelName == "Ending" || Application.loadedLevelName == "Statistics" || Application.loadedLevelName == "CrossPromoScene" || Application.loadedLevelName == "EndOfDemo")
			return;

		Rect containerRect = Utilities.Shrink(CameraController.get.screenRect,screenMargin, screenMargin);
		
		betweenRounds = false;

		if(Application.loadedLevelName == "Newspaper")
        {
			GUI.enabled = false;
            betweenRounds = true;
        }

		if(Application.loadedLevelName == "Region" && PlayerPrefs.GetInt("RoundMode") == 1)
        {
			GUI.enabled = false;
            betweenRounds = true;
        }
		
		GUI.BeginGroup(containerRect);
		GUILayout.BeginArea(new Rect(0,0,containerRect.width,containerRect.height));		
		
		GUILayout.BeginArea(roundInfoRect);
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();		

		// Back-to-map is disabled while the Region scene is loaded, and the enabled state is reset
		// right after the button.
		GUI.enabled = (Application.loadedLevelName != "Region");
		if(GUILayout.Button(Local.STR["BackToMap"],Styles.get.greenButtonShadow,GUILayout.Width(145f * GUIScale.Ratio),GUILayout.Height(40f * GUIScale.Ratio)))
		{	
			Sound.get.PlayBackToMap();
			Application.LoadLevel("Region");
		}
		GUI.enabled = true;
		GUILayout.FlexibleSpace();
				
		if(GUILayout.Button(Local.STR["NextRound"],Styles.get.blueButtonShadow,GUILayout.Width(145f * GUIScale.Ratio),GUILayout.Height(40f * GUIScale.Ratio)))
		{
            // A demo build sends the player to EndOfDemo once the round counter is past 3, instead
            // of advancing.
            if (DataController.@get.currentRound > 3 && DataController.@get.isThisAWebplayerDemoBuild)
            {
                Application.LoadLevel("EndOfDemo");
            }
            else
            {
                Sound.get.PlayNextDay();
                DataController.get.ForceNextRound();
            }
		}
		
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
		GUILayout.EndArea();
		
		//Time line bar
		GUILayout.BeginArea(infoBarRect,Styles.get.timerBackground);
		
		int roundIndex = DataController.get.currentRound;
        GUI.Label(date1, DateHelper.DateString(roundIndex), Styles.get.labelRss17);
		
		//Progress	
		GUI.DrawTexture(new Rect(timerPos.x, timerPos.y,emptyTimer.width * GUIScale.Ratio, emptyTimer.height * GUIScale.Ratio),emptyTimer);	
		// The bar turns red once less than 20 percent of the round's time is left, for example at
		// a timeLeftPercentile of 0.15.
		Texture2D texture = ((DataController.get.timeLeftPercentile * 100) < 20) ? redTimer : blueTimer;

        if (((DataController.get.timeLeftPercentile * 100) < 20) && !playedWarning)
        {
            Sound.get.PlayRedTimer();
            playedWarning = true;
        }

        // This value is 100 / 48, so the elapsed fraction maps to 0 to 48 ticks; for example, 0.5
        // left gives 50 / 2.0833 = 24 ticks.
        float percentPerTick = 2.08333333333333333333333333333333f;
        int percentileTicks = Mathf.Clamp(Mathf.RoundToInt((1 - DataController.get.timeLeftPercentile) * 100f / percentPerTick),0,48);
        if (betweenRounds)
        {
            percentileTicks = 0;
            playedWarning = false;
        }

        // Each tick shows 11 scaled pixels of the filled texture; the group clips it, so 24 ticks
        // at ratio 1 show the first 264 pixels.
        int texW = (int)(percentileTicks * 11 * GUIScale.Ratio);
		GUI.BeginGroup(new Rect(timerPos.x, timerPos.y,texW,texture.height * GUIScale.Ratio));	
		GUI.DrawTexture(new Rect(0,0,texture.width * GUIScale.Ratio, texture.height * GUIScale.Ratio),texture);
		GUI.EndGroup();
		
        // date2 shows the date of the round after the current one.
        GUI.Label(date2, DateHelper.DateString(roundIndex + 1), Styles.get.labelRss17);
		
		GUILayout.EndArea();
        GUI.EndGroup();
		
		GUI.enabled = true;
	}
}

/*
 * Draws and runs an immediate-mode Unity GUI for one region. It has a panel of region statistics,
 * a panel for the selected district, and a sliding strip of eight four-card advisor sets. The
 * player drags a card from the strip onto a drop frame to play it. Start reads the area name and
 * the last advisor from PlayerPrefs, loads region data from DataController, converts every layout
 * field through GUIScale, and registers DrawAreaGUI as a GUIController block. Each frame, Update
 * handles drops and slides the card strip, and DrawAreaGUI renders from the shared fields.
 * Coroutines carry timed state between them: card pickup and release, the play animation, blinking
 * icons, and the green or red tints that mark what a played card touched.
 */
using UnityEngine;
using System.Collections;

public class AreaGUI : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// The layout rectangles and positions set in the inspector start in unscaled units. Start
    /// replaces each one with its GUIScale.ScaleOffset result, and the draw code uses them as
    /// already converted.
    /// </summary>
    public Rect infoArea = new Rect(0,0,0,0);
    public Rect districtArea = new Rect(0,0,0,0);
    public Rect cardArea = new Rect(0,0,0,0);

    /// <summary>
    /// Cached DataController instance, used for region and district lookups and region changes. The
    /// card checks call DataController.get directly instead.
    /// </summary>
    protected DataController dataController;
    /// <summary>
    /// Display name of the current region. Start reads it from the "Area" PlayerPrefs key and
    /// ShiftToNeighborRegion replaces it. SetDistrictInRegion and the header label depend on its
    /// exact text.
    /// </summary>
    protected string areaName = string.Empty;

    /// <summary>
    /// Region shown in the info panel. districtData below must be one of its districts, and it is
    /// reset to the first district whenever the region changes.
    /// </summary>
    protected Region regionData;
    protected District districtData;

    /// <summary>
    /// Alpha for the played card drawn over the drop frame. ShowCardUse holds it at 1 and then
    /// fades it to 0.
    /// </summary>
    protected float shownAlpha = 1.0f;

    public Rect cardTitleArea = new Rect(0,0,0,0);
    public Rect cardCostArea = new Rect(0,0,0,0);
    public Rect cardHeaderArea = new Rect(0,0,0,0);
    public Rect cardInfoArea = new Rect(0,0,0,0);
    public Rect cardCountArea = new Rect(0,0,0,0);
    /// <summary>
    /// Handle returned by GUIController.ShowBlock. Null means the GUI is not registered, so
    /// ShowAreaGUI registers only once and HideAreaGUI closes only an open block.
    /// </summary>
    protected GUIController.GUIBlock areaBlock = null;

    public Rect cardChoiceArea = new Rect(0,0,0,0);
    /// <summary>
    /// Text color for an unaffordable cost or an unavailable description on a strip card.
    /// </summary>
    public Color cardUnavailableColor = new Color();
    public Vector2 cardsClipboardOffset = Vector2.zero;
    public Vector2 cardStampPos = Vector2.zero;
    
    /// <summary>
    /// Game rectangle computed by GUIScale. Its height is used to flip mouse and touch y, which
    /// grows upward on screen, into GUI y, which grows downward.
    /// </summary>
    protected Rect gameRect;

    /// <summary>
    /// Horizontal offset of the card strip. The target is chosen from cardSetIndex and the current
    /// value walks toward it each frame. While they differ, moving is true and card pickups are
    /// refused.
    /// </summary>
    protected float targetGUIOffset;
    protected float currentGUIOffset;
    protected bool moving;

    /// <summary>
    /// Top-left corners of the four card slots inside one set, scaled in Start. DrawCard indexes it
    /// by slot 0 to 3.
    /// </summary>
    public Vector2[] cardPositions = new Vector2[0];
    /// <summary>
    /// True while a card is held and the pointer lies inside cardFrameCheck. It lights the drop
    /// frame and decides whether a release plays the card.
    /// </summary>
    protected bool selectedHover = false;

    public Rect cardFrameCheck = new Rect(0,0,0,0);

    /// <summary>
    /// Card id remembered at the last Android pickup, and the time of the last Android play.
    /// Android releases within one second of a play do not play again.
    /// </summary>
    protected CardID last = CardID.NONE;
    protected float lastUseTime = 0.0f;

    /// <summary>
    /// State of the play animation. showingUse draws cardUseID over the drop frame, and showStamp
    /// adds the stamp image part way through.
    /// </summary>
    protected bool showingUse = false;
    protected bool showStamp = false;
    protected CardID cardUseID = CardID.NONE;

    /// <summary>
    /// Backing field. Assign through selectedDistrictIndex so the "District" PlayerPrefs key
    /// follows the highlighted button.
    /// </summary>
    protected int _selectedDistrictIndex;
    /// <summary>
    /// Setting this also writes the district name for the current areaName. After a region change,
    /// areaName must already name the new region before the index is reset.
    /// </summary>
    protected int selectedDistrictIndex{
        get{
            return _selectedDistrictIndex;
        }

        set{
            _selectedDistrictIndex = value;
            SetDistrictInRegion(value);
        }
    }

    /// <summary>
    /// Scale, text and position of the floating effect label, set by ShowEffect and read by
    /// DrawAreaGUI.
    /// </summary>
    protected float effectScale = 0.5f;
    protected string effectString = string.Empty;
    protected Vector2 effectPos = Vector2.zero;
    public Vector2 choleraLabelPos = new Vector2(0,0);
    
    /// <summary>
    /// Card held under the pointer, or null. SetSelectedCard sets it once the press is confirmed,
    /// and ClearSelectedCard clears it after release.
    /// </summary>
    protected AdvisorCard selectedCard = null;

    public Vector2 arrowLeftPos = Vector2.zero;
    public Vector2 arrowRightPos = Vector2.zero;

    public Vector2 healthButtonPos = Vector2.zero;
    public Vector2 popularityButtonPos = Vector2.zero;
    public Vector2 controlButtonPos = Vector2.zero;
    public Vector2 relationButtonPos = Vector2.zero;

    /// <summary>
    /// Which of the eight card sets is shown: 0 and 1 health, 2 and 3 popularity, 4 and 5 control,
    /// 6 and 7 relations. The arrow buttons clamp it to 0..7.
    /// </summary>
    public int cardSetIndex = 0;

    public Rect cardUseRect = new Rect(0,0,0,0);


    // changing numbers on the GUI
    public Vector2 foodPos = new Vector2(0,0);
    public Vector2 refugeesPos = new Vector2(0,0);
    public Vector2 choleraPos = new Vector2(0,0);
    public Vector2 consumptionPos = new Vector2(0,0);
    public Vector2 floodPos = new Vector2(0,0);
    public Vector2 campPos = new Vector2(0,0);
    public Vector2 powerPos = new Vector2(0,0);
    public Vector2 armyPos = new Vector2(0,0);
    public Vector2 popularityPos = new Vector2(0,0);
    public Vector2 controlPos = new Vector2(0,0);

    /// <summary>
    /// Set while ShowEffect runs; DrawAreaGUI draws effectString only then.
    /// </summary>
    protected bool showingEffect = false;
    protected Color effectColor = new Color();

    /// <summary>
    /// Flipped by RunBlinking every 0.85 seconds. District warning icons whose condition holds are
    /// drawn solid only while it is true.
    /// </summary>
    private bool blink = false;

    protected Color greenBlink = Color.green;
    protected Color redBlink = Color.red;

    public Texture2D fataLabel;
    public Texture2D khyberLabel;
    public Texture2D northPunjabLabel;
    public Texture2D northSindhLabel;
    public Texture2D northBaloLabel;
    public Texture2D southPunjabLabel;
    public Texture2D southSindhLabel;
    public Texture2D southBaloLabel;

    /// <summary>
    /// Highlight flags that SetColorCheck raises for two seconds after a card is played.
    /// AdjustColor turns each flag into a green tint on its row, or a red tint for the Neg flags.
    /// </summary>
    protected bool food = false;
    protected bool refugees = false;
    protected bool cholera = false;
    protected bool consumption = false;
    protected bool flood = false;
    protected bool camp = false;
    protected bool power = false;
    protected bool powerPerTurn = false;
    protected bool army = false;
    protected bool popularity = false;
    protected bool control = false;
    protected bool powerPerTurnNeg = false;
    protected bool popularityNeg = false;
    protected bool controlNeg = false;
    protected bool regionPower = false;
    protected bool armyNeg = false;
    protected bool health = false;

    /// <summary>
    /// Styles and positions for the two arrows that step through the eight regions in a fixed ring.
    /// </summary>
    public GUIStyle nextRegionButton;
    public GUIStyle prevRegionButton;
    public Vector2 nextRegionButtonPos;
    public Vector2 prevRegionButtonPos;
    #endregion

    #region GUI Display Toggling
    /// <summary>
    /// Registers DrawAreaGUI only while no block is open. The two intro tutorials are requested on
    /// that registration, and depth 10 is applied to the block after it is created.
    /// </summary>
    protected void ShowAreaGUI()
    {
        if(areaBlock == null)
        {
            areaBlock = GUIController.get.ShowBlock(DrawAreaGUI,0);
            areaBlock.depth = 10;
			// INITIAL - Show tutorial on initial view
			TutorialController.get.ShowTutorial(TutorialId.Area_Intro);
			TutorialController.get.ShowTutorial(TutorialId.Area_Intro2);
        }
    }

    /// <summary>
    /// Checks GUIController.exist before reaching GUIController.get. Clearing areaBlock afterwards
    /// lets ShowAreaGUI register again later.
    /// </summary>
    protected void HideAreaGUI()
    {
        if(areaBlock != null && GUIController.exist)
        {
            GUIController.get.CloseBlock(areaBlock, 0);
            areaBlock = null;
        }
    }
    #endregion

    #region Unity Functions
    /// <summary>
    /// Order matters here. regionData must be loaded before the selectedDistrictIndex assignment,
    /// and every layout field must be converted before ShowAreaGUI makes DrawAreaGUI live. Each
    /// field is overwritten with its own converted value, so this conversion must run once per
    /// instance.
    /// </summary>
    void Start()
    {
        areaName = PlayerPrefs.GetString("Area"); // find out which area to draw
        // Any advisor string other than the three named opens the control sets at index 4. For
        // example, "Popularity" gives index 2, and with a Ratio of 0.5 the starting offset is
        // -1024. That equals HandleGUIMovement's target for set 2, so the strip starts in place
        // without sliding.
        string currentAdvisor = PlayerPrefs.GetString("CurrentAdvisor");

        // Start at correct set of cards
        cardSetIndex = currentAdvisor == "Health" ? 0 :
                        currentAdvisor == "Popularity" ? 2 :
                        currentAdvisor == "ForeignRelations" ? 6 : 4;
        // Scaled like HandleGUIMovement's targets, so the strip starts in place.
        currentGUIOffset = cardSetIndex * -1024 * GUIScale.Ratio;

        // Cached once; ShiftToNeighborRegion later uses this same instance.
        dataController = DataController.get;

        // GetRegionID maps the display name to an id. The region must have at least one district,
        // since index 0 is read at once.
        regionData = dataController.GetRegion(dataController.GetRegionID(areaName)); // store the specific region data
        districtData = regionData.districts[0]; // set the initial district info
        // Assigned through the property so the "District" key is written for district 0 of this
        // region.
        selectedDistrictIndex = 0;

        // Started by string name, so stopping them would need the same strings.
        StartCoroutine("RunRed");
        StartCoroutine("RunGreen");
        StartCoroutine("RunBlinking");

        // Every later BeginArea in DrawAreaGUI is nested inside this rectangle.
        gameRect = GUIScale.CalculateNewScreenPosition(Screen.width, Screen.height);

        infoArea = GUIScale.ScaleOffset(infoArea);
        districtArea = GUIScale.ScaleOffset(districtArea);
        cardArea = GUIScale.ScaleOffset(cardArea);
        cardChoiceArea = GUIScale.ScaleOffset(cardChoiceArea);
        cardFrameCheck = GUIScale.ScaleOffset(cardFrameCheck);
        choleraLabelPos = GUIScale.ScaleOffset(choleraLabelPos);
        

        cardTitleArea = GUIScale.ScaleOffset(cardTitleArea);
        cardCostArea = GUIScale.ScaleOffset(cardCostArea);
        cardHeaderArea = GUIScale.ScaleOffset(cardHeaderArea);
        cardInfoArea = GUIScale.ScaleOffset(cardInfoArea);
        cardCountArea = GUIScale.ScaleOffset(cardCountArea);
        
        // Slot corners get the same conversion as the other positions, so DrawCard can use them
        // directly.
        for(var i = 0; i < cardPositions.Length; i++)
            cardPositions[i] = GUIScale.ScaleOffset(cardPositions[i]);

        arrowLeftPos = GUIScale.ScaleOffset(arrowLeftPos);
        arrowRightPos = GUIScale.ScaleOffset(arrowRightPos);

        healthButtonPos = GUIScale.ScaleOffset(healthButtonPos);
        popularityButtonPos = GUIScale.ScaleOffset(popularityButtonPos);
        controlButtonPos = GUIScale.ScaleOffset(controlButtonPos);
        relationButtonPos = GUIScale.ScaleOffset(relationButtonPos);

        cardStampPos = GUIScale.ScaleOffset(cardStampPos);

        cardUseRect = GUIScale.ScaleOffset(cardUseRect);

        foodPos = GUIScale.ScaleOffset(foodPos);
        refugeesPos = GUIScale.ScaleOffset(refugeesPos);
        choleraPos = GUIScale.ScaleOffset(choleraPos);
        consumptionPos = GUIScale.ScaleOffset(consumptionPos);
        floodPos = GUIScale.ScaleOffset(floodPos);
        campPos = GUIScale.ScaleOffset(campPos);
        powerPos = GUIScale.ScaleOffset(powerPos);
        armyPos = GUIScale.ScaleOffset(armyPos);
        popularityPos = GUIScale.ScaleOffset(popularityPos);
        controlPos = GUIScale.ScaleOffset(controlPos);

        // The arrow styles are converted too. Their background texture sizes times Ratio give the
        // button rectangles in DrawAreaGUI.
        nextRegionButton = GUIScale.Scale(nextRegionButton);
        prevRegionButton = GUIScale.Scale(prevRegionButton);
        nextRegionButtonPos = GUIScale.ScaleOffset(nextRegionButtonPos);
        prevRegionButtonPos = GUIScale.ScaleOffset(prevRegionButtonPos);

        ShowAreaGUI();
    }
    
    /// <summary>
    /// Unity calls this when the component is disabled or destroyed, so the GUI block never
    /// outlives it.
    /// </summary>
    void OnDisable()
    {
        HideAreaGUI();
    }

    /// <summary>
    /// HandleCardCursor runs before the hover test below. A release is therefore judged by the
    /// selectedHover value computed on the previous frame.
    /// </summary>
    void Update() //every frame, essentially, whatever you want to cram in!
    {
        HandleCardCursor();
        HandleGUIMovement();

        if(selectedCard != null)
        {
            // Converts the mouse position to GUI space. The game area's horizontal offset is
            // removed and y is flipped against gameRect.height. For example, in a 768-high area a
            // pointer at screen y 700 becomes GUI y 68.
            Vector2 checker = new Vector2(Input.mousePosition.x - GUIScale.xCoordinate, gameRect.height - Input.mousePosition.y);

            // Android reads the first touch instead, turned into GUI space the same way.
            if(Application.platform == RuntimePlatform.Android && Input.touchCount > 0)
                checker = new Vector2(Input.touches[0].position.x - GUIScale.xCoordinate, gameRect.height - Input.touches[0].position.y);
            // cardFrameCheck is the scaled drop zone. With nothing held, hover is forced false
            // below.
            selectedHover = cardFrameCheck.Contains(checker);
        }
        else
        {
            selectedHover = false;
        }
    }

    /// <summary>
    /// Plays the held card when the pointer is released over the drop frame. It schedules the held
    /// card to be cleared on every release, whether or not a card was played.
    /// </summary>
    protected void HandleCardCursor()
    {
        // RELEASING MOUSE - call coroutine to use card
        if(Application.platform == RuntimePlatform.Android) // different input script
        {
            // On Android a release means no touches remain, and the card comes from last, stored
            // at pickup, rather than from selectedCard. This branch is entered on every frame
            // without touches, and each time it starts another clear.
            if(Input.touchCount == 0)
            {
                if(selectedHover && last != CardID.NONE)
                {
                    // One-second gap: a play at time 10.0 blocks further Android plays until time
                    // passes 11.0, but the clear below still runs.
                    if(Time.time > lastUseTime + 1.0f)
                    {
                        // DataController applies the card first. Then come the sound, the
                        // on-screen play animation and the two-second row highlights, and
                        // lastUseTime starts the gap.
                        DataController.get.UseCard(last);
                        Sound.get.PlayPlayCard();
                        StartCoroutine(ShowCardUse(last));
                        StartCoroutine(SetColorCheck(last));
                        lastUseTime = Time.time;
                    }
                }

                StartCoroutine("ClearSelectedCard");
            }
        }
        else // PC
        {
            // GetMouseButtonUp is true only on the frame the left button is released, so this
            // branch runs once per release.
            if(Input.GetMouseButtonUp(0))
            {
                if(selectedHover)
                {
                    DataController.get.UseCard(selectedCard.id);
                    Sound.get.PlayPlayCard();
                    StartCoroutine(ShowCardUse(selectedCard.id));
                    StartCoroutine(SetColorCheck(selectedCard.id));
                }
                StartCoroutine("ClearSelectedCard");
            }
        }
    }

    /// <summary>
    /// Timeline of a play. The stamp appears after 0.4 s and holds for 0.6 s. Card and stamp then
    /// fade over 0.65 s, about 1.65 s in all, and the flags are cleared. While showingUse is set,
    /// DrawCard refuses new pickups.
    /// </summary>
    protected IEnumerator ShowCardUse(CardID cardID)
    {
        cardUseID = cardID;
        shownAlpha = 1.0f;
        showingUse = true;

        yield return new WaitForSeconds(0.4f);
        showStamp = true;
        Sound.get.PlayStamp();

        yield return new WaitForSeconds(0.6f);

        float fadeTime = 0.65f;
        float start = Time.time;
        float elapsed = 0;
        
        // The do-while runs at least one fade frame. Halfway, at elapsed 0.325, alpha is 0.5.
        // Mathf.Lerp clamps its fraction, so a late last frame cannot go below 0, and alpha is
        // then pinned at exactly 0.
        do
        {
            elapsed = Time.time - start;
            shownAlpha = Mathf.Lerp(1.0f, 0.0f, elapsed/fadeTime);
            yield return 0;
        } while (elapsed < fadeTime);

        shownAlpha = 0.0f;
        showingUse = false;
        showStamp = false;
        cardUseID = CardID.NONE;
    }

    /// <summary>
    /// Runs every frame. It maps cardSetIndex to a target offset of -1024 times Ratio per set and
    /// saves that set's advisor name to PlayerPrefs. It then moves the strip toward the target at
    /// 3000 units per second and snaps to the target when a step would pass it.
    /// </summary>
    protected void HandleGUIMovement()
    {
        // move the cards left or right towards the selected set and stop there
        switch(cardSetIndex)
        {
            case(0):
                targetGUIOffset = 0f;
                // Both sets of an advisor save the same name. Start maps each name back to the
                // advisor's first set, so leaving on set 5 reopens on set 4.
                PlayerPrefs.SetString("CurrentAdvisor", "Health");
                break;
            case(1):
                targetGUIOffset = -1024f * GUIScale.Ratio;
                PlayerPrefs.SetString("CurrentAdvisor", "Health");
                break;
            case(2):
                targetGUIOffset = -2048f * GUIScale.Ratio;
                PlayerPrefs.SetString("CurrentAdvisor", "Popularity");
                break;
            case(3):
                targetGUIOffset = -3072f * GUIScale.Ratio;
                PlayerPrefs.SetString("CurrentAdvisor", "Popularity");
                break;
            case(4):
                targetGUIOffset = -4096f * GUIScale.Ratio;
                PlayerPrefs.SetString("CurrentAdvisor", "Control");
                break;
            case(5):
                targetGUIOffset = -5120f * GUIScale.Ratio;
                PlayerPrefs.SetString("CurrentAdvisor", "Control");
                break;
            case(6):
                targetGUIOffset = -6144f * GUIScale.Ratio;
                PlayerPrefs.SetString("CurrentAdvisor", "ForeignRelations");
                break;
            case(7):
                targetGUIOffset = -7168f * GUIScale.Ratio;
                PlayerPrefs.SetString("CurrentAdvisor", "ForeignRelations");
                break;
            // An index outside 0..7 targets offset 0 and leaves CurrentAdvisor unchanged.
            default:
                targetGUIOffset = 0f;
                break;
        }

        // At 60 frames a second each step is about 3000 times 0.0167, or 50 units. Sliding from 0
        // to -1024 with Ratio 1 takes about 21 frames, and the last step is cut to land on the
        // target.
        if(targetGUIOffset < currentGUIOffset)
        {
            moving = true;
            currentGUIOffset -= 3000f*Time.deltaTime;
            if(targetGUIOffset >= currentGUIOffset)
            {
                currentGUIOffset = targetGUIOffset;
            }
        }
        else if(targetGUIOffset > currentGUIOffset)
        {
            moving = true;
            currentGUIOffset += 3000f*Time.deltaTime;
            if(targetGUIOffset <= currentGUIOffset)
            {
                currentGUIOffset = targetGUIOffset;
            }
        }
        else
        {
            // moving becomes false only once the offsets are exactly equal, which is why the two
            // branches above snap to the target.
            moving = false;
            currentGUIOffset = targetGUIOffset;
        }
    }
    #endregion

    #region Draw Functions
    // the main draw function! draws everything based on current values
    protected void DrawAreaGUI(GUIController.GUIBlock block)
    {
        // All areas below are relative to gameRect. Each BeginArea must be matched by an EndArea
        // in reverse order, or the GUILayout area stack is left unbalanced.
        GUILayout.BeginArea(gameRect); // start of whole screen GUI scaling

            GUILayout.BeginArea(infoArea, Styles.get.blackBackground); // for region area graphics and text
                // Header block: the region name text on top and, below it, the region's name image
                // from GetNameLabel.
                GUILayout.BeginArea(new Rect (7,7,infoArea.width-10,81*GUIScale.Ratio), Styles.get.header1); // first info block
                    GUILayout.BeginArea(new Rect(0, 0,infoArea.width - 10, 46*GUIScale.Ratio));

                    GUILayout.BeginVertical();
                    GUILayout.FlexibleSpace();
                    GUILayout.BeginHorizontal();
                    GUILayout.FlexibleSpace();
                    GUILayout.Label(areaName, Styles.get.labelLt27);
                    GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();
                    GUILayout.FlexibleSpace();
                    GUILayout.EndVertical();

                    GUILayout.EndArea();

                    // BEGIN name text
                    GUILayout.BeginArea(new Rect(0, 46*GUIScale.Ratio,infoArea.width - 10, 30*GUIScale.Ratio));
                    GUILayout.BeginVertical();
                    GUILayout.FlexibleSpace();
                    GUILayout.BeginHorizontal();
                    GUILayout.FlexibleSpace();
                    GUILayout.Label(GetNameLabel()); //changes between different region names
                    GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();
                    GUILayout.FlexibleSpace();
                    GUILayout.EndVertical();
                    GUILayout.EndArea();
                    // END name text
                GUILayout.EndArea(); // end first infoblock

                // Copies of labelRss17 with a changed alignment, so the shared style is left
                // untouched. Left alignment is for captions, right alignment for numbers.
                GUIStyle labelGUIStyle = new GUIStyle(Styles.get.labelRss17);
                labelGUIStyle.alignment = TextAnchor.MiddleLeft;
                GUIStyle labelNumGUIStyle = new GUIStyle(Styles.get.labelRss17);
                labelNumGUIStyle.alignment = TextAnchor.MiddleRight;
            
                // BEGIN info areas for health popularity control
                AdjustColor(this.health, true);
                GUILayout.BeginArea(new Rect(7, 88*GUIScale.Ratio, infoArea.width - 10*GUIScale.Ratio, 34*GUIScale.Ratio), Styles.get.infoBar);
                    Texture2D infoImage = Styles.get.healthIcon;
                    GUI.Label(new Rect(0, 0, infoImage.width*GUIScale.Ratio, infoImage.height*GUIScale.Ratio), infoImage, Styles.get.iconStyle);
                    GUI.Label(new Rect((infoImage.width-12)*GUIScale.Ratio, 0, 110*GUIScale.Ratio, 30*GUIScale.Ratio), Local.STR["Health"], labelGUIStyle);

                    // Dividing by 100 gives the fill fraction. Health 40 gives 0.4, so the clip
                    // group is 92 of the bar's 230 width. The red bar is drawn full width inside
                    // the group and only that part shows.
                    float healthPercent = (float)regionData.health / 100.0f;
                    GUI.Label(new Rect(110*GUIScale.Ratio, 0, 230f, 34*GUIScale.Ratio), string.Empty, Styles.get.emptyBar);
                    GUI.BeginGroup(new Rect(110*GUIScale.Ratio, 0, 230f*healthPercent, 34*GUIScale.Ratio));
                    RestoreColor();
                    GUI.Label(new Rect(0, 0, 230f, 34*GUIScale.Ratio), string.Empty, Styles.get.redBar);
                    GUI.EndGroup();
                GUILayout.EndArea();
                RestoreColor();

                // Both calls run in turn, so when popularity and popularityNeg are both set, the
                // later red tint overwrites the green one.
                AdjustColor(this.popularity, true);
                AdjustColor(this.popularityNeg, false);
                GUILayout.BeginArea(new Rect(7, 122*GUIScale.Ratio, infoArea.width - 10*GUIScale.Ratio, 34*GUIScale.Ratio), Styles.get.infoBar);
                    Texture2D infoImage2 = Styles.get.popularityIcon;
                    GUI.Label(new Rect(0, 0, infoImage2.width*GUIScale.Ratio, infoImage2.height*GUIScale.Ratio), infoImage2, Styles.get.iconStyle);
                    GUI.Label(new Rect((infoImage2.width-12)*GUIScale.Ratio, 0, 110*GUIScale.Ratio, 30*GUIScale.Ratio), Local.STR["Popularity"], labelGUIStyle);

                    float popularityPercent = (float)regionData.popularity / 100.0f;

                    GUI.Label(new Rect(110*GUIScale.Ratio, 0, 230f, 34*GUIScale.Ratio), string.Empty, Styles.get.emptyBar);
                    GUI.BeginGroup(new Rect(110*GUIScale.Ratio, 0, 230f*popularityPercent, 34*GUIScale.Ratio));
                    GUI.Label(new Rect(0, 0, 230f, 34*GUIScale.Ratio), string.Empty, Styles.get.orangeBar);
                    GUI.EndGroup();
                GUILayout.EndArea();
                RestoreColor();

                AdjustColor(this.control, true);
                AdjustColor(this.controlNeg, false);
                GUILayout.BeginArea(new Rect(7, 156*GUIScale.Ratio, infoArea.width - 10*GUIScale.Ratio, 34*GUIScale.Ratio), Styles.get.infoBar);
                    Texture2D infoImage3 = Styles.get.controlIcon;
                    GUI.Label(new Rect(0, 0, infoImage3.width*GUIScale.Ratio, infoImage3.height*GUIScale.Ratio), infoImage3, Styles.get.iconStyle);
                    GUI.Label(new Rect((infoImage3.width-12)*GUIScale.Ratio, 0, 110*GUIScale.Ratio, 30*GUIScale.Ratio), Local.STR["Control"], labelGUIStyle);

                    float controlPercent = (float)regionData.control / 100.0f;

                    GUI.Label(new Rect(110*GUIScale.Ratio, 0, 230f, 34*GUIScale.Ratio), string.Empty, Styles.get.emptyBar);
                    GUI.BeginGroup(new Rect(110*GUIScale.Ratio, 0, 230f*controlPercent, 34*GUIScale.Ratio));
                    GUI.Label(new Rect(0, 0, 230f, 34*GUIScale.Ratio), string.Empty, Styles.get.greenBar);
                    GUI.EndGroup();
                GUILayout.EndArea();
                RestoreColor();
                // END info areas for health popularity control

                // BEGIN army info area
                AdjustColor(this.army, true);
                AdjustColor(this.armyNeg, false);
                GUILayout.BeginArea(new Rect(7, 190*GUIScale.Ratio, infoArea.width - 10*GUIScale.Ratio, 34*GUIScale.Ratio), Styles.get.infoBar);
                    Texture2D infoImage4 = Styles.get.armyRebelIcon;
                    GUI.Label(new Rect(0, 0, infoImage4.width*GUIScale.Ratio, infoImage4.height*GUIScale.Ratio), infoImage4, Styles.get.iconStyle);
                    GUI.Label(new Rect((infoImage4.width-12)*GUIScale.Ratio, 0, 110*GUIScale.Ratio, 30*GUIScale.Ratio), Local.STR["ArmiesNRebels"], labelGUIStyle);
                    // Shows armies and rebels as "armies/rebels", right-aligned.
                    GUI.Label(new Rect(220*GUIScale.Ratio, 0, 100*GUIScale.Ratio, 30*GUIScale.Ratio), regionData.armies.ToString() + "/" + regionData.rebels.ToString(), labelNumGUIStyle);
                GUILayout.EndArea();
                RestoreColor();
                // END army info area

                // BEGIN political power generation area
                AdjustColor(this.regionPower, true);
                GUILayout.BeginArea(new Rect(7, 224*GUIScale.Ratio, infoArea.width - 10*GUIScale.Ratio, 34*GUIScale.Ratio), Styles.get.infoBar);
                    Texture2D infoImage5 = Styles.get.politicalPowerIcon;
                    GUI.Label(new Rect(0, 0, infoImage5.width*GUIScale.Ratio, infoImage5.height*GUIScale.Ratio), infoImage5, Styles.get.iconStyle);
                    GUI.Label(new Rect((infoImage5.width-12)*GUIScale.Ratio, 0, 110*GUIScale.Ratio, 30*GUIScale.Ratio), Local.STR["PoliticalPower"], labelGUIStyle);
                    GUI.Label(new Rect(220*GUIScale.Ratio, 0, 100*GUIScale.Ratio, 30*GUIScale.Ratio), regionData.politicalPowerGeneration.ToString() + Local.STR["PerTurn"], labelNumGUIStyle);
                GUILayout.EndArea();
                RestoreColor();
                // END political power generation area

                // BEGIN region buttons
                Rect prevRegionButtonRect = new Rect(prevRegionButtonPos.x, prevRegionButtonPos.y, prevRegionButton.normal.background.width * GUIScale.Ratio, prevRegionButton.normal.background.height * GUIScale.Ratio);
                if(GUI.Button(prevRegionButtonRect, string.Empty, prevRegionButton))
                {
                    Sound.get.PlayDistrict();
                    // ShiftToNeighborRegion swaps areaName, regionData and districtData first. The
                    // index reset then highlights district 0 and writes its name for the new
                    // region.
                    ShiftToNeighborRegion(false);
                    selectedDistrictIndex = 0;
                }

                Rect nextRegionButtonRect = new Rect(nextRegionButtonPos.x, nextRegionButtonPos.y, nextRegionButton.normal.background.width * GUIScale.Ratio, nextRegionButton.normal.background.height * GUIScale.Ratio);
                if(GUI.Button(nextRegionButtonRect, string.Empty, nextRegionButton))
                {
                    Sound.get.PlayDistrict();
                    ShiftToNeighborRegion(true);
                    selectedDistrictIndex = 0;
                }
                // END region buttons
            GUILayout.EndArea(); // end of whole info area GUI scaling

            // District panel: a header, one button per district of the region, a row of four
            // warning icons per district, then statistic rows for districtData.
            GUILayout.BeginArea(districtArea, Styles.get.blackBackground); // for region area graphics and text
                // BEGIN district top box
                GUILayout.BeginArea(new Rect (7,7*GUIScale.Ratio,districtArea.width-10,114*GUIScale.Ratio), Styles.get.header2);
                    // BEGIN district name text
                    GUILayout.BeginArea(new Rect(0, 0,districtArea.width - 10, 46*GUIScale.Ratio));
                    GUILayout.BeginVertical();
                    GUILayout.FlexibleSpace();
                    GUILayout.BeginHorizontal();
                    GUILayout.FlexibleSpace();
                    GUILayout.Label(Local.STR["Districts"], Styles.get.labelLt27);
                    GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();
                    GUILayout.FlexibleSpace();
                    GUILayout.EndVertical();
                GUILayout.EndArea();
                     // END district name text

                    int districtCount = regionData.districts.Count;

                    // BEGIN district buttons
                    GUILayout.BeginArea(new Rect(0, 50 * GUIScale.Ratio, districtArea.width - 10,32* GUIScale.Ratio));
                    GUILayout.BeginHorizontal();
                    GUILayout.FlexibleSpace();
                    // Each button is 139 times Ratio wide, and the flexible spaces center the row.
                    // A click sets districtData and the index together, and the two must stay
                    // paired.
                    for(int i = 0; i < districtCount; i++)
                    {
                        GUIStyle gs = (selectedDistrictIndex == i) ? Styles.get.districtSelectedButton : Styles.get.districtButton;

                        if(GUILayout.Button(dataController.GetDistrictName(regionData.districts[i].districtID), gs, GUILayout.Width(139 * GUIScale.Ratio)))
                        {
                            Sound.get.PlayDistrict();
                            districtData = regionData.districts[i];
                            selectedDistrictIndex = i;
                        }
                        // Resets the tint after each button so no district's color carries into
                        // the next.
                        GUI.color = Color.white;
                    }
                    GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();
                    GUILayout.FlexibleSpace();
                    GUILayout.EndArea();

                    // BEGIN district icon boxes
                    GUILayout.BeginArea(new Rect(0, 84 * GUIScale.Ratio, districtArea.width - 10,32* GUIScale.Ratio));
                    GUILayout.BeginHorizontal();
                    GUILayout.FlexibleSpace();
                    // For each district, four icons are drawn. Refugees shows when refugees is
                    // above 0. Flood shows when the district is flooded and its risk is above 0.
                    // Food shows when storage is 0 or less. Cholera shows when present. A met
                    // condition is solid white on the blink phase; otherwise the icon is drawn at
                    // 20% alpha, so warnings flash in 0.85-second steps.
                    for(int i = 0; i < districtCount; i++)
                    {
                        bool refugeesIconBlink = regionData.districts[i].refugees > 0;
                        // GUI.color is saved and restored after the four icons so the alpha
                        // changes do not reach later rows.
                        Color originalColor = GUI.color;

                        GUI.color = refugeesIconBlink && blink ? Color.white : new Color(1,1,1,0.2f);
                        GUILayout.Label(Styles.get.refugeesIcon, GUIStyle.none, GUILayout.Width(27*GUIScale.Ratio));
                    
                        bool floodIconBlink = regionData.districts[i].flooded && regionData.districts[i].floodRisk > 0;
                        GUI.color = floodIconBlink && blink ? Color.white : new Color(1,1,1,0.2f);
                        GUILayout.Label(Styles.get.floodRiskIcon, GUIStyle.none, GUILayout.Width(27*GUIScale.Ratio));

                        bool foodIconBlink = regionData.districts[i].foodStorage <= 0;
                        GUI.color = foodIconBlink && blink ? Color.white : new Color(1,1,1,0.2f);
                        GUILayout.Label(Styles.get.foodNWaterIcon, GUIStyle.none, GUILayout.Width(27*GUIScale.Ratio));
                    
                        bool choleraIconBlink = regionData.districts[i].cholera;
                        GUI.color = choleraIconBlink && blink ? Color.white : new Color(1,1,1,0.2f);
                        GUILayout.Label(Styles.get.choleraIcon, GUIStyle.none, GUILayout.Width(27*GUIScale.Ratio));
                    
                        GUI.color = originalColor;
                    
                        // Puts 34 times Ratio of space between district groups only, not after the
                        // last, so the icon row stays centered like the buttons.
                        if(i < districtCount - 1)
                            GUILayout.Space(34 * GUIScale.Ratio);
                    }
                        GUILayout.FlexibleSpace();
                            GUILayout.EndHorizontal();
                    GUILayout.EndArea(); // end district icon boxes
                GUILayout.EndArea(); // end of district top box

                GUIStyle labelGUIStyle2 = new GUIStyle(Styles.get.labelRss17);
                labelGUIStyle2.alignment = TextAnchor.MiddleLeft;
                GUIStyle labelNumGUIStyle2 = new GUIStyle(Styles.get.labelRss17);
                labelNumGUIStyle2.alignment = TextAnchor.MiddleRight;
                                    
                // BEGIN flood risk area
                AdjustColor(this.flood, true);
                GUILayout.BeginArea(new Rect(7, 121*GUIScale.Ratio, districtArea.width - 10*GUIScale.Ratio, 34*GUIScale.Ratio), Styles.get.infoBar);
                    Texture2D infoImage6 = Styles.get.floodRiskIcon;
                    GUI.Label(new Rect(0, 0, infoImage6.width*GUIScale.Ratio, infoImage6.height*GUIScale.Ratio), infoImage6, Styles.get.iconStyle);
                    GUI.Label(new Rect((infoImage6.width-12)*GUIScale.Ratio, 0, 125*GUIScale.Ratio, 30*GUIScale.Ratio), Local.STR["FloodRisk"], labelGUIStyle2);


                    // floodRisk is a percentage. The clip width is 215·risk·0.01 (a risk of 50
                    // gives about 107), while the inner bar is drawn its full 215 wide and gets cut
                    // by the group.
                    float floodRiskPercent = districtData.floodRisk;
                    GUI.Label(new Rect(125*GUIScale.Ratio + 35*GUIScale.Ratio, 0, 215*GUIScale.Ratio, 34*GUIScale.Ratio), string.Empty, Styles.get.emptyBar);
                    GUI.BeginGroup(new Rect(125*GUIScale.Ratio + 35*GUIScale.Ratio, 0, (215*floodRiskPercent*0.01f)*GUIScale.Ratio, 34*GUIScale.Ratio));
                    GUI.Label(new Rect(0, 0, 215*GUIScale.Ratio, 34*GUIScale.Ratio), string.Empty, Styles.get.blueBar);
                    GUI.EndGroup();
                    // The percent text uses labelRss17 as is, without the copied alignment styles.
                    GUI.Label(new Rect(340*GUIScale.Ratio, 0, 100*GUIScale.Ratio, 29*GUIScale.Ratio), districtData.floodRisk.ToString() + "%", Styles.get.labelRss17);

                GUILayout.EndArea();
                RestoreColor();

                // The expected-flood row has no highlight flag. DateHelper turns the round number
                // into display text.
                GUILayout.BeginArea(new Rect(7, 155*GUIScale.Ratio, districtArea.width - 10, 34*GUIScale.Ratio), Styles.get.infoBar);
                    Texture2D infoImage7 = Styles.get.floodExpectedIcon;
                    GUI.Label(new Rect(0, 0, infoImage7.width*GUIScale.Ratio, infoImage7.height*GUIScale.Ratio), infoImage7, Styles.get.iconStyle);
                    GUI.Label(new Rect((infoImage7.width-12)*GUIScale.Ratio, 0, 125*GUIScale.Ratio, 30*GUIScale.Ratio), Local.STR["FloodExpected"], labelGUIStyle2);
                    GUI.Label(new Rect(150*GUIScale.Ratio, 0, 250*GUIScale.Ratio, 30*GUIScale.Ratio), DateHelper.DateString(districtData.expectedFloodRound), labelNumGUIStyle2);

                GUILayout.EndArea();
                // END flood expectation area

                // BEGIN refugees area
                AdjustColor(this.refugees, true);
                GUILayout.BeginArea(new Rect(7, 189*GUIScale.Ratio, districtArea.width - 10, 34*GUIScale.Ratio), Styles.get.infoBar);
                    Texture2D infoImage8 = Styles.get.refugeesIcon;
                
                    // The cholera flag tints this row only when the refugees flag is not already
                    // tinting it.
                    if(!this.refugees)
                        AdjustColor(this.cholera, true);
                
                    // draws the red indicator if there is cholera
                    if(districtData.cholera)
                    {
                        // The current color is kept and put back around the red warning text so
                        // the row keeps any tint it had.
                        Color c = GUI.color;
                        GUI.color = Color.red;
                        GUI.Label(new Rect(choleraLabelPos.x, choleraLabelPos.y, 200 * GUIScale.Ratio, 34*GUIScale.Ratio), Local.STR["CholeraInDistrict"], Styles.get.choleraLabel);
                        GUI.color = c;
                    }
                
                    GUI.Label(new Rect(0, 0, infoImage8.width*GUIScale.Ratio, infoImage8.height*GUIScale.Ratio), infoImage8, Styles.get.iconStyle);
                    // The caption is the localized format string with the district population
                    // filled in, where N0 adds group separators. The right-hand number is the
                    // refugee count.
                    GUI.Label(new Rect((infoImage8.width-12)*GUIScale.Ratio, 0, 125*GUIScale.Ratio, 30*GUIScale.Ratio), string.Format(Local.STR["Refugees_Of_Total"],districtData.population.ToString("N0")), labelGUIStyle2);
                    GUI.Label(new Rect(150*GUIScale.Ratio, 0, 250*GUIScale.Ratio, 30*GUIScale.Ratio), districtData.refugees.ToString("N0"), labelNumGUIStyle2);
                GUILayout.EndArea();
                RestoreColor();
                // END refugees area

                AdjustColor(this.camp, true);
                GUILayout.BeginArea(new Rect(7, 223*GUIScale.Ratio, districtArea.width - 10, 34*GUIScale.Ratio), Styles.get.infoBar);
                    Texture2D infoImage9 = Styles.get.campsIcon;
                    GUI.Label(new Rect(0, 0, infoImage9.width*GUIScale.Ratio, infoImage9.height*GUIScale.Ratio), infoImage9, Styles.get.iconStyle);
                    GUI.Label(new Rect((infoImage9.width-12)*GUIScale.Ratio, 0, 125*GUIScale.Ratio, 30*GUIScale.Ratio), Local.STR["Camps"], labelGUIStyle2);
                    // Capacity counts 250000 people per camp, so 2 camps with 120000 housed show
                    // as "120000/500000".
                    GUI.Label(new Rect(150*GUIScale.Ratio, 0, 250*GUIScale.Ratio, 30*GUIScale.Ratio), districtData.refugeesInCamps.ToString() + "/" + (districtData.camps * 250000).ToString(), labelNumGUIStyle2);
                GUILayout.EndArea();
                RestoreColor();
                
                // BEGIN food and water info area
                AdjustColor(this.food, true);
                // The food and consumption flags give the same green tint, so either one lights
                // this row.
                AdjustColor(this.consumption, true);
                GUILayout.BeginArea(new Rect(7, 257*GUIScale.Ratio, districtArea.width - 10, 34*GUIScale.Ratio), Styles.get.infoBar);
                    Texture2D infoImage10 = Styles.get.foodNWaterIcon;
                    GUI.Label(new Rect(0, 0, infoImage10.width*GUIScale.Ratio, infoImage10.height*GUIScale.Ratio), infoImage10, Styles.get.iconStyle);
                    GUI.Label(new Rect((infoImage10.width-12)*GUIScale.Ratio, 0, 125*GUIScale.Ratio, 30*GUIScale.Ratio), Local.STR["FoodAndWater"], labelGUIStyle2);
                    GUI.Label(new Rect(170*GUIScale.Ratio, 0, 100*GUIScale.Ratio, 30*GUIScale.Ratio), districtData.foodStorage.ToString(), labelNumGUIStyle2);

                    Color originalColor1 = GUI.color;
                    // Consumption is drawn red when it is at or below the district minimum. The
                    // color is restored so the following rows are unaffected.
                    if(districtData.foodConsumption <= districtData.minFoodConsumption)
                    {
                        GUI.color = Color.red;
                    }
                    GUI.Label(new Rect(150*GUIScale.Ratio, 0, 250*GUIScale.Ratio, 30*GUIScale.Ratio), districtData.foodConsumption.ToString() + Local.STR["PerTurn"], labelNumGUIStyle2);
                    GUI.color = originalColor1;
                GUILayout.EndArea();
                RestoreColor();
                // END food and water info area

                // BEGIN political power gen
                AdjustColor(this.power, true);
                AdjustColor(this.powerPerTurn, true);
                AdjustColor(this.powerPerTurnNeg, false);
                GUILayout.BeginArea(new Rect(7, 291*GUIScale.Ratio, districtArea.width - 10, 34*GUIScale.Ratio), Styles.get.infoBar);
                    Texture2D infoImage11 = Styles.get.politicalPowerIcon;
                    GUI.Label(new Rect(0, 0, infoImage11.width*GUIScale.Ratio, infoImage11.height*GUIScale.Ratio), infoImage11, Styles.get.iconStyle);
                    GUI.Label(new Rect((infoImage11.width-12)*GUIScale.Ratio, 0, 125*GUIScale.Ratio, 30*GUIScale.Ratio), Local.STR["PoliticalPower"], labelGUIStyle2);
                    GUI.Label(new Rect(150*GUIScale.Ratio, 0, 250*GUIScale.Ratio, 30*GUIScale.Ratio), districtData.politicalPowerGeneration.ToString() + Local.STR["PerTurn"], labelNumGUIStyle2);
                GUILayout.EndArea();
                RestoreColor();
            GUILayout.EndArea(); // end of whole district area GUI scaling
                 
            // Card panel: a header, the drop frame that lights while a held card hovers over it,
            // and, during a play, the played card and stamp over the frame.
            GUILayout.BeginArea(cardArea, Styles.get.blackBackground); // main card GUI area
                GUILayout.BeginArea(new Rect(7*GUIScale.Ratio, 7*GUIScale.Ratio, cardArea.width - 10*GUIScale.Ratio, 81*GUIScale.Ratio), Styles.get.header3);
                    GUILayout.BeginArea(new Rect(0, 0, cardArea.width - 10*GUIScale.Ratio, 46*GUIScale.Ratio));
                    GUILayout.BeginVertical();
                    GUILayout.FlexibleSpace();
                    GUILayout.BeginHorizontal();
                    GUILayout.FlexibleSpace();
                    GUILayout.Label(Local.STR["Card"], Styles.get.labelLt27);
                    GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();
                    GUILayout.FlexibleSpace();
                    GUILayout.EndVertical();
                GUILayout.EndArea();
            GUILayout.EndArea();
                
            //  BEGIN draws card selection
            if(GUI.Button(new Rect(21*GUIScale.Ratio, 70*GUIScale.Ratio,187*GUIScale.Ratio-7*GUIScale.Ratio,254*GUIScale.Ratio), Local.STR["CardPlacementArea"],selectedHover ? Styles.get.cardFrameGlow : Styles.get.cardFrame))
            {
                // this handles the BIG card selection box
            }
                
            // The play animation changes only the alpha of GUI.color to shownAlpha. The original
            // color is put back after the card and stamp are drawn.
            if(showingUse)
            {
                Color originalColor = GUI.color;
                GUI.color = new Color(originalColor.r, originalColor.g, originalColor.b, shownAlpha);
                DrawCardUseCard();
                
                if(showStamp)
                {
                    GUIStyle gs = Styles.get.cardStamp;
                    // The stamp is drawn at half its texture size, at cardStampPos.
                    GUI.Label(new Rect(cardStampPos.x, cardStampPos.y, gs.normal.background.width/2.0f, gs.normal.background.height/2.0f),string.Empty, gs);
                }
                GUI.color = originalColor;
            }
            GUILayout.EndArea(); // end of MAIN CARD GUI

            // The strip is eight sets wide and shifted left by currentGUIOffset. Set i sits at
            // cardChoiceArea.width times i inside it, so changing the offset slides whole sets
            // into view.
            GUILayout.BeginArea(new Rect(cardChoiceArea.x + currentGUIOffset, cardChoiceArea.y, cardChoiceArea.width*8,cardChoiceArea.height)); // scaling area
                DrawCardSet(AdvisorTopic.HEALTH, 0);
                DrawCardSet(AdvisorTopic.HEALTH, 1);
                DrawCardSet(AdvisorTopic.POPULARITY, 2);
                DrawCardSet(AdvisorTopic.POPULARITY, 3);
                DrawCardSet(AdvisorTopic.CONTROL, 4);
                DrawCardSet(AdvisorTopic.CONTROL, 5);
                DrawCardSet(AdvisorTopic.RELATIONS, 6);
                DrawCardSet(AdvisorTopic.RELATIONS, 7);
            GUILayout.EndArea(); // scaling area

            float arrowX = Styles.get.healthButton.normal.background.width * GUIScale.Ratio;
            float arrowY = Styles.get.healthButton.normal.background.height * GUIScale.Ratio;
            // Arrow button size comes from the left arrow's texture and is used for both buttons,
            // times Ratio.
            GUIStyle gsLeft = Styles.get.arrowLeft;
            GUIStyle gsRight = Styles.get.arrowRight;
            arrowX = gsLeft.normal.background.width;
            arrowY = gsLeft.normal.background.height;

            // GUI.enabled disables the left arrow on set 0 and the right arrow on set 7. It is set
            // back to true after both buttons so later controls stay active.
            GUI.enabled = cardSetIndex > 0;
            if(GUI.Button(new Rect(arrowLeftPos.x, arrowLeftPos.y, arrowX * GUIScale.Ratio, arrowY * GUIScale.Ratio), string.Empty, gsLeft))
            {
                Sound.get.PlayCardShuffle();
                cardSetIndex = Mathf.Clamp(cardSetIndex - 1, 0, 7);
                // Moving onto a relations set, index 6 or 7, clears the Blink_FRCardsButton
                // variable in InfoController.
                if(cardSetIndex > 5)
                    InfoController.get.ClearVariable("Blink_FRCardsButton");
            }
            GUI.enabled = cardSetIndex < 7;
            if(GUI.Button(new Rect(arrowRightPos.x, arrowRightPos.y, arrowX * GUIScale.Ratio, arrowY * GUIScale.Ratio), string.Empty, gsRight))
            {
                Sound.get.PlayCardShuffle();
                cardSetIndex = Mathf.Clamp(cardSetIndex + 1, 0, 7);
                if(cardSetIndex > 5)
                    InfoController.get.ClearVariable("Blink_FRCardsButton");
            }
            GUI.enabled = true;
            
            // draws the card being held by the cursor
            if(selectedCard != null)
                DrawSelectedCard();
            // END draws card selection

            if(showingEffect)
            {
                // The label is placed at foodPos, replacing the position ShowEffect stored. Its
                // 250 by 90 rectangle is scaled by effectScale around the rectangle's center.
                effectPos = foodPos;
                Rect effectRect = new Rect(effectPos.x, effectPos.y, 250, 90);
                Color originalColor = GUI.color;
                GUI.color = effectColor;

                GUIUtility.ScaleAroundPivot(new Vector2(effectScale, effectScale),new Vector2(effectPos.x + effectRect.width/2, effectPos.y + effectRect.height/2));
                GUI.Label(effectRect, effectString, Styles.get.guiEffect);
                // Resetting the matrix keeps the scale from affecting anything drawn after the
                // label.
                GUI.matrix = Matrix4x4.identity;

                GUI.color = originalColor;
            }

        GUILayout.EndArea(); // end of whole screen GUI scaling
    }

    /// <summary>
    /// Draws set i of the strip. Even i shows cards 0 to 3 of the topic's array and odd i shows
    /// cards 4 to 7, so each array needs eight entries. For example, i = 3 is popularity, placed at
    /// 3 times cardChoiceArea.width, showing cards 4 to 7.
    /// </summary>
    protected void DrawCardSet(AdvisorTopic topic, int i)
    {
        // all cards 187 x 263
        Rect setArea = new Rect(cardChoiceArea.width * i, 0,cardChoiceArea.width,cardChoiceArea.height);
        AdvisorCard[] cards = null;
        if(topic == AdvisorTopic.HEALTH)
            cards = DataController.get.healthCards;
        else if(topic == AdvisorTopic.POPULARITY)
            cards = DataController.get.popularityCards;
        else if(topic == AdvisorTopic.CONTROL)
            cards = DataController.get.controlCards;
        else if(topic == AdvisorTopic.RELATIONS)
            cards = DataController.get.relationsCards;

        bool setTwo = i % 2 == 1;
        GUILayout.BeginArea(setArea);
        for(int j = 0; j < 4; j++)
        {
            DrawCard(topic, j, cards[j + (setTwo ? 4 : 0)]);
        }
        GUILayout.EndArea();
    }

    /// <summary>
    /// Draws one card in its slot and starts a pickup when it is pressed. GUI.enabled is set false
    /// by any disabling condition below and set back to true at the end, so the next card starts
    /// enabled.
    /// </summary>
    protected void DrawCard(AdvisorTopic topic, int slot, AdvisorCard card)
    {
        GUIStyle cardStyle = topic == AdvisorTopic.POPULARITY ? Styles.get.popularityCard : topic == AdvisorTopic.CONTROL ? Styles.get.controlCard : topic == AdvisorTopic.HEALTH ? Styles.get.healthCard : Styles.get.relationsCard;
        string cardAdvisorTag = topic == AdvisorTopic.POPULARITY ? Local.STR["Popularity"] : topic == AdvisorTopic.CONTROL ? Local.STR["Control"] : topic == AdvisorTopic.HEALTH ? Local.STR["Health"] : Local.STR["ForeignRelationsShort"];
        // slot indexes cardPositions, which must hold at least 4 entries.
        Rect cardRect = new Rect(cardPositions[slot].x, cardPositions[slot].y, 187 * GUIScale.Ratio, 263 * GUIScale.Ratio);

        // A relations card with no remaining copies cannot be picked.
        if(topic == AdvisorTopic.RELATIONS && card.count <= 0)
            GUI.enabled = false;

        // Usability is judged against the current region and district, so switching district can
        // enable or disable a card.
        bool available = DataController.get.CardCanBeUsed(card, regionData, districtData);
        if(!available)
            GUI.enabled = false;

        // Affordability also colors the cost text below.
        bool cardAffordable = DataController.get.CanAffordCard(card.id);
        if(!cardAffordable)
            GUI.enabled = false;

        // The card being held stays drawn in its slot but disabled.
        if(selectedCard != null && card == selectedCard)
            GUI.enabled = false;

        // Unavailable cards show the alternate text stored under the description key plus
        // "_Unavailable".
        string descr = Local.STR[card.description];
        if(!available)
            descr = Local.STR[card.description + "_Unavailable"];

        // RepeatButton reports true while the press is held. A pickup also needs the strip at
        // rest, no card held and no play animation running. SetSelectedCard then confirms the
        // press at end of frame.
        if(GUI.RepeatButton(cardRect, string.Empty, cardStyle) && !moving && selectedCard == null && !showingUse)
        {
            StartCoroutine(SetSelectedCard(card));
        }

        // The title, cost, header, info and count rectangles are offsets inside the card
        // rectangle.
        GUILayout.BeginArea(cardRect);
        GUI.Label(cardTitleArea, cardAdvisorTag, Styles.get.labelRss17);
        GUIStyle gs = new GUIStyle(Styles.get.labelRs19);
        // A cost the player cannot pay is drawn in cardUnavailableColor on a copied style.
        if(!cardAffordable)
            gs.normal.textColor = cardUnavailableColor;
        GUI.Label(cardCostArea, card.cost.ToString(), gs);
        GUI.Label(cardHeaderArea, Local.STR[card.header], Styles.get.labelRs19);

        // Draws the icon for the card - not using right now
        float cardIconX = card.icon.width;
        float cardIconY = card.icon.height;
        cardIconX = 0; // for not using icon rect;
        cardIconY = 0; // for not using icon rect;
        Rect iconRect = new Rect((cardInfoArea.x + cardInfoArea.width) / 2 - cardIconX/2, cardInfoArea.y, cardIconX, cardIconY);
        Rect descRect = new Rect(cardInfoArea.x, cardInfoArea.y + cardIconY, cardInfoArea.width, cardInfoArea.height - cardIconY);

        GUI.Label(iconRect, card.icon);
        GUIStyle desrStyle = new GUIStyle(Styles.get.labelRs13);
        if(!available)
            desrStyle.normal.textColor = cardUnavailableColor;

        GUI.Label(descRect, descr, desrStyle);
        // Relations cards show their remaining copy count, such as "x2".
        if(topic == AdvisorTopic.RELATIONS && card.count > 0)
            GUI.Label(cardCountArea, "x" + card.count.ToString(), Styles.get.cardCount);
        GUILayout.EndArea();
        GUI.enabled = true;
    }

    /// <summary>
    /// Draws the held card centered on the pointer, since 93.5 and 131.5 are half of the 187 by 263
    /// card size, with y flipped as in Update. On Android nothing is drawn once the finger lifts.
    /// Unlike DrawCard, this shows description2 directly, without going through Local.STR.
    /// </summary>
    protected void DrawSelectedCard()
    {
        if(Application.platform == RuntimePlatform.Android && Input.touchCount < 1)
            return;

        AdvisorTopic topic = selectedCard.topic;
        GUIStyle cardStyle = topic == AdvisorTopic.POPULARITY ? Styles.get.popularityCard : topic == AdvisorTopic.CONTROL ? Styles.get.controlCard : topic == AdvisorTopic.HEALTH ? Styles.get.healthCard : Styles.get.relationsCard;
        string cardAdvisorTag = topic == AdvisorTopic.POPULARITY ? Local.STR["Popularity"] : topic == AdvisorTopic.CONTROL ? Local.STR["Control"] : topic == AdvisorTopic.HEALTH ? Local.STR["Health"] : Local.STR["ForeignRelationsShort"];
        Vector2 mousePos = Input.mousePosition;
        if(Application.platform == RuntimePlatform.Android)
            mousePos = Input.touches[0].position;
        // Uses the same conversion as the hover test in Update, so the drawn card and the drop
        // test agree on the pointer position.
        Rect cardRect = new Rect(mousePos.x - GUIScale.xCoordinate - 93.5f*GUIScale.Ratio,(gameRect.height - mousePos.y)  - 131.5f*GUIScale.Ratio,187 * GUIScale.Ratio,263 * GUIScale.Ratio);
        GUILayout.BeginArea(cardRect, cardStyle);
        GUI.Label(cardTitleArea, cardAdvisorTag, Styles.get.labelRss17);
        GUI.Label(cardCostArea, selectedCard.cost.ToString(), Styles.get.labelRs19);
        GUI.Label(cardHeaderArea, Local.STR[selectedCard.header], Styles.get.labelRs19);
                         
        // Draws the icon for the card - not using right now
        float cardIconX = selectedCard.icon.width;
        float cardIconY = selectedCard.icon.height;
        cardIconX = 0; // for not using icon rect;
        cardIconY = 0; // for not using icon rect;
        Rect iconRect = new Rect((cardInfoArea.x + cardInfoArea.width) / 2 - cardIconX/2, cardInfoArea.y, cardIconX, cardIconY);
        Rect descRect = new Rect(cardInfoArea.x, cardInfoArea.y + cardIconY, cardInfoArea.width, cardInfoArea.height - cardIconY);
        GUI.Label(iconRect, selectedCard.icon);
        GUI.Label(descRect, selectedCard.description2, Styles.get.labelRs13);
        GUILayout.EndArea();
    }

    // COROUTINES
    protected IEnumerator ClearSelectedCard()
    {
        // Waiting for the end of the frame lets this frame's GUI pass still draw the held card. On
        // Android the card is cleared only if no touch is down by then; on PC it is always
        // cleared.
        yield return new WaitForEndOfFrame();

        if(Application.platform == RuntimePlatform.Android)
        {
            if(Input.touchCount == 0)
            {
                selectedCard = null;
            }
        }
        else
        {
            selectedCard = null;
        }
    }

    /// <summary>
    /// Confirms a pickup at end of frame. The card is held only if the press is still down, with
    /// exactly one touch on Android or the left button on PC, and political power covers the cost.
    /// For example, 5 power allows a cost of 5 but not 6.
    /// </summary>
    protected IEnumerator SetSelectedCard(AdvisorCard card)
    {
        yield return new WaitForEndOfFrame();

        if(Application.platform == RuntimePlatform.Android)
        {
            // On Android the id also goes into last, which the release branch of HandleCardCursor
            // plays from.
            if(Input.touchCount == 1 && DataController.get.data.politicalPower - card.cost >= 0)
            {
                selectedCard = card;
                last = selectedCard.id;
            }
        }
        else
        {
            if(Input.GetMouseButton(0) && DataController.get.data.politicalPower - card.cost >= 0)
                selectedCard = card;
        }
    }
    #endregion

    #region Methods
    // stores the CURRENT district of the shown region in PlayerPrefs
    protected void SetDistrictInRegion(int districtIndex)
    {
        // Maps the index to a district name using the region's display name. An index with no
        // entry, or an unknown region, leaves "District" as it was. The index order must match
        // regionData.districts for the saved name to match the highlighted button.
        switch(areaName)
        {
            case "F.A.T.A.":
                if(districtIndex == 0) PlayerPrefs.SetString("District", "Khyber");
                else if(districtIndex == 1) PlayerPrefs.SetString("District", "Orakzai");
                break;
            case "Khyber Pakhtunkhwa":
                if(districtIndex == 0) PlayerPrefs.SetString("District", "Kohistan");
                else if(districtIndex == 1) PlayerPrefs.SetString("District", "Swat");
                else if(districtIndex == 2) PlayerPrefs.SetString("District", "Haripur");
                break;
            case "North Punjab":
                if(districtIndex == 0) PlayerPrefs.SetString("District", "Sargodha");
                else if(districtIndex == 1) PlayerPrefs.SetString("District", "Chiniot");
                else if(districtIndex == 2) PlayerPrefs.SetString("District", "Jhang");
                break;
            case "North Sindh":
                if(districtIndex == 0) PlayerPrefs.SetString("District", "Jacobabad");
                else if(districtIndex == 1) PlayerPrefs.SetString("District", "Larkana");
                else if(districtIndex == 2) PlayerPrefs.SetString("District", "Kashmore");
                break;
            case "North East Balochistan":
                if(districtIndex == 0) PlayerPrefs.SetString("District", "Sibi");
                else if(districtIndex == 1) PlayerPrefs.SetString("District", "Dera Bugti");
                else if(districtIndex == 2) PlayerPrefs.SetString("District", "Jafarabad");
                break;
            case "South Punjab":
                if(districtIndex == 0) PlayerPrefs.SetString("District", "Muzaffargarh");
                else if(districtIndex == 1) PlayerPrefs.SetString("District", "Rahim Yar Khan");
                else if(districtIndex == 2) PlayerPrefs.SetString("District", "Vehari");
                break;
            case "South Sindh":
                if(districtIndex == 0) PlayerPrefs.SetString("District", "Sanghar");
                else if(districtIndex == 1) PlayerPrefs.SetString("District", "Matiari");
                else if(districtIndex == 2) PlayerPrefs.SetString("District", "Thatta");
                break;
            case "South West Balochistan":
                if(districtIndex == 0) PlayerPrefs.SetString("District", "Panjgur");
                else if(districtIndex == 1) PlayerPrefs.SetString("District", "Awaran");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Draws the card being played at cardUseRect, looked up by cardUseID, with the same title,
    /// cost, header and description layout as the strip cards. The caller sets the fading alpha
    /// beforehand.
    /// </summary>
    protected void DrawCardUseCard()
    {
        AdvisorCard card = DataController.get.GetCard(cardUseID);
        AdvisorTopic topic = card.topic;
        GUIStyle cardStyle = topic == AdvisorTopic.POPULARITY ? Styles.get.popularityCard : topic == AdvisorTopic.CONTROL ? Styles.get.controlCard : topic == AdvisorTopic.HEALTH ? Styles.get.healthCard : Styles.get.relationsCard;
        string cardAdvisorTag = topic == AdvisorTopic.POPULARITY ? Local.STR["Popularity"] : topic == AdvisorTopic.CONTROL ? Local.STR["Control"] : topic == AdvisorTopic.HEALTH ? Local.STR["Health"] : Local.STR["ForeignRelationsShort"];

        GUILayout.BeginArea(cardUseRect, cardStyle);
        GUI.Label(cardTitleArea, cardAdvisorTag, Styles.get.labelRss17);
        GUI.Label(cardCostArea, card.cost.ToString(), Styles.get.labelRs19);
        GUI.Label(cardHeaderArea, Local.STR[card.header], Styles.get.labelRs19);

        // Draws the icon for the card - not using right now
        float cardIconX = card.icon.width;
        float cardIconY = card.icon.height;
        cardIconX = 0; // for not using icon rect;
        cardIconY = 0; // for not using icon rect;
        Rect iconRect = new Rect((cardInfoArea.x + cardInfoArea.width) / 2 - cardIconX/2, cardInfoArea.y, cardIconX, cardIconY);
        Rect descRect = new Rect(cardInfoArea.x, cardInfoArea.y + cardIconY, cardInfoArea.width, cardInfoArea.height - cardIconY);

        GUI.Label(iconRect, card.icon);
        GUI.Label(descRect, Local.STR[card.description], Styles.get.labelRs13);
        GUILayout.EndArea();
    }

    /// <summary>
    /// Shows a label that grows from scale 1 to 1.8 over one second, reaching 1.4 at half a second,
    /// then hides it and clears its text. DrawAreaGUI draws it only while showingEffect is set.
    /// </summary>
    protected IEnumerator ShowEffect(Vector2 pos, string label, Color color)
    {
        effectColor = color;
        showingEffect = true;
        effectString = label;
        effectScale = 1f;
        effectPos = pos;
        float effectTime = 1f;
        float start = Time.time;
        float elapsed = 0;

        do
        {
            elapsed = Time.time - start;
            effectScale = Mathf.Lerp(1f, 1.8f, elapsed/effectTime);
            yield return 0;
        } while (elapsed < effectTime);
        
        showingEffect = false;
        effectString = string.Empty;
    }

    /// <summary>
    /// Sets GUI.color to the green or red blink color only when check is true. A false check leaves
    /// the current color, so in a run of calls the last true one decides the tint.
    /// </summary>
    protected void AdjustColor(bool check, bool isPositive)
    {
        if(!check) return;

        if(isPositive)
            GUI.color = greenBlink;
        else
            GUI.color = redBlink;
    }
    
    /// <summary>
    /// Always resets to plain white rather than to an earlier color. Every row after a tinted row
    /// depends on this reset.
    /// </summary>
    protected void RestoreColor()
    {
        GUI.color = Color.white;
    }

    // Coroutines to time GUI changes
    protected IEnumerator RunGreen()
    {
        while (true) // loop forever
        {
            yield return new WaitForSeconds(0.35f);
        }
    }

    protected IEnumerator RunRed()
    {
        while (true) // loop forever
        {
            yield return new WaitForSeconds(0.35f);
        }
    }

    /// <summary>
    /// Toggles blink every 0.85 seconds for as long as the component runs coroutines, giving a
    /// 1.7-second on-and-off cycle.
    /// </summary>
    protected IEnumerator RunBlinking()
    {
        while (true) // loop forever
        {
            yield return new WaitForSeconds(0.85f);
            blink = !blink;
        }
    }

    /// <summary>
    /// Picks the name image for the region stored in the "Area" key. The key is read on every call,
    /// so the image follows ShiftToNeighborRegion; unknown names fall back to the F.A.T.A. image.
    /// </summary>
    protected Texture2D GetNameLabel()
    {
        string stringName = PlayerPrefs.GetString("Area");

        switch(stringName)
        {
            case "F.A.T.A.":
                return fataLabel;
            case "Khyber Pakhtunkhwa":
                return khyberLabel;
            case "North Punjab":
                return northPunjabLabel;
            case "North Sindh":
                return northSindhLabel;
            case "North East Balochistan":
                return northBaloLabel;
            case "South Punjab":
                return southPunjabLabel;
            case "South Sindh":
                return southSindhLabel;
            case "South West Balochistan":
                return southBaloLabel;
        }
        return fataLabel;
    }

    /// <summary>
    /// Raises the highlight flags for the rows a played card affects, holds them for two seconds,
    /// then lowers them. Card ids with no case change nothing and the coroutine ends at once.
    /// </summary>
    protected IEnumerator SetColorCheck(CardID cardID)
    {
        switch(cardID)
        {
            case CardID.FOOD_SMALL:
            case CardID.FR_FOOD_SMALL:
                food = true;
                health = true;
                yield return new WaitForSeconds(2);
                food = false;
                health = false;
                break;

            case CardID.FOOD_LARGE:
            case CardID.FR_FOOD_LARGE:
                food = true;
                health = true;
                yield return new WaitForSeconds(2);
                food = false;
                health = false;
                break;

            case CardID.REBUILD_HOUSES:
                refugees = true;
                popularity = true;
                health = true;
                yield return new WaitForSeconds(2);
                refugees = false;
                popularity = false;
                health = false;
                break;

            case CardID.CHOLERA_MEDS:
            case CardID.FR_CHOLERA_MEDS:
                cholera = true;
                health = true;
                yield return new WaitForSeconds(2);
                cholera = false;
                health = false;
                break;

            case CardID.LOGISTICS:
                food = true;
                consumption = true;
                health = true;
                yield return new WaitForSeconds(2);
                food = false;
                consumption = false;
                health = false;
                break;

            case CardID.NGO_INVITE:
                food = true;
                health = true;
                yield return new WaitForSeconds(2);
                food = false;
                health = false;
                break;

            case CardID.STORAGE:
            case CardID.FR_STORAGE:
                consumption = true;
                health = true;
                yield return new WaitForSeconds(2);
                consumption = false;
                health = false;
                break;

            case CardID.GUIDED_TOUR:
                refugees = true;
                health = true;
                yield return new WaitForSeconds(2);
                refugees = false;
                health = false;
                break;

            case CardID.LEVEE:
            case CardID.FR_LEVEE:
                flood = true;
                popularity = true;
                yield return new WaitForSeconds(2);
                flood = false;
                popularity = false;
                break;

            case CardID.FLOOD_WARNING:
            case CardID.FR_FLOOD_WARNING:
                flood = true;
                popularity = true;
                yield return new WaitForSeconds(2);
                flood = false;
                popularity = false;
                break;

            case CardID.IDP_CAMP:
            case CardID.FR_IDP_CAMP:
                camp = true;
                popularity = true;
                yield return new WaitForSeconds(2);
                camp = false;
                popularity = false;
                break;

            case CardID.LOCAL_SUPPORTER:
                powerPerTurn = true;
                popularity = true;
                yield return new WaitForSeconds(2);
                powerPerTurn = false;
                popularity = false;
                break;

            case CardID.CHINA_FRIEND:
                consumption = true;
                popularity = true;
                yield return new WaitForSeconds(2);
                consumption = false;
                popularity = false;
                break;

            case CardID.USA_FRIEND:
                popularity = true;
                yield return new WaitForSeconds(2);
                popularity = false;
                break;

            case CardID.SAVING_RAINY_DAY:
                popularity = true;
                yield return new WaitForSeconds(2);
                popularity = false;
                break;

            case CardID.POP_8:
                popularity = true;
                yield return new WaitForSeconds(2);
                popularity = false;
                break;

            case CardID.ARMY:
                army = true;
                control = true;
                yield return new WaitForSeconds(2);
                army = false;
                control = false;
                break;

            case CardID.CLEAN_CLOSET:
                control = true;
                yield return new WaitForSeconds(2);
                control = false;
                break;

            case CardID.LOOTERS:
                control = true;
                popularity = true;
                yield return new WaitForSeconds(2);
                control = false;
                popularity = false;
                break;

            case CardID.NUKE:
                control = true;
                powerPerTurnNeg = true;
                yield return new WaitForSeconds(2);
                control = false;
                powerPerTurnNeg = false;
                break;

            case CardID.NUKE_INSPECT:
                control = true;
                popularityNeg = true;
                yield return new WaitForSeconds(2);
                control = false;
                popularityNeg = false;
                break;

            case CardID.TAX:
                power = true;
                control = true;
                popularityNeg = true;
                yield return new WaitForSeconds(2);
                power = false;
                control = false;
                popularityNeg = false;
                break;

            case CardID.HIT_WHERE_HURTS:
            case CardID.FR_8:
                control = true;
                powerPerTurn = true;
                yield return new WaitForSeconds(2);
                control = false;
                powerPerTurn = false;
                break;
            
            // Raises only negative flags, so the popularity and army rows are tinted red.
            case CardID.CORRUPTION:
                popularityNeg = true;
                armyNeg = true;
                yield return new WaitForSeconds(2);
                popularityNeg = false;
                armyNeg = false;
                break;
        }
    }

    /// <summary>
    /// Steps through a fixed ring of the eight regions. Forward goes F.A.T.A., North Punjab, South
    /// Punjab, North East Balochistan, South West Balochistan, North Sindh, South Sindh, Khyber
    /// Pakhtunkhwa and back to F.A.T.A.; backward walks the same ring in reverse.
    /// </summary>
    protected void ShiftToNeighborRegion(bool forward)
    {
        var currentRegionName = PlayerPrefs.GetString("Area");
        string newRegion = string.Empty;

        switch(currentRegionName)
        {
            case "F.A.T.A.":
                if(forward) newRegion = "North Punjab"; else newRegion = "Khyber Pakhtunkhwa";
                break;

            case "Khyber Pakhtunkhwa":
                if(forward) newRegion = "F.A.T.A."; else newRegion = "South Sindh";
                break;

            case "North Punjab":
                if(forward) newRegion = "South Punjab"; else newRegion = "F.A.T.A.";
                break;

            case "North Sindh":
                if(forward) newRegion = "South Sindh"; else newRegion = "South West Balochistan";
                break;

            case "North East Balochistan":
                if(forward) newRegion = "South West Balochistan"; else newRegion = "South Punjab";
                break;

            case "South Punjab":
                if(forward) newRegion = "North East Balochistan"; else newRegion = "North Punjab";
                break;

            case "South Sindh":
                if(forward) newRegion = "Khyber Pakhtunkhwa"; else newRegion = "North Sindh";
                break;

            case "South West Balochistan":
                if(forward) newRegion = "North Sindh"; else newRegion = "North East Balochistan";
                break;

            default: break;
        }

        // An unrecognized current name leaves newRegion unset, and nothing changes.
        if(newRegion != string.Empty)
        {
            // The new name goes into the "Area" key as well as areaName, because GetNameLabel
            // reads the key. Region data is then reloaded, the first district selected, and its
            // name written to "District".
            PlayerPrefs.SetString("Area", newRegion);
            areaName = newRegion;

            regionData = dataController.GetRegion(dataController.GetRegionID(newRegion));
            districtData = regionData.districts[0];

            SetDistrictInRegion(0);
        }
    }
    #endregion
}

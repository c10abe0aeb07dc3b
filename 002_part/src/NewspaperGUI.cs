/*
 * Shows the daily newspaper: two articles for a round, a countdown to election day, the date,
 * refugee and death-toll counters, buttons to page through saved past issues, and a close button
 * that loads the Region scene. Start fetches the current round's articles, saves them to history
 * through DataController, plays a sound, scales every layout rect and registers DrawNewspaperGUI
 * as a GUIController block. Paging changes currentShownRound and reloads both articles from
 * history. The header, date and articles follow the shown round, but the counters always show
 * current totals.
 */
using UnityEngine;

public class NewspaperGUI : MonoBehaviour {
	public GUIStyle newspaperBackground;
	public Rect newspaperArea;
	public Rect headerArea;
	public Rect headline1Label;
	public Rect headline2Label;
	public Rect subHeadline1;
	public Rect subHeadline2;
	public Rect article1Area;
	public Rect article2Area;
	public Rect continueButtonArea;
	public Rect previousButtonArea;
	public Rect nextButtonArea;
	
	public GUIStyle closeButton;
	/// <summary>
	/// Computed in Start from the close button texture and newspaperArea, rather than set in the
	/// Inspector.
	/// </summary>
	private Rect closeButtonArea;
	
	public Texture2D refugeeCounter;
	public Rect refugeeCounterArea;
	public Rect refugeeCounterLabelArea;
	
	public Texture2D deathCounter;
	public Rect deathCounterArea;
	public Rect deathCounterLabelArea;

	protected Rect gameRect;			// The game area contained in the GUI frame, gets calculated using the screen aspect ratio
	
	protected NewspaperArticle article1;
	protected NewspaperArticle article2;
	
	protected GUIController.GUIBlock newspaperBlock;		// We are currently using the GUI block system, so we keep track of the blocks here to open and close them
	
	/// <summary>
	/// The round currently on display; it starts at the current round and only the paging buttons
	/// move it.
	/// </summary>
	protected int currentShownRound;
	
	public Vector2 clipboardOnePosition;
	public Vector2 clipboardTwoPosition;
	
	protected void ShowNewspaperGUI(){
		// Don't create a new block if one was already created
		if (newspaperBlock == null){
			// The stored block is the handle HideNewspaperGUI passes back to close it.
			newspaperBlock = GUIController.get.ShowBlock(DrawNewspaperGUI, 0f);
			newspaperBlock.depth = 10;
		}
	}

	protected void HideNewspaperGUI(){
		// When GUIController.exist is false, nothing is closed and newspaperBlock is kept.
		if (newspaperBlock != null && GUIController.exist){
			GUIController.get.CloseBlock(newspaperBlock, 0f);
			newspaperBlock = null;
		}
	}

	private void Start () {
		article1 = NewspaperArticleController.get.GetArticle(DataController.get.currentRound, 1);
		article2 = NewspaperArticleController.get.GetArticle(DataController.get.currentRound, 2);
		
		currentShownRound = DataController.get.currentRound;
		
		// Saving happens after both articles are fetched, so the current round is already in
		// history before any paging.
		SaveNewspaperToHistory();
		
		Sound.get.PlayNewspaperAppear();
		
		// The close button's size comes from its normal background texture, so that texture must
		// be assigned.
		float closeButtonWidth = closeButton.normal.background.width;
		float closeButtonHeight = closeButton.normal.background.height;
		float closeButtonScale = 0.75f;
		
		// Built from the unscaled newspaperArea before the scaling below, then scaled along with
		// the rest. The button overlaps the top-right corner: a 64 by 64 texture sits 48 units
		// left of the right edge and 16 units above the top.
		closeButtonArea = new Rect(newspaperArea.x + newspaperArea.width - closeButtonWidth * closeButtonScale, newspaperArea.y - closeButtonHeight * (1 - closeButtonScale), closeButtonWidth, closeButtonHeight);
		
		gameRect = GUIScale.CalculateNewScreenPosition(Screen.width, Screen.height);		// Determine aspect ratio and adjust accordingly
		
		// Scale the rects based on the ratio
		newspaperArea = GUIScale.ScaleOffset(newspaperArea);
		headerArea = GUIScale.ScaleOffset(headerArea);
		headline1Label = GUIScale.ScaleOffset(headline1Label);
		headline2Label = GUIScale.ScaleOffset(headline2Label);
		subHeadline1 = GUIScale.ScaleOffset(subHeadline1);
		subHeadline2 = GUIScale.ScaleOffset(subHeadline2);
		article1Area = GUIScale.ScaleOffset(article1Area);
		article2Area = GUIScale.ScaleOffset(article2Area);
		continueButtonArea = GUIScale.ScaleOffset(continueButtonArea);
		previousButtonArea = GUIScale.ScaleOffset(previousButtonArea);
		nextButtonArea = GUIScale.ScaleOffset(nextButtonArea);
		// The background style is scaled with GUIScale.Scale, while the rects use ScaleOffset.
		newspaperBackground = GUIScale.Scale(newspaperBackground);
		closeButtonArea = GUIScale.ScaleOffset(closeButtonArea);
		refugeeCounterArea = GUIScale.ScaleOffset(refugeeCounterArea);
		deathCounterArea = GUIScale.ScaleOffset(deathCounterArea);
		refugeeCounterLabelArea = GUIScale.ScaleOffset(refugeeCounterLabelArea);
		deathCounterLabelArea = GUIScale.ScaleOffset(deathCounterLabelArea);
		
		// Draw the GUI
		ShowNewspaperGUI();
	}
	
	private void OnDisable(){
		// Close the GUI
		HideNewspaperGUI();
	}
	
	// A function to encapsulate the drawing done inside the newspaper GUI
	protected void DrawNewspaperGUI(GUIController.GUIBlock block){

		GUILayout.BeginArea(gameRect);							// Begin GUI
		GUILayout.BeginArea(newspaperArea, newspaperBackground); // Draw the newspaper GUI background
		GUILayout.BeginArea(headerArea);
		
		GUILayout.BeginVertical();
		
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				// Election day is round 14. Round 12 shows "2 " plus DaysToElection, round 13
				// shows "1 " plus DayToElection, and round 14 or later shows ElectionDay with no
				// number.
				int daysToElection = 14 - currentShownRound;
				string election = daysToElection > 1 ? Local.STR["DaysToElection"] : daysToElection > 0 ? Local.STR["DayToElection"] : Local.STR["ElectionDay"];
				if (daysToElection > 0)
					election = daysToElection + " " + election;

				GUILayout.Label(election, Styles.get.newspaperHeader);
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(10);
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
		
		// headerArea is opened a second time so the date can sit at the right edge over the
		// centred election line.
		GUILayout.BeginArea(headerArea);
		GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label(DateHelper.DateString(currentShownRound), Styles.get.newspaperHeader);
				GUILayout.Space(10);
			GUILayout.EndHorizontal();
			GUILayout.Space(10);
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		GUILayout.BeginArea(headline1Label);
		// Article fields are keys into Local.STR, not display text.
		GUILayout.Label(Local.STR[article1.headline], Styles.get.newspaperHeadline);
		GUILayout.EndArea();
		GUILayout.BeginArea(headline2Label);
		GUILayout.Label(Local.STR[article2.headline], Styles.get.newspaperHeadline);
		GUILayout.EndArea();

		GUILayout.BeginArea(subHeadline1);
		GUILayout.Label(Local.STR[article1.subheadline], Styles.get.newspaperSubheadline);
		GUILayout.EndArea();
		GUILayout.BeginArea(subHeadline2);
		GUILayout.Label(Local.STR[article2.subheadline], Styles.get.newspaperSubheadline);
		GUILayout.EndArea();
		
		GUILayout.BeginArea(article1Area);
		GUILayout.Label(Local.STR[article1.content], Styles.get.newspaperContent);
		GUILayout.EndArea();
		GUILayout.BeginArea(article2Area);
		GUILayout.Label(Local.STR[article2.content], Styles.get.newspaperContent);
		GUILayout.EndArea();
		
		GUIStyle counterStyle = new GUIStyle(Styles.get.newspaperContent);
		counterStyle.alignment = TextAnchor.MiddleCenter;
		
		// The counters are drawn inside newspaperArea from current totals, so they do not change
		// when paging to older issues.
		GUI.DrawTexture(refugeeCounterArea, refugeeCounter);
		
		int refugeeCount = DataController.get.data.refugees;
		// N0 formatting adds thousands separators with no decimals, following the current culture.
		string counter = Local.STR["Refugees"] + ": " + refugeeCount.ToString("N0");

		GUI.Label(refugeeCounterLabelArea, counter, counterStyle);
		
		GUI.DrawTexture(deathCounterArea, deathCounter);
		
		int deathCount = DataController.get.data.deathToll;
		counter = Local.STR["DeathToll"] + ": " + deathCount.ToString("N0");
		
		GUI.Label(deathCounterLabelArea, counter, counterStyle);
		
		// This closes newspaperArea, so the buttons below are placed in gameRect coordinates.
		GUILayout.EndArea();
		
		// Setting GUI.enabled greys out and blocks Previous when DataController reports no earlier
		// issue.
		GUI.enabled = DataController.get.HasPreviousHistory(currentShownRound);
		
		if (GUI.Button (previousButtonArea, Local.STR["PreviousDay"], Styles.get.whiteButton)){
			// The round changes before the history lookup so the articles match the new round; the
			// header and date, already drawn this pass, update on the next draw.
			currentShownRound--;
			article1 = DataController.get.GetArticleInHistory(currentShownRound, 1);
			article2 = DataController.get.GetArticleInHistory(currentShownRound, 2);

			Sound.get.PlayNewspaperPrevious();
		}
		
		GUI.enabled = DataController.get.HasNextHistory(currentShownRound);
		
		if (GUI.Button (nextButtonArea, Local.STR["NextDay"], Styles.get.whiteButton)){
			currentShownRound++;
			article1 = DataController.get.GetArticleInHistory(currentShownRound, 1);
			article2 = DataController.get.GetArticleInHistory(currentShownRound, 2);

			Sound.get.PlayNewspaperNext();
		}
		
		// Re-enabled so the close button stays clickable whatever the paging state is.
		GUI.enabled = true;
		
		if (GUI.Button(closeButtonArea, string.Empty, closeButton)){
			Sound.get.PlayNewspaperContinue();
			Application.LoadLevel("Region");
		}
		
		GUILayout.EndArea();
	}
	
	protected void SaveNewspaperToHistory(){
		// This always saves under the current round, not currentShownRound, so it fits the call
		// from Start, made before any paging.
		DataController.get.SaveNewspaper(DataController.get.currentRound, article1, article2);
	}
}

/*
 * Draws a military overview: eight region rows showing control level, armies, rebels and rebels
 * killed, each with a Go button that opens the Area scene for that region, then an advisor section
 * with two text panels. Start picks the column offsets by language, scales the layout rects and
 * registers DrawMilitaryGUI as a GUIController block. The controller calls that method to draw,
 * and OnDisable closes the block. Row data is read live from DataController on every draw, and
 * each row number indexes regionIDs, factionNames and Styles.get.regionIcons together.
 */
using UnityEngine;

public class MilitaryGUI : MonoBehaviour {
	public Rect militaryArea;

	protected Rect gameRect;

	protected GUIController.GUIBlock militaryBlock;		// We are currently using the GUI block system, so we keep track of the blocks here to open and close them

	public Rect leftArea;
	public Rect rightArea;
	
	public Vector2 leftClipboardPos;
	public Vector2 rightClipboardPos;
	
	/// <summary>
	/// Unscaled gaps placed before each of the six column captions; DrawMilitaryGUI reads indices 0
	/// to 5, so the array in use needs at least six entries.
	/// </summary>
	public float[] columnOffsets = new float[0];
	public float[] danishColumnOffsets = new float[0];
	
	/// <summary>
	/// Holds whichever offset array Start chose; it stays empty until Start runs.
	/// </summary>
	private float[] offsets = new float[0];
	
	public string[] factionNames = new string[0];
	
	/// <summary>
	/// Indexed by row 0 to 7 alongside factionNames and Styles.get.regionIcons, so all three need
	/// at least eight entries in matching order.
	/// </summary>
	public RegionID[] regionIDs = new RegionID[0];

	private void Start(){
		// This is an exact string match on the current language; every other language uses
		// columnOffsets.
		offsets = LocalizationController.currentLanguage == "Danish" ? danishColumnOffsets : columnOffsets;
		gameRect = GUIScale.CalculateNewScreenPosition(Screen.width, Screen.height);		// Determine aspect ratio and adjust accordingly
		
		// Scale the rects based on the ratio
		militaryArea = GUIScale.ScaleOffset(militaryArea);
		leftArea = GUIScale.ScaleOffset(leftArea);
		rightArea = GUIScale.ScaleOffset(rightArea);
		
		// Draw the GUI
		ShowMilitaryGUI();
	}
	
	private void OnDisable () {
		// Close the GUI
		HideMilitaryGUI();
	}

	protected void ShowMilitaryGUI(){
		// Don't create a new block if one was already created
		if (militaryBlock == null){
			// The stored block is the handle HideMilitaryGUI later passes back to close it.
			militaryBlock = GUIController.get.ShowBlock(DrawMilitaryGUI, 0f);
			militaryBlock.depth = 10;
		}
	}

	protected void HideMilitaryGUI(){
		// When GUIController.exist is false, the close call is skipped and militaryBlock keeps its
		// value.
		if (militaryBlock != null && GUIController.exist){

			GUIController.get.CloseBlock(militaryBlock, 0f);
			militaryBlock = null;
		}
	}

	// A function to encapsulate the drawing done inside the military GUI
	protected void DrawMilitaryGUI(GUIController.GUIBlock block){
		GUILayout.BeginArea(gameRect);							// Begin GUI

		GUILayout.BeginArea(militaryArea, Styles.get.blackBackground);	// Sets a large blackish background for the military statistics
			// The header strip is 81 scaled units high: the top 46 hold the centred title and the
			// next 30 hold the column captions.
			GUILayout.BeginArea(new Rect(7, 7 * GUIScale.Ratio, militaryArea.width - 12 * GUIScale.Ratio, 81 * GUIScale.Ratio), Styles.get.header1);
				GUILayout.BeginArea(new Rect(0, 0, militaryArea.width - 12 * GUIScale.Ratio, 46 * GUIScale.Ratio));
					GUILayout.BeginVertical();
						GUILayout.FlexibleSpace();
						GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							GUILayout.Label(Local.STR["MilitaryHeader"], Styles.get.labelLt27);	// Header
							GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
						GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
				GUILayout.EndArea();

				GUILayout.BeginArea(new Rect(0, 46 * GUIScale.Ratio, militaryArea.width - 12 * GUIScale.Ratio, 30 * GUIScale.Ratio));
					GUILayout.BeginVertical();
						GUILayout.FlexibleSpace();
						GUILayout.BeginHorizontal();
							// Captions are positioned only by these gaps, while DrawRegion puts
							// each row's values at fixed x positions, so the offsets have to be
							// tuned to match those positions.
							GUILayout.Space(offsets[0] * GUIScale.Ratio);
							GUILayout.Label(Local.STR["Region"], Styles.get.labelRss17);
							GUILayout.Space(offsets[1] * GUIScale.Ratio);
							GUILayout.Label(Local.STR["SafetyLevel"], Styles.get.labelRss17);
							GUILayout.Space(offsets[2] * GUIScale.Ratio);
							GUILayout.Label(Local.STR["ArmiesLabel"], Styles.get.labelRss17);
							GUILayout.Space(offsets[3] * GUIScale.Ratio);
							GUILayout.Label(Local.STR["RebelsLabel"], Styles.get.labelRss17);
							GUILayout.Space(offsets[4] * GUIScale.Ratio);
							GUILayout.Label(Local.STR["RebelsKilledLabel"], Styles.get.labelRss17);
							GUILayout.Space(offsets[5] * GUIScale.Ratio);
							GUILayout.Label(Local.STR["TakeAction"], Styles.get.labelRss17);
							GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
						GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
				GUILayout.EndArea();
			GUILayout.EndArea();

			// Exactly eight rows are drawn, stacked below the header.
			for(int i = 0; i < 8; ++i){
				DrawRegion(i);
			}

			DrawInfoArea();

		GUILayout.EndArea();

		GUILayout.EndArea();	// End GUI
	}
	
	protected void DrawRegion(int id){
		// Region data is fetched again on every draw, so changes appear on the next GUI pass.
		Region region = DataController.get.GetRegion(regionIDs[id]);
		
		float top = 88;
		// Rows start 88 units down and are 34 apart; for example, row 2 starts at 88 + 2 * 34 =
		// 156 before the multiplication by GUIScale.Ratio.
		top += id * 34;
		
		GUILayout.BeginArea(new Rect(7 * GUIScale.Ratio, top * GUIScale.Ratio, militaryArea.width - 12 * GUIScale.Ratio, 34 * GUIScale.Ratio));
			GUI.Label(new Rect(0, 0, militaryArea.width - 136 * GUIScale.Ratio, 34 * GUIScale.Ratio), string.Empty, Styles.get.infoBar);
			Texture2D img = Styles.get.regionIcons[id];
			GUI.DrawTexture(new Rect(1 * GUIScale.Ratio, -1 * GUIScale.Ratio, img.width * GUIScale.Ratio, img.height * GUIScale.Ratio), img);
			GUIStyle gstyle = new GUIStyle(Styles.get.labelRss17);
			gstyle.alignment = TextAnchor.MiddleLeft;
			GUI.Label(new Rect(47 * GUIScale.Ratio, 0, 190 * GUIScale.Ratio, 30 * GUIScale.Ratio), Local.STR[factionNames[id]], gstyle);
			
			// control is read on a 0 to 100 scale; a control of 45 gives a fill of 0.45.
			float fill = region.control/100f;
			
			GUI.Label(new Rect(250 * GUIScale.Ratio, 0, 230 * GUIScale.Ratio, 34 * GUIScale.Ratio), string.Empty, Styles.get.emptyBar);
			
			// The group clips the full-width green bar to 230 * fill units, so a fill of 0.45
			// shows about 103.5 unscaled units of green over the empty bar.
			GUI.BeginGroup(new Rect(250 * GUIScale.Ratio, 0, 230 * fill * GUIScale.Ratio, 34 * GUIScale.Ratio));
				GUI.Label(new Rect(0, 0, 230 * GUIScale.Ratio, 34 * GUIScale.Ratio), string.Empty, Styles.get.greenBar);
			GUI.EndGroup();
			
			GUIStyle rgstyle = new GUIStyle(Styles.get.labelRss17);
			rgstyle.alignment = TextAnchor.MiddleRight;
			// The numbers are right-aligned in overlapping rects, so each rect's right edge (570,
			// 680 and 790 unscaled) sets where its number ends.
			GUI.Label(new Rect(470 * GUIScale.Ratio, 0, 100 * GUIScale.Ratio, 30 * GUIScale.Ratio), region.armies.ToString(), rgstyle);
			GUI.Label(new Rect(510 * GUIScale.Ratio, 0, 170 * GUIScale.Ratio, 30 * GUIScale.Ratio), region.rebels.ToString(), rgstyle);
			GUI.Label(new Rect(600 * GUIScale.Ratio, 0, 190 * GUIScale.Ratio, 30 * GUIScale.Ratio), region.rebelsKilled.ToString(), rgstyle);
			// The region's name is stored under the Area key in PlayerPrefs before the Area scene
			// loads, so it can still be read after the scene change.
			if(GUI.Button(new Rect(875 * GUIScale.Ratio, 2 * GUIScale.Ratio, 125 * GUIScale.Ratio, 30 * GUIScale.Ratio), Local.STR["Go"], Styles.get.blueButton)){
				PlayerPrefs.SetString("Area", DataController.get.GetRegionName(region.regionID));
				Application.LoadLevel("Area");
			}
		GUILayout.EndArea();
	}
	
	protected void DrawInfoArea(){
		// The info header starts at 370 scaled units, just below the last row, which ends at 88 +
		// 8 * 34 = 360.
		GUILayout.BeginArea(new Rect(7, 370 * GUIScale.Ratio, militaryArea.width - 10, 81 * GUIScale.Ratio), Styles.get.header1);
			GUILayout.BeginArea(new Rect(0, 0, militaryArea.width - 10, 46 * GUIScale.Ratio));
				GUILayout.BeginVertical();
					GUILayout.FlexibleSpace();
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						GUILayout.Label(Local.STR["MilitaryAdvisorInfoAreaHeader"], Styles.get.labelLt27);	// Header
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
			GUILayout.EndArea();
			
			GUILayout.BeginArea(new Rect(0, 46 * GUIScale.Ratio, militaryArea.width - 10, 30 * GUIScale.Ratio));
				GUILayout.BeginVertical();
					GUILayout.FlexibleSpace();
					GUILayout.BeginHorizontal();
						// The paired flexible spaces split the width so the two captions sit over
						// the left and right halves.
						GUILayout.FlexibleSpace();
						GUILayout.Label(Local.STR["MilitaryAdvisorLeftInfoAreaHeader"], Styles.get.labelRss17);
						GUILayout.FlexibleSpace();
						GUILayout.FlexibleSpace();
						GUILayout.Label(Local.STR["MilitaryAdvisorRightInfoAreaHeader"], Styles.get.labelRss17);
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
			GUILayout.EndArea();
		GUILayout.EndArea();
		
		// The text rect uses leftArea's size with a 20-unit margin and is reused for rightArea, so
		// the right text fits properly only when the two areas are about the same size.
		Rect infoText = new Rect(20, 20, leftArea.width - 40, leftArea.height - 40);
		
		GUILayout.BeginArea(leftArea, Styles.get.infoAreaBackground);
			GUI.Label(infoText, Local.STR["MilitaryAdvisorLeftInfoAreaText"], Styles.get.relationsText);
		GUILayout.EndArea();
		
		GUILayout.BeginArea(rightArea, Styles.get.infoAreaBackground);
			GUI.Label(infoText, Local.STR["MilitaryAdvisorRightInfoAreaText"], Styles.get.relationsText);
		GUILayout.EndArea();
	}
}

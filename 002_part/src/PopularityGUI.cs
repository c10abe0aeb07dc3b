/*
 * Draws a popularity table with Unity's immediate-mode GUI: a header, eight region rows and two
 * advisor text panels. Start picks the column offsets by language, passes the layout rects through
 * GUIScale.ScaleOffset, and registers DrawPopularityGUI with GUIController as a custom block.
 * OnDisable closes that block. On each GUI pass, DrawPopularityGUI nests areas inside gameRect,
 * then calls DrawRegion for rows 0 to 7 and finally DrawInfoArea. A row's Go button stores that
 * region's name in PlayerPrefs under "Area" and loads the "Area" scene.
 */
using UnityEngine;

public class PopularityGUI : MonoBehaviour
{
	public Rect 		popularityArea;
	public Rect			leftArea;
	public Rect			rightArea;
	public Vector2		leftClipboardPos;
	public Vector2		rightClipboardPos;
	/// <summary>
	/// The header reads indices 0 through 5, so whichever offset array is chosen needs at least six
	/// entries or drawing throws IndexOutOfRangeException.
	/// </summary>
	public float[] 		columnOffsets = new float[0];
	public float[] 		danishColumnOffsets = new float[0];
	protected Rect 		gameRect;
	protected GUIController.GUIBlock popularityBlock;
	/// <summary>
	/// Holds a reference to one of the two public arrays. Its values stay unscaled and are
	/// multiplied by GUIScale.Ratio at draw time.
	/// </summary>
	private float[] 	offsets = new float[0];
 
	//Text strings for regions in Region ID order
	public string[] 	factionNames = new string[0];
	/// <summary>
	/// These arrays are indexed by row number 0 to 7, as is Styles.get.regionIcons, so each needs
	/// at least eight entries.
	/// </summary>
	public RegionID[] 	regionIDs = new RegionID[0];

	private void Start ()
	{
		// The language is checked only here, so a language change after Start keeps the old column
		// spacing.
		this.offsets = LocalizationController.currentLanguage == "Danish" ? this.danishColumnOffsets : this.columnOffsets;
		// Computed once from the screen size at Start, so later resolution changes are not
		// reflected.
		this.gameRect = GUIScale.CalculateNewScreenPosition (Screen.width, Screen.height);

		this.popularityArea = GUIScale.ScaleOffset (this.popularityArea);
		this.leftArea = GUIScale.ScaleOffset (this.leftArea);
		this.rightArea = GUIScale.ScaleOffset (this.rightArea);

		// Runs last, so the offsets and the scaled rects are ready before the first draw call.
		this.ShowPopularityGUI ();
	}

	private void OnDisable ()
	{
		// Re-enabling the component does not run Start again, so the block is not shown again
		// after a disable.
		this.HidePopularityGUI ();
	}

	protected void ShowPopularityGUI ()
	{
		// The null check keeps repeated calls from registering a second block.
		if (this.popularityBlock == null) {
			this.popularityBlock = GUIController.get.ShowBlock (new GUIController.DrawCustomBlock(this.DrawPopularityGUI), 0f);
			this.popularityBlock.depth = 10;
		}
	}

	protected void HidePopularityGUI ()
	{
		// If GUIController no longer exists, the close is skipped and the field keeps its
		// reference.
		if (this.popularityBlock != null && GUIController.exist) {
			GUIController.get.CloseBlock (this.popularityBlock, 0f);
			this.popularityBlock = null;
		}
	}

	protected void DrawPopularityGUI (GUIController.GUIBlock block)
	{
		GUILayout.BeginArea (this.gameRect);

		GUILayout.BeginArea (this.popularityArea, Styles.get.blackBackground);
			// The header band is 81 scaled units tall. The title takes the top 46 units and the
			// column labels take the 30 units below it.
			GUILayout.BeginArea (new Rect (7f, 7f * GUIScale.Ratio, this.popularityArea.width - 12f * GUIScale.Ratio, 81f * GUIScale.Ratio), Styles.get.header1);
				GUILayout.BeginArea (new Rect (0f, 0f, this.popularityArea.width - 12f * GUIScale.Ratio, 46f * GUIScale.Ratio));
					GUILayout.BeginVertical ();
						GUILayout.FlexibleSpace ();
						GUILayout.BeginHorizontal ();
							GUILayout.FlexibleSpace ();
							GUILayout.Label (Local.STR ["PopularityHeader"], Styles.get.labelLt27);
							GUILayout.FlexibleSpace ();
						GUILayout.EndHorizontal ();
						GUILayout.FlexibleSpace ();
					GUILayout.EndVertical ();
				GUILayout.EndArea ();

				GUILayout.BeginArea (new Rect (0f, 46f * GUIScale.Ratio, this.popularityArea.width - 12f * GUIScale.Ratio, 30f * GUIScale.Ratio));
					GUILayout.BeginVertical ();
						GUILayout.FlexibleSpace ();
						GUILayout.BeginHorizontal ();
							// Each column label sits after its scaled offset, so header columns
							// line up with row values only as far as each language's offsets are
							// tuned.
							GUILayout.Space (this.offsets [0] * GUIScale.Ratio);
							GUILayout.Label (Local.STR ["Region"], Styles.get.labelRss17);
							GUILayout.Space (this.offsets [1] * GUIScale.Ratio);
							GUILayout.Label (Local.STR ["Popularity"], Styles.get.labelRss17);
							GUILayout.Space (this.offsets [2] * GUIScale.Ratio);
							GUILayout.Label (Local.STR ["FloodRiskLabel"], Styles.get.labelRss17);
							GUILayout.Space (this.offsets [3] * GUIScale.Ratio);
							GUILayout.Label (Local.STR ["Refugees"], Styles.get.labelRss17);
							GUILayout.Space (this.offsets [4] * GUIScale.Ratio);
							GUILayout.Label (Local.STR ["CampCapacityLeft"], Styles.get.labelRss17);
							GUILayout.Space (this.offsets [5] * GUIScale.Ratio);
							GUILayout.Label (Local.STR ["TakeAction"], Styles.get.labelRss17);
							GUILayout.FlexibleSpace ();
						GUILayout.EndHorizontal ();
						GUILayout.FlexibleSpace ();
					GUILayout.EndVertical ();
				GUILayout.EndArea ();
			GUILayout.EndArea ();

			// The row count is fixed at eight. Rows start at 88 and step by 34, so the last row
			// ends at 88 + 7 * 34 + 34 = 360, just above the info area at 370.
			for (int i = 0; i < 8; i++) {
				this.DrawRegion (i);
			}

			this.DrawInfoArea ();

		GUILayout.EndArea ();

		GUILayout.EndArea ();
	}

	protected void DrawRegion (int id)
	{
		Region 	region = DataController.get.GetRegion (this.regionIDs [id]);
		// For id 3, top is 88 + 3 * 34 = 190 before scaling.
		float 	top = 88f + (id * 34);

		GUILayout.BeginArea (new Rect (7f * GUIScale.Ratio, top * GUIScale.Ratio, this.popularityArea.width - 12f * GUIScale.Ratio, 34f * GUIScale.Ratio));
			GUI.Label (new Rect (0f, 0f, this.popularityArea.width - 136f * GUIScale.Ratio, 34f * GUIScale.Ratio), string.Empty, Styles.get.infoBar);

			Texture2D icon = Styles.get.regionIcons[id];
			GUI.DrawTexture (new Rect (1f * GUIScale.Ratio, -1f * GUIScale.Ratio, icon.width * GUIScale.Ratio, icon.height * GUIScale.Ratio), icon);
		
			GUIStyle left = new GUIStyle (Styles.get.labelRss17);
			left.alignment = TextAnchor.MiddleLeft;
			GUI.Label (new Rect (47 * GUIScale.Ratio, 0f, 190f * GUIScale.Ratio, 30 * GUIScale.Ratio), Local.STR [this.factionNames [id]], left);

			// For popularity 75, fill is 0.75 and the clipping group is 230 * 0.75 = 172.5 units
			// wide. The full-width orange label inside it therefore shows only its left part.
			// Values above 100 make the group wider than the empty bar behind it.
			float fill = region.popularity / 100f;
			GUI.Label (new Rect (250f * GUIScale.Ratio, 0f, 230f * GUIScale.Ratio, 34 * GUIScale.Ratio), string.Empty, Styles.get.emptyBar);
			GUI.BeginGroup (new Rect (250f * GUIScale.Ratio, 0f, 230 * fill * GUIScale.Ratio, 34 * GUIScale.Ratio));
				GUI.Label (new Rect (0f, 0f, 230f * GUIScale.Ratio, 34 * GUIScale.Ratio), string.Empty, Styles.get.orangeBar);
			GUI.EndGroup();

			GUIStyle right = new GUIStyle (Styles.get.labelRss17);
			right.alignment = TextAnchor.MiddleRight;
			string floodRiskText = string.Empty;
			// Joins district flood risks with "/" but adds no separator after the last one. Risks
			// 2, 5 and 1 give "2/5/1", and an empty district list gives an empty string.
			int floodRiskCount = region.districts.Count;
			int floodRiskIndex = 0;

			foreach (District d in region.districts) {
				floodRiskText += d.floodRisk.ToString ();
				floodRiskIndex++;

				if (floodRiskIndex < floodRiskCount) {
					floodRiskText += "/";
				}
			}
			GUI.Label (new Rect (505f * GUIScale.Ratio, 0f, 100f * GUIScale.Ratio, 30 * GUIScale.Ratio), floodRiskText, left);
			GUI.Label (new Rect (520f * GUIScale.Ratio, 0f, 170f * GUIScale.Ratio, 30 * GUIScale.Ratio), region.refugees.ToString (), right);
			GUI.Label (new Rect (600f * GUIScale.Ratio, 0f, 190f * GUIScale.Ratio, 30 * GUIScale.Ratio), region.campCapacityLeft.ToString (), right);
			if (GUI.Button (new Rect (875f * GUIScale.Ratio, 2f * GUIScale.Ratio, 125f * GUIScale.Ratio, 30 * GUIScale.Ratio), Local.STR ["Go"], Styles.get.blueButton)) {
				// The name is saved before the scene load, so it is already stored when the "Area"
				// scene starts.
				PlayerPrefs.SetString ("Area", DataController.get.GetRegionName (region.regionID));
				Application.LoadLevel ("Area");
			}
		GUILayout.EndArea ();
		
	}

	protected void DrawInfoArea ()
	{
		// Only the vertical values are scaled here. The x of 7 and the width reduction of 10 are
		// fixed units.
		GUILayout.BeginArea (new Rect (7f, 370f * GUIScale.Ratio, this.popularityArea.width - 10f, 81f * GUIScale.Ratio), Styles.get.header1);
			GUILayout.BeginArea (new Rect (0f, 0f, this.popularityArea.width - 10f, 46f * GUIScale.Ratio));
				GUILayout.BeginVertical ();
					GUILayout.FlexibleSpace ();
					GUILayout.BeginHorizontal ();
						GUILayout.FlexibleSpace ();
						GUILayout.Label (Local.STR ["PopularityAdvisorInfoAreaHeader"], Styles.get.labelLt27);
						GUILayout.FlexibleSpace ();
					GUILayout.EndHorizontal ();
					GUILayout.FlexibleSpace ();
				GUILayout.EndVertical ();
			GUILayout.EndArea ();

			GUILayout.BeginArea (new Rect (0f, 46f * GUIScale.Ratio, this.popularityArea.width - 10f, 30f * GUIScale.Ratio));
				GUILayout.BeginVertical ();
					GUILayout.FlexibleSpace ();
					GUILayout.BeginHorizontal ();
						GUILayout.FlexibleSpace ();
						GUILayout.Label (Local.STR ["PopularityAdvisorLeftInfoAreaHeader"], Styles.get.labelRss17);
						GUILayout.FlexibleSpace ();
						GUILayout.FlexibleSpace ();
						GUILayout.Label (Local.STR ["PopularityAdvisorRightInfoAreaHeader"], Styles.get.labelRss17);
						GUILayout.FlexibleSpace ();
					GUILayout.EndHorizontal ();
					GUILayout.FlexibleSpace ();
				GUILayout.EndVertical ();
			GUILayout.EndArea ();
		GUILayout.EndArea ();

		// These coordinates are relative to each area. The same rect is used for both panels but
		// is sized from leftArea, so the right text uses the left panel's dimensions.
		Rect infoText = new Rect (20f, 20f, this.leftArea.width - 40f, this.leftArea.height - 40f);

		GUILayout.BeginArea (this.leftArea, Styles.get.infoAreaBackground);
			GUI.Label (infoText, Local.STR ["PopularityAdvisorLeftInfoAreaText"], Styles.get.relationsText);
		GUILayout.EndArea ();

		GUILayout.BeginArea (this.rightArea, Styles.get.infoAreaBackground);
			GUI.Label (infoText, Local.STR ["PopularityAdvisorRightInfoAreaText"], Styles.get.relationsText);
		GUILayout.EndArea ();
	}
}

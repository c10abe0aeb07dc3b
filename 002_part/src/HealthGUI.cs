/*
 * Draws the health overview panel as a GUI block, with one row per region and a fixed advisor text
 * area below. Start scales the areas and registers DrawHealthGUI with GUIController, and OnDisable
 * closes it. Each repaint lays out the header, then eight region rows (DrawRegion), then the
 * advisor boxes (DrawInfoArea). A row shows the region's health bar, a cholera icon when present
 * and each district's food storage. Its Go button opens the Area scene for that region.
 */
using UnityEngine;

public class HealthGUI : MonoBehaviour
{
	public Rect healthArea;
	protected Rect gameRect;
	protected GUIController.GUIBlock healthBlock;
	public Rect leftArea;
	public Rect rightArea;
	public Vector2 leftClipboardPos;
	public Vector2 rightClipboardPos;

	public float[] columnOffsets = new float[] {};
	public float[] danishColumnOffsets = new float[] {};
	/// <summary>
	/// Header spacings picked in Start; the column header reads five entries, offsets[0] to
	/// offsets[4].
	/// </summary>
	private float[] offsets = new float[] {};
	public string[] factionNames = new string[] {};

	/// <summary>
	/// These region ids are indexed by row number 0–7, alongside Styles.get.regionIcons and
	/// factionNames, so all three need at least eight entries.
	/// </summary>
	public RegionID[] regionIDs = new RegionID[] {};

	void Start()
	{
		offsets = (LocalizationController.currentLanguage == "Danish") ? danishColumnOffsets : columnOffsets;
		gameRect = GUIScale.CalculateNewScreenPosition(Screen.width, Screen.height);
		healthArea = GUIScale.ScaleOffset(healthArea);
		leftArea = GUIScale.ScaleOffset(leftArea);
		rightArea = GUIScale.ScaleOffset(rightArea);

		ShowHealthGUI();
	}

	void OnDisable()
	{
		HideHealthGUI();
	}

	protected void ShowHealthGUI()
	{
		if (healthBlock == null)
		{
			// The null guard prevents registering the draw callback twice. Depth 10 is the same
			// value the other panels use.
			healthBlock = GUIController.get.ShowBlock(DrawHealthGUI);
			healthBlock.depth = 10;
		}
	}

	protected void HideHealthGUI()
	{
		// The block is closed only when GUIController.exist is true. The reference is then cleared
		// so showing can start over.
		if (healthBlock != null && GUIController.exist)
		{
			GUIController.get.CloseBlock(healthBlock);
			healthBlock = null;
		}
	}

	protected void DrawHealthGUI(GUIController.GUIBlock block)
	{
		GUILayout.BeginArea(gameRect);


		// BACKGROUND AREA
		GUILayout.BeginArea(healthArea, Styles.get.blackBackground);

		// BACKGROUND AREA HEADER 1

		GUILayout.BeginArea(new Rect(7, 7 * GUIScale.Ratio, healthArea.width - 12 * GUIScale.Ratio, 81 * GUIScale.Ratio), Styles.get.header1);

		// HEADER 1 BACKGROUND AREA
		GUILayout.BeginArea(new Rect(0, 0, healthArea.width - 12 * GUIScale.Ratio, 46 * GUIScale.Ratio));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(Local.STR["HealthHeader"], Styles.get.labelLt27);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();

		GUILayout.BeginArea(new Rect(0, 46 * GUIScale.Ratio, healthArea.width - 12 * GUIScale.Ratio, 30 * GUIScale.Ratio));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.Space(offsets[0] * GUIScale.Ratio);
		GUILayout.Label(Local.STR["Region"], Styles.get.labelRss17);

		GUILayout.Space(offsets[1] * GUIScale.Ratio);
		GUILayout.Label(Local.STR["HealthLevel"], Styles.get.labelRss17);
		GUILayout.Space(offsets[2] * GUIScale.Ratio);
		GUILayout.Label(Local.STR["Cholera"], Styles.get.labelRss17);	
		GUILayout.Space(offsets[3] * GUIScale.Ratio);
		GUILayout.Label(Local.STR["FoodAndWater"], Styles.get.labelRss17);
		GUILayout.Space(offsets[4] * GUIScale.Ratio);
		GUILayout.Label(Local.STR["TakeAction"], Styles.get.labelRss17);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();



		GUILayout.EndArea();



		// The row count is fixed at eight rather than taken from regionIDs.Length.
		for (int i = 0; i < 8; i++)
			DrawRegion(i);

		DrawInfoArea();

        GUILayout.EndArea();

        GUILayout.EndArea();
	}

	protected void DrawRegion(int id)
	{
		Region region = DataController.get.GetRegion(regionIDs[id]);

		float offsetY = 88;
		// Each row sits 34 units below the previous one, starting under the header at 88. For
		// example, id 7 lands at 88 + 7 × 34 = 326, which stays above the info area at 370.
		offsetY += (id * 34);

		GUILayout.BeginArea(new Rect(7 * GUIScale.Ratio, offsetY * GUIScale.Ratio, healthArea.width - 12 * GUIScale.Ratio, 34 * GUIScale.Ratio));

		// region container
		GUI.Label(new Rect(0, 0, healthArea.width - 136 * GUIScale.Ratio, 34 * GUIScale.Ratio), string.Empty, Styles.get.infoBar);		

		// region icon
		Texture2D texture = Styles.get.regionIcons[id];
		GUI.DrawTexture(new Rect(1 * GUIScale.Ratio, -1 * GUIScale.Ratio, texture.width * GUIScale.Ratio, texture.height * GUIScale.Ratio), texture);

		// region name
		GUIStyle tmpStyleLeftx17White = new GUIStyle(Styles.get.labelRss17);
		tmpStyleLeftx17White.alignment = TextAnchor.MiddleLeft;

		GUI.Label(new Rect(47 * GUIScale.Ratio, 0, 190 * GUIScale.Ratio, 30 * GUIScale.Ratio), Local.STR[factionNames[id]], tmpStyleLeftx17White);
		
		// health bar
		float perc = region.health / 100.0f;
		GUI.Label(new Rect(250 * GUIScale.Ratio, 0 * GUIScale.Ratio, 230 * GUIScale.Ratio, 34 * GUIScale.Ratio), string.Empty, Styles.get.emptyBar);
		GUI.BeginGroup(new Rect(250 * GUIScale.Ratio, 0 * GUIScale.Ratio, 230 * perc * GUIScale.Ratio, 34 * GUIScale.Ratio));
		GUI.Label(new Rect(0 * GUIScale.Ratio, 0 * GUIScale.Ratio, 230 * GUIScale.Ratio, 34 * GUIScale.Ratio), string.Empty, Styles.get.redBar);
		GUI.EndGroup();

		bool chol = region.cholera;
		texture = Styles.get.choleraIcon;
		// The icon is drawn only for regions flagged with cholera; otherwise the column stays
		// blank.
		if (chol)
			GUI.Label(new Rect(565 * GUIScale.Ratio, -1 * GUIScale.Ratio, texture.width * GUIScale.Ratio, texture.height * GUIScale.Ratio), texture);

		GUIStyle tmpStyleRightx17White = new GUIStyle(Styles.get.labelRss17);
		tmpStyleRightx17White.alignment = TextAnchor.MiddleRight;

		string foodStores = string.Empty;
		// District storage values are joined with slashes and no trailing separator. For example,
		// districts holding 3, 0 and 5 give "3/0/5", and a region without districts gives an empty
		// label.
		for (int i = 0; i < region.districts.Count; i++)
		{
			foodStores += region.districts[i].foodStorage.ToString();
			if (i < region.districts.Count - 1)
				foodStores += "/";
		}

		GUI.Label(new Rect(685 * GUIScale.Ratio, 0 * GUIScale.Ratio, 100 * GUIScale.Ratio, 30 * GUIScale.Ratio), foodStores, tmpStyleRightx17White);

		if (GUI.Button(new Rect(875 * GUIScale.Ratio, 2 * GUIScale.Ratio, 125 * GUIScale.Ratio, 30 * GUIScale.Ratio), Local.STR["Go"], Styles.get.blueButton))
		{
			// The chosen region's name is stored under the "Area" PlayerPrefs key before the scene
			// of the same name is loaded.
			PlayerPrefs.SetString("Area", DataController.get.GetRegionName(region.regionID)); 
			Application.LoadLevel("Area");
		}

		GUILayout.EndArea();
	}

	protected void DrawInfoArea()
	{
		GUILayout.BeginArea(new Rect(7, 370 * GUIScale.Ratio, healthArea.width - 10, 81 * GUIScale.Ratio), Styles.get.header1);

		// HEADER 2 BACKGROUND AREA
		GUILayout.BeginArea(new Rect(0, 0, healthArea.width - 10, 46 * GUIScale.Ratio));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(Local.STR["HealthAdvisorInfoAreaHeader"], Styles.get.labelLt27);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();

		GUILayout.BeginArea(new Rect(0, 46 * GUIScale.Ratio, healthArea.width - 10, 30 * GUIScale.Ratio));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(Local.STR["HealthAdvisorLeftInfoAreaHeader"], Styles.get.labelRss17);	
		GUILayout.FlexibleSpace();
		// The flexible spaces sit on both sides of each label, and there are two between them.
		// That spreads the left and right sub-headers evenly across the width.
		GUILayout.FlexibleSpace();
		GUILayout.Label(Local.STR["HealthAdvisorRightInfoAreaHeader"], Styles.get.labelRss17);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();


		GUILayout.EndArea();

		// The label rect is relative to each box with a 20-unit margin, sized from leftArea and
		// reused for the right box.
		Rect rect = new Rect(20, 20, leftArea.width - 40, leftArea.height - 40);

		GUILayout.BeginArea(leftArea, Styles.get.infoAreaBackground);
		GUI.Label(rect, Local.STR["HealthAdvisorLeftInfoAreaText"], Styles.get.relationsText);

		GUILayout.EndArea();

		GUILayout.BeginArea(rightArea, Styles.get.infoAreaBackground);
		GUI.Label(rect, Local.STR["HealthAdvisorRightInfoAreaText"], Styles.get.relationsText);

		GUILayout.EndArea();
	}
}

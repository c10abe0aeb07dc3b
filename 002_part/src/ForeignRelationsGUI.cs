/*
 * Draws the foreign-relations panel as an immediate-mode GUI block, with one row per faction and
 * an info area below the rows. Start scales the layout once and registers DrawForeignRelationsGUI
 * with GUIController, and OnDisable removes it again. Each repaint draws the header, then the rows
 * (DrawFaction), then the detail boxes (DrawInfoArea). The chosenRelation field ties these
 * together. A row's plea button sets it, its Collect button clears it, and DrawInfoArea shows that
 * relation's promise and demand text. The plea and Collect buttons also spend political power,
 * raise the relation value and count fulfilled pleas.
 */
using UnityEngine;

public class ForeignRelationsGUI : MonoBehaviour
{
	public Rect contentRect;
	protected Rect gameRect;
	protected GUIController.GUIBlock foreignRelationsBlock;
	public Color lowRelationColor;
	public Color mediumRelationColor;
	public Color highRelationColor;
	protected ForeignRelation chosenRelation;
	public Vector2 leftClipboardPos;
	public Vector2 rightClipboardPos;
	public Rect promiseArea;
	public Rect demandArea;

	public float[] columnOffsets = new float[] {};
	public float[] columnOffsets2 = new float[] {};
	public float[] danishColumnOffsets = new float[] {};
	/// <summary>
	/// Column spacings for the header row, chosen in Start from one of the two public arrays; the
	/// header reads six entries, offsets[0] to offsets[5].
	/// </summary>
	private float[] offsets = new float[] {};

	public Texture2D[] factionIcons = new Texture2D[] {};
	public string[] factionNames = new string[] {};

	void Start()
	{
		// Danish labels get their own spacing array, and every other language uses columnOffsets.
		offsets = (LocalizationController.currentLanguage == "Danish") ? danishColumnOffsets : columnOffsets;
		gameRect = GUIScale.CalculateNewScreenPosition(Screen.width, Screen.height);

		// These rects are overwritten with their GUIScale.ScaleOffset results, so every draw call
		// afterwards works with the converted values.
		contentRect = GUIScale.ScaleOffset(contentRect);
		promiseArea = GUIScale.ScaleOffset(promiseArea);
		demandArea = GUIScale.ScaleOffset(demandArea);

		ShowForeignRelationsGUI();
	}

	void OnDisable()
	{
		HideForeignRelationsGUI();
	}

	protected void ShowForeignRelationsGUI()
	{
		// The null check keeps the draw callback from being registered twice. The tutorial is
		// requested only when the block is first created.
		if (foreignRelationsBlock == null)
		{
			foreignRelationsBlock = GUIController.get.ShowBlock(DrawForeignRelationsGUI);
			foreignRelationsBlock.depth = 10;
			TutorialController.get.ShowTutorial(TutorialId.ForeignRelations_Stats);
		}
	}

	protected void HideForeignRelationsGUI()
	{
		// Closing is skipped when GUIController.exist is false. The field is cleared, so a later
		// ShowForeignRelationsGUI would register a fresh block.
		if (foreignRelationsBlock != null && GUIController.exist)
		{
			GUIController.get.CloseBlock(foreignRelationsBlock);
			foreignRelationsBlock = null;
		}
	}

	protected void DrawForeignRelationsGUI(GUIController.GUIBlock block)
	{
		// Every BeginArea here needs a matching EndArea in the same order: game rect, then content
		// background, then header, then the header's sub-areas.
		GUILayout.BeginArea(gameRect);



		// BACKGROUND AREA
		GUILayout.BeginArea(contentRect, Styles.get.blackBackground);

		// BACKGROUND AREA HEADER 1

		GUILayout.BeginArea(new Rect(7, 7 * GUIScale.Ratio, contentRect.width - 10 * GUIScale.Ratio, 81 * GUIScale.Ratio), Styles.get.header1);

		// HEADER 1 BACKGROUND AREA
		GUILayout.BeginArea(new Rect(0, 0, contentRect.width - 10 * GUIScale.Ratio, 46 * GUIScale.Ratio));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(Local.STR["ForeignRelations"], Styles.get.labelLt27);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();

		GUILayout.BeginArea(new Rect(0, 46 * GUIScale.Ratio, contentRect.width - 10 * GUIScale.Ratio, 30 * GUIScale.Ratio));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		// Each label is preceded by a scaled gap taken from offsets, so an array with fewer than
		// six entries fails here.
		GUILayout.Space(offsets[0] * GUIScale.Ratio);
		GUILayout.Label(Local.STR["Faction"], Styles.get.labelRss17);
		GUILayout.Space(offsets[1] * GUIScale.Ratio);
		GUILayout.Label(Local.STR["Relation"], Styles.get.labelRss17);
		GUILayout.Space(offsets[2] * GUIScale.Ratio);
		GUILayout.Label(Local.STR["Promise"], Styles.get.labelRss17);	
		GUILayout.Space(offsets[3] * GUIScale.Ratio);
		GUILayout.Label(Local.STR["Demand"], Styles.get.labelRss17);

		GUILayout.Space(offsets[4] * GUIScale.Ratio);
		GUILayout.Label(Local.STR["Plea"], Styles.get.labelRss17);
		GUILayout.Space(offsets[5] * GUIScale.Ratio);
		GUILayout.Label(Local.STR["Fulfilled"], Styles.get.labelRss17);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();


		GUILayout.EndArea();



		// Indices 1 to 5 map through GetFRIDFromIdx to FRANCE, UK, USA, CHINA and INDIA. Index 0
		// (UN) is not drawn as a row.
		for (int i = 1; i < 6; i++)
			DrawFaction(i);

		DrawInfoArea();

        GUILayout.EndArea();

        GUILayout.EndArea();
	}

	protected void DrawFaction(int factionID)
	{
		ForeignRelation relation = DataController.get.GetForeignRelation(GetFRIDFromIdx(factionID));

		// determine if plea button should be active
		bool playerHasEnoughPP = (relation.relation >= 50 && !(DataController.get.data.politicalPower < 10));
		bool hasPlea = relation.hasPlea;
		float offsetY = 88;
		// Rows start below the 7 + 81 header block and are 34 units tall. For example, factionID 1
		// sits at 88 and factionID 5 at 88 + 4 × 34 = 224, and both are multiplied by
		// GUIScale.Ratio.
		offsetY += ((factionID - 1) * 34);

		GUILayout.BeginArea(new Rect(7 * GUIScale.Ratio, offsetY * GUIScale.Ratio, contentRect.width - 12 * GUIScale.Ratio, 34 * GUIScale.Ratio));

		// faction container
		GUI.Label(new Rect(0, 0, contentRect.width - 181 * GUIScale.Ratio, 34 * GUIScale.Ratio), string.Empty, Styles.get.infoBar);		

		// faction icon
		Texture2D texture = factionIcons[Mathf.Clamp(factionID, 0, factionIcons.Length - 1)];
		GUI.DrawTexture(new Rect(1 * GUIScale.Ratio, -1 * GUIScale.Ratio, texture.width * GUIScale.Ratio, texture.height * GUIScale.Ratio), texture);

		// faction name
		GUIStyle tmpStyleLeftx17White = new GUIStyle(Styles.get.labelRss17);
		tmpStyleLeftx17White.alignment = TextAnchor.MiddleLeft;

		// The index is clamped to the array bounds, so an id past the end reuses the last faction
		// name. The same happens for the icon above.
		GUI.Label(new Rect(47 * GUIScale.Ratio, 0, 190 * GUIScale.Ratio, 30 * GUIScale.Ratio), Local.STR[factionNames[(Mathf.Clamp(factionID, 0, factionNames.Length - 1))]], tmpStyleLeftx17White);
		
		// relation value
		Color originalColor = GUI.color;
		// Low maps to lowRelationColor and Medium to mediumRelationColor. Any other status falls
		// through to highRelationColor.
		GUI.color = (relation.status == ForeignRelationStatus.Low) ? lowRelationColor : 
					(relation.status == ForeignRelationStatus.Medium) ? mediumRelationColor : highRelationColor;

		GUIStyle tmpStyleRightx17White = new GUIStyle(Styles.get.labelRss17);
		tmpStyleRightx17White.alignment = TextAnchor.MiddleRight;
		GUI.Label(new Rect(240 * GUIScale.Ratio, 0 * GUIScale.Ratio, 60 * GUIScale.Ratio, 30 * GUIScale.Ratio), relation.relation + "%", tmpStyleRightx17White);

		// GUI.color is global GUI state, so it is restored here; otherwise the promise, demand and
		// button widgets would inherit the tint.
		GUI.color = originalColor;

		GUI.Label(new Rect(375 * GUIScale.Ratio, 0 * GUIScale.Ratio, 175 * GUIScale.Ratio, 30 * GUIScale.Ratio), relation.promiseShort, Styles.get.labelRss17);
		GUI.Label(new Rect(573 * GUIScale.Ratio, 0 * GUIScale.Ratio, 175 * GUIScale.Ratio, 30 * GUIScale.Ratio), relation.demandShort, Styles.get.labelRss17);


		// Buying a plea needs a relation of at least 50 and at least 10 political power. A faction
		// that already has a plea keeps the button enabled regardless, and the button then reads
		// "Info".
		GUI.enabled = playerHasEnoughPP;
		string buttonText = hasPlea ? Local.STR["Info"] : Local.STR["RelationsUsePP"];
		if (hasPlea)
			GUI.enabled = true;

		if (GUI.Button(new Rect(830 * GUIScale.Ratio, 0 * GUIScale.Ratio, 85 * GUIScale.Ratio, 30 * GUIScale.Ratio), buttonText, Styles.get.orangeButton))
		{
			if (hasPlea)
			{
				// With an existing plea the click costs nothing; it only selects the relation for
				// the detail boxes.
				chosenRelation = relation;
			}
			else
			{
				// Without a plea, the click deducts 10 political power, asks RelationsController
				// for a new plea and selects the relation so its text appears below.
				DataController.get.data.politicalPower -= 10;
				RelationsController.get.AssignNewPlea(relation);
				chosenRelation = relation;
			}
		}

		bool demandFulfilled = RelationsController.get.DemandFulfilled(relation);
		// Collect is clickable only while RelationsController reports the demand fulfilled.
		GUI.enabled = demandFulfilled;

		if (GUI.Button(new Rect(915 * GUIScale.Ratio, 0 * GUIScale.Ratio, 85 * GUIScale.Ratio, 30 * GUIScale.Ratio), Local.STR["Collect"], Styles.get.blueButton))
		{
			RelationsController.get.ApplyPromise(relation);
			// A collect raises the relation by 5, capped at 100. For example, 97 becomes 100 and
			// 40 becomes 45. It also clears the selection, so the detail boxes go empty.
			relation.relation = Mathf.Clamp(relation.relation + 5, 0, 100);

			InfoController.get.SetVariable("Blink_FRCardsButton");

			chosenRelation = null;
			DataController.get.data.numPleasFulfilled++;
			// Once the fulfilled count reaches 10, this collect and every later one call
			// UnlockSteamAchievement.
			if (DataController.get.data.numPleasFulfilled >= 10)
				DataController.get.UnlockSteamAchievement(AchievementId.TenPleas);
		}

		// This resets the disabled state left by the Collect button, so the next row and
		// DrawInfoArea start enabled.
		GUI.enabled = true;

		GUILayout.EndArea();
	}

	protected void DrawInfoArea()
	{
		GUILayout.BeginArea(new Rect(7, 315 * GUIScale.Ratio, contentRect.width - 10, 81 * GUIScale.Ratio), Styles.get.header1);

		// HEADER 2 BACKGROUND AREA
		GUILayout.BeginArea(new Rect(0, 0, contentRect.width - 10, 46 * GUIScale.Ratio));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(Local.STR["DetailedInformation"], Styles.get.labelLt27);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();

		GUILayout.BeginArea(new Rect(0, 46 * GUIScale.Ratio, contentRect.width - 10, 30 * GUIScale.Ratio));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.Space(220 * GUIScale.Ratio);
		GUILayout.Label(Local.STR["Promise"], Styles.get.labelRss17);	
		GUILayout.Space(435 * GUIScale.Ratio);
		GUILayout.Label(Local.STR["Demand"], Styles.get.labelRss17);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();


		GUILayout.EndArea();

		// The text rect is relative to each area's origin with a 20-unit margin. It is sized from
		// promiseArea and reused for the demand box.
		Rect rect = new Rect(20, 20, promiseArea.width - 40, promiseArea.height - 40);

		GUILayout.BeginArea(promiseArea, Styles.get.infoAreaBackground);
		// Until a plea button selects a relation, both boxes show only their background.
		if (chosenRelation != null)
			GUI.Label(rect, chosenRelation.promise, Styles.get.relationsText);
		GUILayout.EndArea();

		GUILayout.BeginArea(demandArea, Styles.get.infoAreaBackground);
		if (chosenRelation != null)
			GUI.Label(rect, chosenRelation.demand, Styles.get.relationsText);
		GUILayout.EndArea();

		if (chosenRelation != null && chosenRelation.currentDemand != DemandType.NONE)
		{
			string cardPic = string.Empty;

			cardPic = chosenRelation.currentDemand.ToString();
			if (RelationsController.get.IsCardDemand(chosenRelation.currentDemand))
				cardPic += "_" + chosenRelation.relationID;
			else
				cardPic += "_" + chosenRelation.relationID;
		}
	}

	/// <summary>
	/// This maps a row index to a faction id; any index outside 0–5 yields ForeignRelationID.NONE.
	/// </summary>
	protected ForeignRelationID GetFRIDFromIdx(int idx)
	{
		switch(idx)
		{
			case 0: return ForeignRelationID.UN;
			case 1: return ForeignRelationID.FRANCE;
			case 2: return ForeignRelationID.UK;
			case 3: return ForeignRelationID.USA;
			case 4: return ForeignRelationID.CHINA;
			case 5: return ForeignRelationID.INDIA;
		}
		return ForeignRelationID.NONE;
	}
}

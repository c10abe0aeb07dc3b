/*
 * Draws the map overlay for eight regions and turns clicks on it into either opening a region's
 * area scene or moving an army to a neighbouring region. Start scales the designer-placed rects
 * and points through GUIScale, may start the battle animation, and registers DrawRegionGUI as a
 * GUIController block that paints counts, fight frames, nuke icons and the move cost. Update
 * refreshes the Region snapshots from DataController, which both the drawing and GetArmyID read,
 * and handles clicks only while the "RoundMode" preference is 0; DoFighting sets it back to 0 when
 * a battle ends. The selectedRegion and targetRegion setters tint region meshes through
 * HighlightRegion, and potentialDestinations holds the neighbours from GetAdjacentRegions that a
 * move may target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RegionGUI : MonoBehaviour {
	/// <summary>
	/// Label positions, index-matched to the label texture arrays and scaled once in Start.
	/// </summary>
	public Vector2[] regionLabelPositions = new Vector2[]{};
	/// <summary>
	/// Design-space rects for each region's army and rebel icons; Start replaces them with scaled
	/// values, and GetArmyID hit-tests clicks against the army rects using their own size, not the
	/// icon's.
	/// </summary>
	public Rect khyberArmy;
	public Rect khyberRebels;
	public Rect fataArmy;
	public Rect fataRebels;
	public Rect punjabNorthArmy;
	public Rect punjabNorthRebels;
	public Rect punjabSouthArmy;
	public Rect punjabSouthRebels;
	public Rect northBaloArmy;
	public Rect northBaloRebels;
	public Rect southBaloArmy;
	public Rect southBaloRebels;
	public Rect northSindhArmy;
	public Rect northSindhRebels;
	public Rect southSindhArmy;
	public Rect southSindhRebels;
	/// <summary>
	/// Area from GUIScale.CalculateNewScreenPosition; DrawRegionGUI wraps all drawing in it, so
	/// every other position is relative to its corner.
	/// </summary>
	protected Rect gameRect;
	/// <summary>
	/// Nuke icon corners, drawn only while the matching region reports hasNuke.
	/// </summary>
	public Vector2 khyberNuke;
	public Vector2 fataNuke;
	public Vector2 punjabNorthNuke;
	public Vector2 punjabSouthNuke;
	public Vector2 northBaloNuke;
	public Vector2 southBaloNuke;
	public Vector2 northSindhNuke;
	public Vector2 southSindhNuke;
	/// <summary>
	/// Per-region points, scaled in Start together with the nuke points.
	/// </summary>
	public Vector2 khyberPP;
	public Vector2 fataPP;
	public Vector2 punjabNorthPP;
	public Vector2 punjabSouthPP;
	public Vector2 northBaloPP;
	public Vector2 southBaloPP;
	public Vector2 northSindhPP;
	public Vector2 southSindhPP;
	/// <summary>
	/// Top-left of the move-cost panel that DrawRegionGUI shows while a region is selected.
	/// </summary>
	public Vector2 costPos;
	public Rect helpLinkRect;
	/// <summary>
	/// Handle returned by GUIController; null means the block is not registered, which keeps
	/// ShowRegionGUI from registering it twice.
	/// </summary>
	protected GUIController.GUIBlock regionBlock;
	
	/// <summary>
	/// Seconds per animation frame, set in Start as 1/frameRate; a frameRate of 3 gives about 0.333
	/// s.
	/// </summary>
	protected float frameDelay;
	public Vector2 khyberFightPos;
	public Vector2 fataFightPos;
	public Vector2 punjabNorthFightPos;
	public Vector2 punjabSouthFightPos;
	public Vector2 northBaloFightPos;
	public Vector2 southBaloFightPos;
	public Vector2 northSindhFightPos;
	public Vector2 southSindhFightPos;
	/// <summary>
	/// True for the whole of DoFighting, including its half-second lead-in and one-second tail;
	/// DrawRegionGUI draws fightImage for a fighting region only while this is set.
	/// </summary>
	protected bool fighting;
	/// <summary>
	/// Full passes over fightingFrames played for each BattleTick that returns true.
	/// </summary>
	public int fightingLoops = 2;
	public float frameRate = 3;
	public Texture2D[] fightingFrames = new Texture2D[]{};
	/// <summary>
	/// Frame currently shown by every fighting region; DoFighting advances it.
	/// </summary>
	protected Texture2D fightImage;
	public Texture2D nukeIcon;
	/// <summary>
	/// Default label textures; their sizes are also used when drawing the Danish, Swedish and
	/// Norwegian arrays.
	/// </summary>
	public Texture2D[] regionLabels = new Texture2D[]{};
	public Texture2D[] regionLabelsDanish = new Texture2D[]{};
	public Texture2D[] regionLabelsSwedish = new Texture2D[]{};
	public Texture2D[] regionLabelsNorwegian = new Texture2D[]{};
	/// <summary>
	/// Region snapshots reassigned every Update by UpdateRegionData.
	/// </summary>
	protected Region khyber;
	protected Region fata;
	protected Region punjabNorth;
	protected Region punjabSouth;
	protected Region northBalo;
	protected Region southBalo;
	protected Region northSindh;
	protected Region southSindh;
	/// <summary>
	/// Set by the targetRegion setter; once true, HandleClicks ignores all input while the area
	/// scene loads.
	/// </summary>
	protected bool targetting = false;
	protected RegionID _targetRegion;
	
	public Texture2D armyIcon;
	public Texture2D rebelIcon;
	/// <summary>
	/// Shared style for the count labels; Start sets its font size and DrawRegionArmyNRebels
	/// briefly recolours it.
	/// </summary>
	public GUIStyle valueStyle;
	/// <summary>
	/// Offsets of the count label from the icon corner, in design units multiplied by
	/// GUIScale.Ratio at draw time.
	/// </summary>
	public Vector2 armyValueOffset;
	public Vector2 rebelValueOffset;
	
	/// <summary>
	/// Region whose army is picked for a move; NONE means no selection.
	/// </summary>
	protected RegionID _selectedRegion = RegionID.NONE;
	
	protected RaycastHit hitInfo = new RaycastHit();
	protected Ray ray = new Ray();
	public Color selectedColor;
	public Color destinationColor;
	/// <summary>
	/// Neighbours of the selected region; a click is only turned into MoveArmy when its region is
	/// in this list.
	/// </summary>
	protected List<RegionID> potentialDestinations = new List<RegionID>();
	
	/// <summary>
	/// Region objects whose first child MeshRenderer HighlightRegion tints.
	/// </summary>
	public GameObject khyberObj;
	public GameObject fataObj;
	public GameObject punjabNorthObj;
	public GameObject punjabSouthObj;
	public GameObject northSindhObj;
	public GameObject southSindhObj;
	public GameObject northBaloObj;
	public GameObject southBaloObj;
	
	/// <summary>
	/// Registers DrawRegionGUI at depth 10 once; the tutorials are requested only on that first
	/// registration, the refugee, rebel and food ones only when DataController's flags ask for
	/// them.
	/// </summary>
	protected void ShowRegionGUI() {
		if(regionBlock == null) {
			regionBlock = GUIController.get.ShowBlock(new GUIController.DrawCustomBlock(DrawRegionGUI),0);
			regionBlock.depth = 10;
		
			TutorialController.get.ShowTutorial(TutorialId.Region_Intro);
			if(DataController.get.showRefugeeTutorial) {
				TutorialController.get.ShowTutorial(TutorialId.Area_Refugees);
			}
			if(DataController.get.showRebelTutorial) {
				TutorialController.get.ShowTutorial(TutorialId.Area_Rebel);
			}
			if(DataController.get.showFoodTutorial) {
				TutorialController.get.ShowTutorial(TutorialId.Area_Food);
			}
		}
	}
	
	/// <summary>
	/// Closes the block only if one is open and the controller still exists, then clears the handle
	/// so a later ShowRegionGUI registers again.
	/// </summary>
	protected void HideRegionGUI() {
		if(regionBlock != null && GUIController.exist) {
			GUIController.get.CloseBlock(regionBlock,0);
			regionBlock = null;
		}
	}
	
	void Start () {
		// A stored RoundMode of 1 starts the battle animation at once; Update keeps clicks blocked
		// until DoFighting resets it to 0.
		if(PlayerPrefs.GetInt("RoundMode") == 1) {	
			StartCoroutine("DoFighting");
		}
		
		frameDelay = 1.0f/frameRate;
		// Inspector values are in design units and ScaleOffset converts them to the current
		// screen; this must run only once, since a second pass would scale the values again.
		khyberArmy = GUIScale.ScaleOffset(khyberArmy);
		khyberRebels = GUIScale.ScaleOffset(khyberRebels);
		fataArmy = GUIScale.ScaleOffset(fataArmy);
		fataRebels = GUIScale.ScaleOffset(fataRebels);
		punjabNorthArmy = GUIScale.ScaleOffset(punjabNorthArmy);
		punjabNorthRebels = GUIScale.ScaleOffset(punjabNorthRebels);
		punjabSouthArmy = GUIScale.ScaleOffset(punjabSouthArmy);
		punjabSouthRebels = GUIScale.ScaleOffset(punjabSouthRebels);
		northBaloArmy = GUIScale.ScaleOffset(northBaloArmy);
		northBaloRebels = GUIScale.ScaleOffset(northBaloRebels);
		southBaloArmy = GUIScale.ScaleOffset(southBaloArmy);
		southBaloRebels = GUIScale.ScaleOffset(southBaloRebels);
		northSindhArmy = GUIScale.ScaleOffset(northSindhArmy);
		northSindhRebels = GUIScale.ScaleOffset(northSindhRebels);
		southSindhArmy = GUIScale.ScaleOffset(southSindhArmy);
		southSindhRebels = GUIScale.ScaleOffset(southSindhRebels);
		
		// Computed here, between the rect and point scaling, and used as the outer GUI area.
		gameRect = GUIScale.CalculateNewScreenPosition(Screen.width, Screen.height);
		khyberNuke = GUIScale.ScaleOffset(khyberNuke);
		fataNuke = GUIScale.ScaleOffset(fataNuke);
		punjabNorthNuke = GUIScale.ScaleOffset(punjabNorthNuke);
		punjabSouthNuke = GUIScale.ScaleOffset(punjabSouthNuke);
		northBaloNuke = GUIScale.ScaleOffset(northBaloNuke);
		southBaloNuke = GUIScale.ScaleOffset(southBaloNuke);
		northSindhNuke = GUIScale.ScaleOffset(northSindhNuke);
		southSindhNuke = GUIScale.ScaleOffset(southSindhNuke);
		khyberPP = GUIScale.ScaleOffset(khyberPP);
		fataPP = GUIScale.ScaleOffset(fataPP);
		punjabNorthPP = GUIScale.ScaleOffset(punjabNorthPP);
		punjabSouthPP = GUIScale.ScaleOffset(punjabSouthPP);
		northBaloPP = GUIScale.ScaleOffset(northBaloPP);
		southBaloPP = GUIScale.ScaleOffset(southBaloPP);
		northSindhPP = GUIScale.ScaleOffset(northSindhPP);
		southSindhPP = GUIScale.ScaleOffset(southSindhPP);
		costPos = GUIScale.ScaleOffset(costPos);
		// Each label position is scaled in place, so the array must match the label arrays index
		// for index.
		for(int i = 0 ; i < regionLabelPositions.Length ; i++) {
			regionLabelPositions[i] = GUIScale.ScaleOffset(regionLabelPositions[i]);
		}
		khyberFightPos = GUIScale.ScaleOffset(khyberFightPos);
		fataFightPos = GUIScale.ScaleOffset(fataFightPos);
		punjabNorthFightPos = GUIScale.ScaleOffset(punjabNorthFightPos);
		punjabSouthFightPos = GUIScale.ScaleOffset(punjabSouthFightPos);
		northBaloFightPos = GUIScale.ScaleOffset(northBaloFightPos);
		southBaloFightPos = GUIScale.ScaleOffset(southBaloFightPos);
		northSindhFightPos = GUIScale.ScaleOffset(northSindhFightPos);
		southSindhFightPos = GUIScale.ScaleOffset(southSindhFightPos);	
		
		// Base size 17 is scaled and truncated; a Ratio of 1.5 gives 25.5, stored as 25.
		valueStyle.fontSize = (int)(17 * GUIScale.Ratio);
	
		// Registered last so DrawRegionGUI never sees unscaled positions.
		ShowRegionGUI();
	}

	/// <summary>
	/// Removes the GUI block when the component is disabled so GUIController stops calling
	/// DrawRegionGUI.
	/// </summary>
	void OnDisable() {
		HideRegionGUI();
	}
	
	protected IEnumerator DoFighting() {
		fighting = true;
		yield return new WaitForSeconds(0.5f);
		// Each true BattleTick plays fightingLoops passes over the frames; with 2 loops, 4 frames
		// and frameRate 3 that is 8 frames of about 0.333 s, roughly 2.67 s per tick, with the
		// fighting sound triggered on each frame.
		while(DataController.get.BattleTick()) {
			for(int i = 0 ; i < fightingLoops ; i++) {
				for(int j = 0 ; j < fightingFrames.Length ; j++) {
					fightImage = fightingFrames[j];
					Sound.get.PlayFighting();
					yield return new WaitForSeconds(frameDelay);
				}
			}
		}
		// Runs once BattleTick returns false; the one-second wait keeps fighting set a little
		// longer before the flag clears.
		Sound.get.StopPlayingFighting();
		yield return new WaitForSeconds(1);
		fighting = false;
		// Resetting the mode lets Update call HandleClicks again.
		PlayerPrefs.SetInt("RoundMode",0);
	}

	void Update () {
		if(PlayerPrefs.GetInt("RoundMode") == 0) {
			// HandleClicks runs before UpdateRegionData, so its hit tests read the snapshots
			// fetched in the previous frame.
			HandleClicks();
		}
		UpdateRegionData();
	}
	
	/// <summary>
	/// Draws a black copy of mapPowerLabel 1 pixel right and down as a shadow, then the value on
	/// top in the normal style, both in a 120 by 40 box scaled by Ratio.
	/// </summary>
	protected void DrawPP(Vector2 pos, int value) {
		GUIStyle shadowStyle = new GUIStyle(Styles.get.mapPowerLabel);
		shadowStyle.normal.textColor = Color.black;
		GUI.Label(new Rect(pos.x + 1, pos.y + 1, 120 * GUIScale.Ratio, 40 * GUIScale.Ratio),value.ToString(),shadowStyle);
		GUI.Label(new Rect(pos.x, pos.y, 120 * GUIScale.Ratio, 40 * GUIScale.Ratio),value.ToString(),Styles.get.mapPowerLabel);
	}
	
	/// <summary>
	/// Called by GUIController each GUI pass; everything is laid out inside gameRect.
	/// </summary>
	protected void DrawRegionGUI(GUIController.GUIBlock block) {
		GUILayout.BeginArea(gameRect);
			
			// Label for Regions
			if(LocalizationController.currentLanguage == "Danish") {
				// The localized loops run over their own array length but take positions from
				// regionLabelPositions and sizes from regionLabels at the same index.
				for(int i = 0 ; i < regionLabelsDanish.Length ; i++) {
					GUI.DrawTexture(new Rect(regionLabelPositions[i].x, regionLabelPositions[i].y, regionLabels[i].width * GUIScale.Ratio, regionLabels[i].height * GUIScale.Ratio),regionLabelsDanish[i]);
				}
			} else if(LocalizationController.currentLanguage == "Swedish") {
				for(int i = 0 ; i < regionLabelsSwedish.Length ; i++) {
					GUI.DrawTexture(new Rect(regionLabelPositions[i].x, regionLabelPositions[i].y, regionLabels[i].width * GUIScale.Ratio, regionLabels[i].height * GUIScale.Ratio),regionLabelsSwedish[i]);
				}
			} else if(LocalizationController.currentLanguage == "Norwegian") {
				for(int i = 0 ; i < regionLabelsNorwegian.Length ; i++) {
					GUI.DrawTexture(new Rect(regionLabelPositions[i].x, regionLabelPositions[i].y, regionLabels[i].width * GUIScale.Ratio, regionLabels[i].height * GUIScale.Ratio),regionLabelsNorwegian[i]);
				}
			} else {
				// Any other language uses the default labels.
				for(int i = 0 ; i < regionLabels.Length ; i++) {
					GUI.DrawTexture(new Rect(regionLabelPositions[i].x, regionLabelPositions[i].y, regionLabels[i].width * GUIScale.Ratio, regionLabels[i].height * GUIScale.Ratio),regionLabels[i]);
				}
			}
					
			// Value Khyber
			if(!khyberFighting) {
				// A region that is not fighting shows its army and rebel counts; a fighting region
				// shows the current fight frame only while DoFighting runs, and nothing otherwise.
				// The nuke icon below is drawn in either case.
				DrawRegionArmyNRebels(khyberArmy,khyber.armies,khyberRebels,khyber.rebels);
			} else if(fighting) {
				GUI.DrawTexture(new Rect(khyberFightPos.x, khyberFightPos.y, fightImage.width * GUIScale.Ratio, fightImage.height * GUIScale.Ratio),fightImage);
			}
			if(khyberHasNuke) {
				GUI.DrawTexture(new Rect(khyberNuke.x, khyberNuke.y, nukeIcon.width * GUIScale.Ratio, nukeIcon.height * GUIScale.Ratio),nukeIcon);
			}

			
			// Value Fata
			if(!fataFighting) {
				// Same pattern as above, one block per region, each with its own rects and
				// positions.
				DrawRegionArmyNRebels(fataArmy,fata.armies,fataRebels,fata.rebels);
			} else if(fighting) {
				GUI.DrawTexture(new Rect(fataFightPos.x, fataFightPos.y, fightImage.width * GUIScale.Ratio, fightImage.height * GUIScale.Ratio),fightImage);
			}
			if(fataHasNuke) {
				GUI.DrawTexture(new Rect(fataNuke.x, fataNuke.y, nukeIcon.width * GUIScale.Ratio, nukeIcon.height * GUIScale.Ratio),nukeIcon);
			}
			
			// Value punjabNorth
			if(!punjabNorthFighting) {
				DrawRegionArmyNRebels(punjabNorthArmy,punjabNorth.armies,punjabNorthRebels,punjabNorth.rebels);
			} else if(fighting) {
				GUI.DrawTexture(new Rect(punjabNorthFightPos.x, punjabNorthFightPos.y, fightImage.width * GUIScale.Ratio, fightImage.height * GUIScale.Ratio),fightImage);
			}
			if(punjabNorthHasNuke) {
				GUI.DrawTexture(new Rect(punjabNorthNuke.x, punjabNorthNuke.y, nukeIcon.width * GUIScale.Ratio, nukeIcon.height * GUIScale.Ratio),nukeIcon);
			}	
			
			// Value PunjabSouth
			if(!punjabSouthFighting) {
				DrawRegionArmyNRebels(punjabSouthArmy,punjabSouth.armies,punjabSouthRebels,punjabSouth.rebels);
			} else if(fighting) {
				GUI.DrawTexture(new Rect(punjabSouthFightPos.x, punjabSouthFightPos.y, fightImage.width * GUIScale.Ratio, fightImage.height * GUIScale.Ratio),fightImage);
			}
			if(punjabSouthHasNuke) {
				GUI.DrawTexture(new Rect(punjabSouthNuke.x, punjabSouthNuke.y, nukeIcon.width * GUIScale.Ratio, nukeIcon.height * GUIScale.Ratio),nukeIcon);
			}
			
			// Value northBalo
			if(!northBaloFighting) {
				DrawRegionArmyNRebels(northBaloArmy,northBalo.armies,northBaloRebels,northBalo.rebels);
			} else if(fighting) {
				GUI.DrawTexture(new Rect(northBaloFightPos.x, northBaloFightPos.y, fightImage.width * GUIScale.Ratio, fightImage.height * GUIScale.Ratio),fightImage);
			}
			if(northBaloHasNuke) {
				GUI.DrawTexture(new Rect(northBaloNuke.x, northBaloNuke.y, nukeIcon.width * GUIScale.Ratio, nukeIcon.height * GUIScale.Ratio),nukeIcon);
			}
			
			// Value southBalo
			if(!southBaloFighting) {
				DrawRegionArmyNRebels(southBaloArmy,southBalo.armies,southBaloRebels,southBalo.rebels);
			} else if(fighting) {
				GUI.DrawTexture(new Rect(southBaloFightPos.x, southBaloFightPos.y, fightImage.width * GUIScale.Ratio, fightImage.height * GUIScale.Ratio),fightImage);
			}
			if(southBaloHasNuke) {
				GUI.DrawTexture(new Rect(southBaloNuke.x, southBaloNuke.y, nukeIcon.width * GUIScale.Ratio, nukeIcon.height * GUIScale.Ratio),nukeIcon);
			}
			
			// Value northSindh
			if(!northSindhFighting) {
				DrawRegionArmyNRebels(northSindhArmy,northSindh.armies,northSindhRebels,northSindh.rebels);
			} else if(fighting) {
				GUI.DrawTexture(new Rect(northSindhFightPos.x, northSindhFightPos.y, fightImage.width * GUIScale.Ratio, fightImage.height * GUIScale.Ratio),fightImage);
			}
			if(northSindhHasNuke) {
				GUI.DrawTexture(new Rect(northSindhNuke.x, northSindhNuke.y, nukeIcon.width * GUIScale.Ratio, nukeIcon.height * GUIScale.Ratio),nukeIcon);
			}
			
			// Value southSindh
			if(!southSindhFighting) {
				DrawRegionArmyNRebels(southSindhArmy,southSindh.armies,southSindhRebels,southSindh.rebels);
			} else if(fighting) {
				GUI.DrawTexture(new Rect(southSindhFightPos.x, southSindhFightPos.y, fightImage.width * GUIScale.Ratio, fightImage.height * GUIScale.Ratio),fightImage);
			}
			if(southSindhHasNuke) {
				GUI.DrawTexture(new Rect(southSindhNuke.x, southSindhNuke.y, nukeIcon.width * GUIScale.Ratio, nukeIcon.height * GUIScale.Ratio),nukeIcon);
			}
			
			// Display Cost
			if(selectedRegion != RegionID.NONE) {
				// Shown only while an army is selected; two nested areas hold the cost label on
				// top and the cost figure underneath.
				GUILayout.BeginArea(GUIScale.ScaleOffset(new Rect(costPos.x, costPos.y, 269, 92)),Styles.get.costStyle);
				
					GUILayout.BeginArea(GUIScale.ScaleOffset(new Rect(17,10,238,40)));
					GUILayout.BeginVertical();
						GUILayout.FlexibleSpace();
						GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							// GUI.color is saved and restored so that only this label turns red,
							// which happens when politicalPower is below 10; a value of 9 shows
							// red, 10 does not.
							Color prevColor = GUI.color;
							if(DataController.get.data.politicalPower < 10) {
								GUI.color = Color.red;	
							}
							GUILayout.Label(Local.STR["MoveArmyCostLabel"],Styles.get.labelLt27);
							GUI.color = prevColor;
							GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
						GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
					GUILayout.EndArea();
					
					GUILayout.BeginArea(GUIScale.ScaleOffset(new Rect(17,54,238,35)));
					GUILayout.BeginVertical();
						GUILayout.FlexibleSpace();
						GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							// labelLt27 is a shared style object, so its text colour is swapped to
							// politicalPowerLabel's only for this label and restored straight
							// after.
							Color currentColor = Styles.get.labelLt27.normal.textColor;
							Styles.get.labelLt27.normal.textColor = Styles.get.politicalPowerLabel.normal.textColor;
							GUILayout.Label("10",Styles.get.labelLt27);
							Styles.get.labelLt27.normal.textColor = currentColor;
							GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
						GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
					GUILayout.EndArea();	
				
				GUILayout.EndArea();
			}	
							
		// Closes the gameRect area; every BeginArea above must be paired before this.
		GUILayout.EndArea();
		
	}
	
	// Data
	protected void UpdateRegionData() {
		khyber = DataController.get.GetRegion(RegionID.KHYBER);
		fata = DataController.get.GetRegion(RegionID.FATA);
		punjabNorth = DataController.get.GetRegion(RegionID.PUNJABNORTH);
		punjabSouth = DataController.get.GetRegion(RegionID.PUNJABSOUTH);
		northBalo = DataController.get.GetRegion(RegionID.NORTHBALO);
		southBalo = DataController.get.GetRegion(RegionID.SOUTHBALO);
		northSindh = DataController.get.GetRegion(RegionID.NORTHSINDH);
		southSindh = DataController.get.GetRegion(RegionID.SOUTHSINDH);
	}
	
	// Navigation
	protected RegionID targetRegion {
		get {
			return _targetRegion;
		}
		set {
			if(value != RegionID.NONE) {
				HighlightRegion(value,destinationColor);
				targetting = true;
				_targetRegion = value;
			}
		}
	}
	/// <summary>
	/// Started by name through StartCoroutine so the load runs over several frames.
	/// </summary>
	protected void LoadRegion() {
		StartCoroutine("Load");
	}
	/// <summary>
	/// Reads the "Area" name that HandleClicks stored, highlights the matching region, waits half a
	/// second so the tint is visible, then loads the "Area" scene.
	/// </summary>
	protected IEnumerator Load() {
		targetRegion = DataController.get.GetRegionID(PlayerPrefs.GetString("Area"));
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("Area");	
	}
	
	// Army
	protected void DrawRegionArmyNRebels(Rect armyRect, int armyValue, Rect rebelRect, int rebelValue) {
		if(armyValue > 0) {
			GUI.DrawTexture(new Rect(armyRect.x,armyRect.y,armyIcon.width * GUIScale.Ratio,armyIcon.height * GUIScale.Ratio),armyIcon);
			Color prev = valueStyle.normal.textColor;
			valueStyle.normal.textColor = Color.black;
			GUI.Label(new Rect(
				(armyRect.x + armyValueOffset.x * GUIScale.Ratio) + 2,
				(armyRect.y + armyValueOffset.y * GUIScale.Ratio),
			80 * GUIScale.Ratio, 50 * GUIScale.Ratio),"x" + armyValue.ToString(),valueStyle);
			valueStyle.normal.textColor = prev;
			GUI.Label(new Rect(
				(armyRect.x + armyValueOffset.x * GUIScale.Ratio),
				(armyRect.y + armyValueOffset.y * GUIScale.Ratio),
			80 * GUIScale.Ratio, 50 * GUIScale.Ratio),"x" + armyValue.ToString(),valueStyle);
		}
		if(rebelValue > 0) {
			GUI.DrawTexture(new Rect(rebelRect.x,rebelRect.y,rebelIcon.width * GUIScale.Ratio,rebelIcon.height * GUIScale.Ratio),rebelIcon);
			Color prev = valueStyle.normal.textColor;
			valueStyle.normal.textColor = Color.black;
			GUI.Label(new Rect(
				(rebelRect.x + rebelValueOffset.x * GUIScale.Ratio) + 2,
				(rebelRect.y + rebelValueOffset.y * GUIScale.Ratio),
			80 * GUIScale.Ratio, 50 * GUIScale.Ratio),"x" + rebelValue.ToString(),valueStyle);
			valueStyle.normal.textColor = prev;
			GUI.Label(new Rect(
				(rebelRect.x + rebelValueOffset.x * GUIScale.Ratio),
				(rebelRect.y + rebelValueOffset.y * GUIScale.Ratio),
			80 * GUIScale.Ratio, 50 * GUIScale.Ratio),"x" + rebelValue.ToString(),valueStyle);
		}
	}
	
	/// <summary>
	/// The setter first resets the old selection and its neighbours to white, then tints the new
	/// region with selectedColor and its neighbours with destinationColor. Setting NONE tints
	/// nothing and leaves potentialDestinations empty, since GetAdjacentRegions returns an empty
	/// list for it.
	/// </summary>
	protected RegionID selectedRegion {
		get {
			return _selectedRegion;
		}
		set {
			if(_selectedRegion != RegionID.NONE) {
				HighlightRegion(_selectedRegion,Color.white);
				List<RegionID> adjacentRegions = GetAdjacentRegions(_selectedRegion);
				potentialDestinations = new List<RegionID>();
				foreach(RegionID regionID in adjacentRegions) {
					HighlightRegion(regionID,Color.white);
				}
			}
			
			HighlightRegion(value,selectedColor);
			_selectedRegion = value;
			
			List<RegionID> destinations = GetAdjacentRegions(value);
			potentialDestinations = destinations;
			foreach(RegionID regionID in destinations) {
				HighlightRegion(regionID,destinationColor);
			}
		}
	}

	/// <summary>
	/// Ignores input while an area is loading or a tutorial is showing, then picks one of three
	/// actions for the click.
	/// </summary>
	protected void HandleClicks() {
		if(targetting) return;
		if(TutorialController.get.IsShowing()) return;
		
		// A left press or exactly one touch counts; on iPhone only a touch in its Began phase
		// passes, so a held finger does not act every frame.
		if(Input.GetMouseButtonDown(0) || Input.touchCount == 1) {
			if(Application.platform == RuntimePlatform.IPhonePlayer && Input.touches[0].phase != TouchPhase.Began) {
				return;
			}
			
			// Open Clicked Area
			if(GetArmyID() == RegionID.NONE && selectedRegion == RegionID.NONE) {
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);
                if(Application.platform == RuntimePlatform.IPhonePlayer)
					ray = Camera.main.ScreenPointToRay (Input.touches[0].position);
                if (Physics.Raycast (ray,out hitInfo)) {
					string regionName = GetAreaName(hitInfo.collider.gameObject.name);
					// An empty name means the collider is not one of the region objects.
					if (regionName != string.Empty) {
						Sound.get.PlayClickRegion();
						PlayerPrefs.SetString("Area",GetAreaName(hitInfo.collider.gameObject.name));
						LoadRegion();
					}
				} else {
					selectedRegion = RegionID.NONE;
				}
			}
			// Target Region & Move Unit
			else if(GetArmyID() == RegionID.NONE && selectedRegion != RegionID.NONE) {
				// With a region selected and no army icon under the click, the clicked region
				// becomes the move destination; a miss leaves regionName empty.
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				if(Application.platform == RuntimePlatform.IPhonePlayer)
					ray = Camera.main.ScreenPointToRay (Input.touches[0].position);
				string regionName = string.Empty;
                if (Physics.Raycast (ray,out hitInfo)) {
					regionName = GetAreaName(hitInfo.collider.gameObject.name);
				}
				RegionID sourceID = selectedRegion;
				RegionID destinationID = DataController.get.GetRegionID(regionName);
				// Only a neighbour collected by the selectedRegion setter is accepted; any other
				// destination clears the selection.
				bool validRegion = potentialDestinations.Contains(destinationID);
				if(validRegion) {
					// A failed move clears the selection; a successful one keeps it, so the next
					// click again uses the same source and neighbours.
					if(!DataController.get.MoveArmy(sourceID,destinationID)) {
						selectedRegion = RegionID.NONE;
					}
				} else {
					selectedRegion = RegionID.NONE;
				}
			}
			// Select army 
			else {
				// A click on an army icon selects that region, replacing any earlier selection.
				selectedRegion = GetArmyID();
			}
		}
	}
	
	/// <summary>
	/// Maps collider object names to the area names stored in the "Area" preference and passed to
	/// GetRegionID; an unknown name yields an empty string.
	/// </summary>
	protected string GetAreaName(string objectName) {
		switch(objectName) {
			case "FATA" 					: return "F.A.T.A.";
			case "KyberPakhtunkhwa"			: return "Khyber Pakhtunkhwa";
			case "NorthPunjab" 				: return "North Punjab";
			case "NorthSind" 				: return "North Sindh";
			case "NorthWestBalochistan" 	: return "North East Balochistan";
			case "SouthPunjab" 				: return "South Punjab";
			case "SouthSind" 				: return "South Sindh";
			case "SouthWestBalochistan" 	: return "South West Balochistan";
			default							: return string.Empty;
		}
	}
	
	/// <summary>
	/// Returns the first region whose scaled army rect contains the click and which has armies,
	/// checked in a fixed order, so a point inside both khyberArmy and fataArmy gives KHYBER.
	/// Returns NONE when nothing matches.
	/// </summary>
	protected RegionID GetArmyID() {
		
		// The click is turned into GUI space: both paths subtract GUIScale.xCoordinate and flip y,
		// since Input measures y from the bottom and GUI rects measure it from the top.
		Vector2 clickPosition = new Vector2(Input.mousePosition.x - GUIScale.xCoordinate,Screen.height - Input.mousePosition.y);
		if(Application.platform == RuntimePlatform.IPhonePlayer) 
			clickPosition = new Vector2(Input.touches[0].position.x - GUIScale.xCoordinate,Screen.height - Input.touches[0].position.y);
		
		if(khyberArmy.Contains(clickPosition) 		&& khyber.armies > 0) 		return RegionID.KHYBER;
		if(fataArmy.Contains(clickPosition) 		&& fata.armies > 0) 		return RegionID.FATA;
		if(punjabNorthArmy.Contains(clickPosition)	&& punjabNorth.armies > 0) 	return RegionID.PUNJABNORTH;
		if(northSindhArmy.Contains(clickPosition)	&& northSindh.armies > 0) 	return RegionID.NORTHSINDH;		
		if(northBaloArmy.Contains(clickPosition) 	&& northBalo.armies > 0) 	return RegionID.NORTHBALO;		
		if(punjabSouthArmy.Contains(clickPosition)	&& punjabSouth.armies > 0)	return RegionID.PUNJABSOUTH;
		if(southSindhArmy.Contains(clickPosition)	&& southSindh.armies > 0)	return RegionID.SOUTHSINDH;
		if(southBaloArmy.Contains(clickPosition) 	&& southBalo.armies > 0) 	return RegionID.SOUTHBALO;
		
		return RegionID.NONE;
	}
	
	/// <summary>
	/// NONE or an unassigned object changes nothing; otherwise the first MeshRenderer in the
	/// object's children gets the colour on its first material. Renderer.materials hands back this
	/// renderer's own material instances, so other objects sharing the material keep their colour.
	/// </summary>
	protected void HighlightRegion(RegionID regionID, Color color) {
		GameObject regionObj = null;
		switch(regionID) {
			case RegionID.KHYBER 		: regionObj = khyberObj; 		break;
			case RegionID.FATA 			: regionObj = fataObj; 			break;
			case RegionID.PUNJABNORTH	: regionObj = punjabNorthObj; 	break;
			case RegionID.PUNJABSOUTH 	: regionObj = punjabSouthObj; 	break;
			case RegionID.NORTHSINDH 	: regionObj = northSindhObj; 	break;
			case RegionID.SOUTHSINDH 	: regionObj = southSindhObj; 	break;
			case RegionID.NORTHBALO 	: regionObj = northBaloObj; 	break;
			case RegionID.SOUTHBALO 	: regionObj = southBaloObj; 	break;
			default						: break;
		}
		if(regionObj != null) {
			MeshRenderer meshRenderer = regionObj.GetComponentInChildren<MeshRenderer>();
			if(meshRenderer) {
				meshRenderer.materials[0].color = color;
			}
		}
	}
	
	/// <summary>
	/// Fixed neighbour table, built into a new list on each call so the caller may keep it; every
	/// listed pair appears in both directions, so any move can be reversed. NONE gives an empty
	/// list.
	/// </summary>
	protected List<RegionID> GetAdjacentRegions(RegionID regionID) {
		List<RegionID> adjacentRegions = new List<RegionID>();
		switch(regionID) {
			case RegionID.KHYBER:
				adjacentRegions.Add(RegionID.PUNJABNORTH);
				adjacentRegions.Add(RegionID.FATA);
				adjacentRegions.Add(RegionID.NORTHBALO);
				adjacentRegions.Add(RegionID.PUNJABSOUTH);
				break;
			case RegionID.FATA:
				adjacentRegions.Add(RegionID.KHYBER);
				adjacentRegions.Add(RegionID.NORTHBALO);
				break;
			case RegionID.PUNJABNORTH:
				adjacentRegions.Add(RegionID.KHYBER);
				adjacentRegions.Add(RegionID.PUNJABSOUTH);
				break;
			case RegionID.PUNJABSOUTH:
				adjacentRegions.Add(RegionID.PUNJABNORTH);
				adjacentRegions.Add(RegionID.NORTHBALO);
				adjacentRegions.Add(RegionID.NORTHSINDH);
				adjacentRegions.Add(RegionID.KHYBER);
				break;
			case RegionID.NORTHSINDH:
				adjacentRegions.Add(RegionID.PUNJABSOUTH);
				adjacentRegions.Add(RegionID.SOUTHSINDH);
				adjacentRegions.Add(RegionID.NORTHBALO);
				adjacentRegions.Add(RegionID.SOUTHBALO);
				break;
			case RegionID.SOUTHSINDH:
				adjacentRegions.Add(RegionID.NORTHSINDH);
				adjacentRegions.Add(RegionID.SOUTHBALO);
				break;
			case RegionID.NORTHBALO:
				adjacentRegions.Add(RegionID.SOUTHBALO);
				adjacentRegions.Add(RegionID.FATA);
				adjacentRegions.Add(RegionID.PUNJABSOUTH);
				adjacentRegions.Add(RegionID.KHYBER);
				adjacentRegions.Add(RegionID.NORTHSINDH);
				break;
			case RegionID.SOUTHBALO:
				adjacentRegions.Add(RegionID.NORTHBALO);
				adjacentRegions.Add(RegionID.NORTHSINDH);
				adjacentRegions.Add(RegionID.SOUTHSINDH);
				break;
			default:
				break;
		}
		return adjacentRegions;
	}
	
	/// <summary>
	/// Read live from DataController on each access rather than from the cached snapshots.
	/// </summary>
	protected bool khyberFighting	  { get { return DataController.get.khyberFighting; } }
	protected bool fataFighting		  { get { return DataController.get.fataFighting; } }
	protected bool punjabNorthFighting{ get { return DataController.get.punjabNorthFighting; } }
	protected bool punjabSouthFighting{ get { return DataController.get.punjabSouthFighting; } }
	protected bool northBaloFighting  { get { return DataController.get.northBaloFighting; } }
	protected bool southBaloFighting  { get { return DataController.get.southBaloFighting; } }
	protected bool northSindhFighting { get { return DataController.get.northSindhFighting; } }
	protected bool southSindhFighting { get { return DataController.get.southSindhFighting; } }
	
	/// <summary>
	/// Each access fetches the Region again from DataController instead of using the snapshots from
	/// UpdateRegionData.
	/// </summary>
	protected bool khyberHasNuke	  { get { return DataController.get.GetRegion(RegionID.KHYBER).hasNuke; } }
	protected bool fataHasNuke		  { get { return DataController.get.GetRegion(RegionID.FATA).hasNuke; } }
	protected bool punjabNorthHasNuke { get { return DataController.get.GetRegion(RegionID.PUNJABNORTH).hasNuke; } }
	protected bool punjabSouthHasNuke { get { return DataController.get.GetRegion(RegionID.PUNJABSOUTH).hasNuke; } }
	protected bool northBaloHasNuke	  { get { return DataController.get.GetRegion(RegionID.NORTHBALO).hasNuke; } }
	protected bool southBaloHasNuke	  { get { return DataController.get.GetRegion(RegionID.SOUTHBALO).hasNuke; } }
	protected bool northSindhHasNuke  { get { return DataController.get.GetRegion(RegionID.NORTHSINDH).hasNuke; } }
	protected bool southSindhHasNuke  { get { return DataController.get.GetRegion(RegionID.SOUTHSINDH).hasNuke; } }
}

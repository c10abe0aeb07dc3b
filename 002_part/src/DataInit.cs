/*
 * Runs the intro screen. Start scales the inspector-set rectangles once and computes the game
 * rectangle from the screen size. OnGUI draws the header, the intro text, the start button and a
 * help toggle that flips helpOn. Pressing start runs DoInit, which waits until DataController
 * reports initted, starts the game timer, stores the default advisor and area in PlayerPrefs,
 * passes the help choice on and loads the "Region" scene.
 */
using UnityEngine;
using System.Collections;

public class DataInit : MonoBehaviour {
	public Rect textArea;
	public Rect playArea;
	public Rect gameRect;
	public Texture2D toggleBoxOff;
	public Texture2D toggleBoxOn;
	public Rect toggleBoxArea;
	public Rect toggleLabelArea;
	private bool helpOn = true;
	public Vector2 clipboardPosition = Vector2.zero;
	
	/// <summary>
	/// Each ScaleOffset call replaces the field with its scaled value, so this must run once,
	/// before OnGUI reads the rectangles.
	/// </summary>
	void Start(){
		Sound.get.PlayIntroVoice();
		
		this.textArea = GUIScale.ScaleOffset(this.textArea);
		this.playArea = GUIScale.ScaleOffset(this.playArea);
		this.toggleBoxArea = GUIScale.ScaleOffset(this.toggleBoxArea);
		this.toggleLabelArea = GUIScale.ScaleOffset(this.toggleLabelArea);
		
		this.gameRect = GUIScale.CalculateNewScreenPosition(Screen.width,Screen.height);
	}
	
	/// <summary>
	/// Yields one frame at a time until DataController.initted is true, so the timer starts and the
	/// scene changes only after the data exists.
	/// </summary>
	protected IEnumerator DoInit(){
		DataController.get.InitializeData();
		while(!DataController.get.initted){
			yield return 0;
		}
		DataController.get.StartGameTimer();
		
		PlayerPrefs.SetString("CurrentAdvisor","Health");
		PlayerPrefs.SetString("Area","Khyber Pakhtunkhwa");
		// Reads helpOn at the moment the coroutine gets here, so the last toggle state before the
		// scene load is what the next scene sees.
		DataController.get.showingHelp = this.helpOn;
		Application.LoadLevel("Region");
	}
	
	void OnGUI(){
		// Four areas open here, but only two close before the text; the textArea closes after the
		// start button and gameRect at the very end. So playArea is placed relative to textArea,
		// and the toggle relative to gameRect.
		GUILayout.BeginArea(this.gameRect);
		GUILayout.BeginArea(this.textArea,Styles.get.blackBackground);
		GUILayout.BeginArea(new Rect(7,7,this.textArea.width - 10,81 * GUIScale.Ratio),Styles.get.header3);
		GUILayout.BeginArea(new Rect(0,0,this.textArea.width - 10,46 * GUIScale.Ratio));
		GUILayout.BeginVertical();
		{
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			{
				GUILayout.FlexibleSpace();
				GUILayout.Label(Local.STR["IntroHeader"],Styles.get.labelLt27);
				GUILayout.FlexibleSpace();
			}GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
		}GUILayout.EndVertical();
		GUILayout.EndArea();
		GUILayout.EndArea();
		
		GUILayout.BeginVertical();
		{
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			{
				GUILayout.FlexibleSpace();
				GUILayout.Label(Local.STR["IntroText"],Styles.get.introText);
				GUILayout.FlexibleSpace();
			}GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
		}GUILayout.EndVertical();
		
		if(GUI.Button(playArea,Local.STR["StartYourCampaign"],Styles.get.blueButtonShadow)){
			StartCoroutine(DoInit());
		}
		GUILayout.EndArea();
		
		// Rect is a struct, so the one-pixel shift while help is off moves only this drawn copy,
		// not the stored toggleBoxArea.
		Rect toggleBox = this.toggleBoxArea;
		if(!this.helpOn){
			toggleBox.x--;
		}
		// Draws toggleBoxOff while helpOn is true and toggleBoxOn otherwise; GUIStyle.none leaves
		// only the texture visible.
		if(GUI.Button(toggleBox,(this.helpOn) ? this.toggleBoxOff : this.toggleBoxOn,GUIStyle.none)){
			this.helpOn = !this.helpOn;
		}
		// Copies the shared introText style each frame, so setting italic and white text changes
		// only this label.
		GUIStyle helpToggle = new GUIStyle(Styles.get.introText);
		helpToggle.fontStyle = FontStyle.Italic;
		helpToggle.normal.textColor = Color.white;
		GUI.Label(toggleLabelArea,Local.STR["Toggle_Help_Off"],helpToggle);
		GUILayout.EndArea();
	}
}

/*
 * Runs the end-of-demo screen. Start plays the intro voice, stops the game rounds through
 * DataController and scales the inspector rectangles once. OnGUI draws a header, the demo text and
 * a bold power line. The buy button opens the store page in a browser, and the end button loads
 * the main menu scene.
 */
using UnityEngine;

public class EndOfDemo : MonoBehaviour {
	public Rect textArea;
	public Rect buyGameArea1;
	public Rect buyGameArea2;
	public Rect endDemoArea;
	public Rect gameRect;
	public Vector2 clipboardPosition = Vector2.zero;
	
	void Start(){
		Sound.get.PlayIntroVoice();
		// Stops the rounds before anything is drawn, so no round advances while this screen is
		// shown.
		DataController.get.StopRounds();
		
		this.textArea = GUIScale.ScaleOffset(this.textArea);
		this.buyGameArea1 = GUIScale.ScaleOffset(this.buyGameArea1);
		this.buyGameArea2 = GUIScale.ScaleOffset(this.buyGameArea2);
		this.endDemoArea = GUIScale.ScaleOffset(this.endDemoArea);
		
		this.gameRect = GUIScale.CalculateNewScreenPosition(Screen.width,Screen.height);
	}
	
	void OnGUI(){
		// Of the four areas opened here, two close after the header. textArea closes after the
		// buttons and gameRect last, so both button rectangles are placed relative to textArea.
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
				GUILayout.Label(Local.STR["Demo_HeadLine"],Styles.get.labelLt27);
				GUILayout.FlexibleSpace();
			}GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
		}GUILayout.EndVertical();
		GUILayout.EndArea();
		GUILayout.EndArea();
		
		GUILayout.BeginVertical();
		{
			// A fixed gap scaled by GUIScale.Ratio, not a flexible space, keeps the demo text
			// below the header band at every screen size.
			GUILayout.Space(90 * GUIScale.Ratio);
					
			GUILayout.BeginHorizontal();
			{
				GUILayout.FlexibleSpace();
				GUILayout.Label(Local.STR["Demo_Text"],Styles.get.introText);
				GUILayout.FlexibleSpace();
			}GUILayout.EndHorizontal();
			
			
			GUILayout.Space(40 * GUIScale.Ratio);
			GUILayout.Label(Local.STR["Demo_Power"],Styles.get.boldIntroText);
			
			GUILayout.FlexibleSpace();
		}GUILayout.EndVertical();
		
		if(GUI.Button(this.buyGameArea1,Local.STR["Demo_Buy"],Styles.get.blueDemoButtonShadow)){
			Application.OpenURL("https://shop.example/apps");
		}
		
		if(GUI.Button(this.endDemoArea,Local.STR["Demo_End"],Styles.get.blueDemoButtonShadow)){
			// Loads the "MainMenu" scene, as GameMission's retry does.
			Application.LoadLevel("MainMenu");
		}
		GUILayout.EndArea();
		GUILayout.EndArea();
	}
}

/*
 * Shows tutorial popups. ShowTutorial queues a step at most once per id and opens a GUI block that
 * draws the current step's windows, each with a close button. Closing every window hides the
 * block. One frame later, the next queued step is taken. The singleton is found in the scene, and
 * extra instances destroy themselves in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour {
	private Rect gameRect;
	
	#region Singleton
	static TutorialController instance = null;
	public static TutorialController get{
		get{
			if(instance == null) {
				instance = FindObjectOfType(typeof(TutorialController)) as TutorialController;
				// Awake also calls Init, so Init can run twice for the same instance.
				if(instance != null) instance.Init();//next frame will wake and init = redundant	
			}
			return instance;
		}
	}
	
	void Awake () {
		// A second controller destroys its own GameObject, so only the first one stays the
		// instance.
		if(instance != null && instance != this){
			Destroy(gameObject);
			enabled = false;
			return;
		}
		else{
			instance = this;
			instance.Init();				
		}
	}
	#endregion
	
	private void Init () {
		gameRect = GUIScale.CalculateNewScreenPosition(Screen.width, Screen.height);
		
		InitializeStyleValues();
	}
	
	public TutorialStep[] tutorialSteps = new TutorialStep[0];
	public GUIStyle arrowRight;
	public GUIStyle arrowLeft;
	public GUIStyle arrowUp;
	public GUIStyle arrowDown;
	public GUIStyle background;
	public GUIStyle closeButton;
	
	private List<TutorialStep> queuedSteps = new List<TutorialStep>();
	private TutorialStep currentStep;
	private bool[] windowsOpen = new bool[0];
	
	#region Blocks
	protected GUIController.GUIBlock tutorialBlock;
	#endregion
	
	public void ShowTutorial(TutorialId id){
		// tutorialShown is indexed by the enum value; an id that is already flagged is ignored.
		if(DataController.get.tutorialShown[(int)id]) return;
		
		//find the correct tutorialstep
		TutorialStep foundTutorialStep = null;
		// The loop does not stop at a match, so if ids repeat, the last matching step is used.
		foreach(TutorialStep step in tutorialSteps){
			if(step.id == id){
				foundTutorialStep = step;
			}
		}
		if(foundTutorialStep == null) {
			Debug.Log("Couldn't find tutorial step with id "+id);
			return;
		}
		
		queuedSteps.Add(foundTutorialStep);
		// The flag is set when the step is queued, even if help is off and the block never opens.
		DataController.get.tutorialShown[(int)id] = true;
		ShowTutorialBlock();
	}
	
	protected void ShowTutorialBlock(){
		if(!DataController.get.showingHelp) {
			Debug.Log("Help disabled, not going to show tutorial step");
			return;
		}
		
		// While a block is open, new steps only wait in the queue; they are shown after the
		// current windows are closed.
		if(tutorialBlock == null){
			tutorialBlock = GUIController.get.ShowBlock(DrawTutorialGUI, 0, true);
			tutorialBlock.depth = 20;
			// The queue is first in, first out: the oldest waiting step becomes current.
			currentStep = queuedSteps[0];
			queuedSteps.RemoveAt(0);
			OpenedAllWindows();
		}
	}
	
	protected void HideTutorialBlock(){
		if(tutorialBlock != null && GUIController.exist) {
			GUIController.get.CloseBlock(tutorialBlock);
			tutorialBlock = null;
			if(queuedSteps.Count > 0){
				// Starting a coroutine moves the next block to a later frame, instead of opening
				// it inside the draw call that just closed this one.
				StartCoroutine("ShowNextStep");
			}
		}
	}
	
	IEnumerator ShowNextStep(){
		yield return 0;
		// currentStep is still the step that just closed, so this runs after the Area_Intro step
		// finishes.
		if(currentStep.id == TutorialId.Area_Intro){
			GameObject.Find("AreaGUI").GetComponent<AreaGUI>().cardSetIndex = 2;
		}
		ShowTutorialBlock();
	}
	
	public bool IsShowing(){
		return tutorialBlock != null;
	}
	
	protected void DrawTutorialGUI(GUIController.GUIBlock block){
		GUILayout.BeginArea(gameRect);{
					
			for(int i = 0; i < currentStep.windows.Length; i++){
				// Windows the player has closed are skipped, but their slots keep their indices.
				if(!windowsOpen[i]) continue;
				if(currentStep.windows[i].arrowDirection != ArrowDirection.None){
					Rect arrowRect = GUIScale.ScaleOffset(currentStep.windows[i].arrowRect);
					GUI.Label(arrowRect, string.Empty, DirectionToStyle(currentStep.windows[i].arrowDirection));
				}
				
				Rect windowRect = GUIScale.ScaleOffset(currentStep.windows[i].rect);
				
				GUILayout.BeginArea(windowRect, background);{
					
					GUILayout.BeginVertical();{
						
						GUILayout.FlexibleSpace();
					
						GUILayout.BeginHorizontal();
						{
							GUILayout.FlexibleSpace();
							
							GUILayout.Label(Local.STR[currentStep.windows[i].textLookup], Styles.get.labelRs19);
							
							GUILayout.FlexibleSpace();
						}
						GUILayout.EndHorizontal();
						
						GUILayout.FlexibleSpace();
					}GUILayout.EndVertical();
					
		        }GUILayout.EndArea();
				
				
				// The close button takes its size from its background texture. It is centred on
				// the window's top-right corner: window x 100, width 300 and a 40x40 texture give
				// x 380 and y = window y - 20.
				float width = closeButton.normal.background.width;
				float height = closeButton.normal.background.height;
				float offset = 0.5f;//fractions of the button that stick outside the box
				Rect closeRect = new Rect(currentStep.windows[i].rect.x + currentStep.windows[i].rect.width - (width * offset),
									currentStep.windows[i].rect.y - (height * (1-offset)),
									width, 
									height);
				// Position is worked out in unscaled coordinates and scaled only once, at the end.
				closeRect = GUIScale.ScaleOffset(closeRect);
				if(GUI.Button (closeRect, string.Empty, closeButton)){
					ClosedWindow(i);
				}
			}
			
		}GUILayout.EndArea();
	}
	
	void OpenedAllWindows(){
		// Each window of a new step starts open, one flag per window.
		windowsOpen = new bool[currentStep.windows.Length];
		for(int i = 0; i < windowsOpen.Length; i++){
			windowsOpen[i] = true;
		}
	}
	
	void ClosedWindow(int index){
		windowsOpen[index] = false;
		bool allClosed = true;
		for(int i = 0; i < windowsOpen.Length; i++){
			if(windowsOpen[i]){
				allClosed = false;
				break;
			}
		}
		
		// The block closes only after the last open window is closed.
		if(allClosed) {
			HideTutorialBlock();
		}
	}
	
	GUIStyle DirectionToStyle(ArrowDirection direction){
		switch(direction){
			case ArrowDirection.Up:
				return arrowUp;
			case ArrowDirection.Down:
				return arrowDown;
			case ArrowDirection.Left:
				return arrowLeft;
			case ArrowDirection.Right:
				return arrowRight;
			default:
				// None maps to no style, but arrows with None are never drawn anyway.
				return null;
		}
	}
	
	void InitializeStyleValues(){
		// Padding 20 and border 27 are scaled by GUIScale.Ratio. At ratio 0.5, padding rounds to
		// 10 and the border truncates 13.5 to 13.
		background.padding.bottom = background.padding.top = background.padding.right = background.padding.left = 
			Mathf.RoundToInt(20 * GUIScale.Ratio);
		background.border = new RectOffset((int)(27*GUIScale.Ratio), (int)(27*GUIScale.Ratio), (int)(27*GUIScale.Ratio), (int)(27*GUIScale.Ratio));
			
		arrowRight.border = new RectOffset(0,0,0,0);
		arrowLeft.border = new RectOffset(0,0,0,0);
		arrowUp.border = new RectOffset(0,0,0,0);
		arrowDown.border = new RectOffset(0,0,0,0);
	}
}

/// <summary>
/// One tutorial entry: the id that triggers it and the windows it opens together.
/// </summary>
[System.Serializable]
public class TutorialStep {	
	public TutorialId id;
	public TutorialWindow[] windows = new TutorialWindow[0];
}

[System.Serializable]
public class TutorialWindow {
	public Rect rect;
	public ArrowDirection arrowDirection ;
	public Rect arrowRect;
	
	
	/// <summary>
	/// The text is a localisation key looked up in Local.STR; the default holds only the prefix.
	/// </summary>
	public string textLookup = "Tutorial_";
}

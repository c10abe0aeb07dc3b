/*
 * Shows a paged help screen in one scaled game area: each frame it draws the current page's
 * background, chosen by language, then the exit, page and navigation controls, then the page's
 * localised text labels. helpIndex is the only state, changed by the next and previous buttons.
 */
using UnityEngine;

[System.Serializable]
public class HelpPage
{
	public Texture2D background;
	public HelpLabel[] labels = new HelpLabel[0];
}

[System.Serializable]
public class HelpLabel
{
	public Rect textRect;
	public string textLookup = string.Empty;
}

public class HelpGUI : MonoBehaviour {

	/// <summary>
	/// Zero-based page index, kept within 0 to helpPages.Length - 1.
	/// </summary>
	protected int helpIndex = 0;
	
	public Rect exitRect;
	public Rect nextRect;
	public Rect prevRect;
	public Rect pageLabelRect;
    public Rect gameRect;

    protected GUIStyle blackOnButton;

    public GUIStyle helpText;

	public HelpPage[] helpPages = new HelpPage[0];
    /// <summary>
    /// Used instead of the page backgrounds when the language is Danish, so it needs at least as
    /// many entries as helpPages.
    /// </summary>
    public Texture2D[] danishHelpPageBackground = new Texture2D[0];

    void Start()
    {
        exitRect = GUIScale.ScaleOffset(exitRect);
        nextRect = GUIScale.ScaleOffset(nextRect);
        prevRect = GUIScale.ScaleOffset(prevRect);
        pageLabelRect = GUIScale.ScaleOffset(pageLabelRect);
        gameRect = GUIScale.CalculateNewScreenPosition(Screen.width, Screen.height);
        blackOnButton = Styles.get.blackOnButton;

        // For example, a GUIScale.Ratio of 1.5 turns the base size 15 into 22.
        helpText.fontSize = 15;
        helpText.fontSize = (int)(helpText.fontSize * GUIScale.Ratio);
    }

    void OnGUI()
	{
        GUILayout.BeginArea(gameRect);

        Texture2D background = null;
        if (LocalizationController.currentLanguage == "Danish")
        {
            background = danishHelpPageBackground[helpIndex];
        }
        else
        {
            background = helpPages[helpIndex].background;
        }

        GUI.DrawTexture(new Rect(0f,0f,gameRect.width,gameRect.height),background,ScaleMode.StretchToFill);

		DrawControls();

		for(int i = 0; i < helpPages[helpIndex].labels.Length; i++)
		{
			HelpLabel helpLabel = helpPages[helpIndex].labels[i];
			
			string label = Local.STR[helpLabel.textLookup];
			// Scaled from the stored raw rect on each draw, so the page data itself stays
			// unscaled.
			Rect textRect = GUIScale.ScaleOffset(helpLabel.textRect);
			
			GUI.Label(textRect,label,helpText);
		}
	
        GUILayout.EndArea();
	}
		
	protected void DrawControls()
	{
		if(GUI.Button(exitRect, Local.STR["Help_Exit"],blackOnButton))
		{
			Application.LoadLevel("MainMenu");
		}
		
		// Shows a one-based page number; for example, index 0 of 5 pages passes "1" and "5" to the
		// localised format.
		GUI.Label(pageLabelRect, string.Format(Local.STR["Help_Page"],(helpIndex+1).ToString(),helpPages.Length.ToString()),helpText);
		
		// Disabling the buttons at the first and last pages, plus the clamps, keep helpIndex in
		// range.
		GUI.enabled = (helpIndex < helpPages.Length-1);
		if(GUI.Button(nextRect, Local.STR["Help_Next"],blackOnButton))
		{
			helpIndex = Mathf.Clamp(helpIndex+1,0,helpPages.Length-1);
		}
		GUI.enabled = true;		
		
		GUI.enabled = (helpIndex > 0);
		if(GUI.Button(prevRect, Local.STR["Help_Prev"],blackOnButton))
		{
			helpIndex = Mathf.Clamp(helpIndex-1,0,helpPages.Length-1);		
		}
		GUI.enabled = true;		
	}
}

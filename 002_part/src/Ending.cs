/*
 * Builds the end-of-game results screen. Start reads the shared game data and the "Win" player
 * preference, stops the rounds, and computes scaled screen and panel rectangles. On a win, it also
 * unlocks achievements for stats past set thresholds. OnGUI then draws the win or lose background,
 * followed by a panel with a header, three fill bars, a death-toll count, and buttons that load
 * the main menu or the statistics scene.
 */
using UnityEngine;

public class Ending : MonoBehaviour {

    protected Data data;
    protected bool win;
    protected Rect gameRect;

    public Texture2D winBackground;
    public Texture2D loseBackground;

    /// <summary>
    /// Set in the inspector in unscaled units and replaced in Start by its scaled version. Start
    /// must therefore run once before any drawing.
    /// </summary>
    public Rect statsRect;

    private void Start()
    {
        data = DataController.get.data;

        // A stored value of 1 means a win. Any other value, including the 0 returned when the key
        // is absent, counts as a loss.
        int wonRes = PlayerPrefs.GetInt("Win");
        if(wonRes == 1)
        {
            win = true;
        }
        else
        {
            win = false;
        }

        DataController.get.StopRounds();

        gameRect = GUIScale.CalculateNewScreenPosition (Screen.width, Screen.height);

        statsRect = GUIScale.ScaleOffset (statsRect);

        // Each achievement needs both a win and its stat to reach the threshold. For example,
        // health 95 with a loss unlocks nothing.
        if (data.health >= 90 && wonRes == 1) {
            DataController.get.UnlockSteamAchievement(AchievementId.HealthNut);
        }

        if (data.control >= 90 && wonRes == 1) {
            DataController.get.UnlockSteamAchievement(AchievementId.ControlFreak);
        }

        if (data.popularity >= 90 && wonRes == 1) {
            DataController.get.UnlockSteamAchievement(AchievementId.MisterPopular);
        }

        if (data.politicalPower >= 1000 && wonRes == 1) {
            DataController.get.UnlockSteamAchievement(AchievementId.ThousandPowerLeft);
        }
    }

    private void OnGUI()
    {
        GUILayout.BeginArea (gameRect);

        Texture2D background = win ? winBackground : loseBackground;
        if(background)
        {
            // The background fills the scaled game area. Its position is relative to the area
            // begun above.
            GUI.DrawTexture(new Rect(0, 0, gameRect.width, gameRect.height), background);
        }

        DrawStats();

        GUILayout.EndArea();
    }

    protected void DrawStats()
    {
        // This returns before any area begins, so the Begin and End calls in OnGUI stay balanced
        // when data is missing.
        if(data == null)
        {
            return;
        }
        
        string mainLocStr = win ? Local.STR["WinHeader"] : Local.STR["LostHeader"];
        string subLocStr = Local.STR["SubHeader"];

        GUILayout.BeginArea(statsRect, Styles.get.blackBackground);

        // Header box, 81 scaled units tall. It is split into a 46-unit title band and a 30-unit
        // subtitle band starting at 46.
        GUILayout.BeginArea(new Rect (7f*GUIScale.Ratio, 7f*GUIScale.Ratio, statsRect.width-10f*GUIScale.Ratio, 81f*GUIScale.Ratio), Styles.get.header1);
        GUILayout.BeginArea(new Rect(0, 0, statsRect.width-10f, 46f*GUIScale.Ratio));
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
        GUILayout.Label(mainLocStr, Styles.get.labelLt27);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.EndArea();
        
        GUILayout.BeginArea(new Rect(0, 46f*GUIScale.Ratio, statsRect.width-10f, 30f*GUIScale.Ratio));
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
        GUILayout.Label(subLocStr, Styles.get.labelRss17);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.EndArea();
        GUILayout.EndArea();
        
        GUIStyle labelLt = new GUIStyle(Styles.get.labelRss17);
        labelLt.alignment = TextAnchor.MiddleLeft;
        GUIStyle labelRt = new GUIStyle(Styles.get.labelRss17);
        labelRt.alignment = TextAnchor.MiddleRight;

        // Stat rows are 34 scaled units tall and stacked 34 apart, at y = 88, 122, 156 and 190.
        GUILayout.BeginArea (new Rect (7f*GUIScale.Ratio, 88f*GUIScale.Ratio, statsRect.width-10f*GUIScale.Ratio, 34f*GUIScale.Ratio), Styles.get.infoBar);
        
        Texture2D healthTex = Styles.get.healthIcon;
        GUI.Label(new Rect(0, 0, healthTex.width*GUIScale.Ratio, healthTex.height*GUIScale.Ratio), healthTex);
        // The label starts 12 units before the icon's right edge, so it slightly overlaps the
        // icon.
        GUI.Label(new Rect((healthTex.width-12)*GUIScale.Ratio, 0, 110f*GUIScale.Ratio, 30f*GUIScale.Ratio), Local.STR["Health"], labelLt);
        
        // Stat values are treated as percentages, so 75 becomes 0.75.
        float healthVal = data.health/100f;
        GUI.Label(new Rect(252f*GUIScale.Ratio, 0, 230f*GUIScale.Ratio, 34f*GUIScale.Ratio), string.Empty, Styles.get.emptyBar);
		// The group clips a full-width red bar to 230 × value. For example, health 75 shows a fill
		// 172.5 units wide over the empty bar behind it.
		GUI.BeginGroup (new Rect (252f*GUIScale.Ratio, 0, 230*healthVal*GUIScale.Ratio, 34f*GUIScale.Ratio));
		GUI.Label(new Rect(0, 0, 230*GUIScale.Ratio, 34f*GUIScale.Ratio), string.Empty, Styles.get.redBar);
        GUI.EndGroup();
        
        GUILayout.EndArea();
        
        GUILayout.BeginArea (new Rect (7f*GUIScale.Ratio, 122f*GUIScale.Ratio, statsRect.width-10f*GUIScale.Ratio, 34f*GUIScale.Ratio), Styles.get.infoBar);
        
        Texture2D popularityTex = Styles.get.popularityIcon;
        GUI.Label(new Rect(0, 0, popularityTex.width*GUIScale.Ratio, popularityTex.height*GUIScale.Ratio), popularityTex);
        GUI.Label(new Rect((popularityTex.width-12)*GUIScale.Ratio, 0, 110f*GUIScale.Ratio, 30f*GUIScale.Ratio), Local.STR["Popularity"], labelLt);
        
        float popularityVal = data.popularity/100f;
        GUI.Label(new Rect(252f*GUIScale.Ratio, 0, 230f*GUIScale.Ratio, 34f*GUIScale.Ratio), string.Empty, Styles.get.emptyBar);
		GUI.BeginGroup (new Rect (252f*GUIScale.Ratio, 0, 230*popularityVal*GUIScale.Ratio, 34f*GUIScale.Ratio));
		GUI.Label(new Rect(0, 0, 230*GUIScale.Ratio, 34f*GUIScale.Ratio), string.Empty, Styles.get.orangeBar);
        GUI.EndGroup();
        
        GUILayout.EndArea();
        
        GUILayout.BeginArea (new Rect (7f*GUIScale.Ratio, 156f*GUIScale.Ratio, statsRect.width-10f*GUIScale.Ratio, 34f*GUIScale.Ratio), Styles.get.infoBar);
        
        Texture2D controlTex = Styles.get.controlIcon;
        GUI.Label(new Rect(0, 0, controlTex.width*GUIScale.Ratio, controlTex.height*GUIScale.Ratio), controlTex);
        GUI.Label(new Rect((controlTex.width-12)*GUIScale.Ratio, 0, 110f*GUIScale.Ratio, 30f*GUIScale.Ratio), Local.STR["Control"], labelLt);
        
        float controlVal = data.control/100f;
		GUI.Label(new Rect(252f*GUIScale.Ratio, 0, 230f*GUIScale.Ratio, 34f*GUIScale.Ratio), string.Empty, Styles.get.emptyBar);
		GUI.BeginGroup (new Rect (252f*GUIScale.Ratio, 0, 230*controlVal*GUIScale.Ratio, 34f*GUIScale.Ratio));
		GUI.Label(new Rect(0, 0, 230*GUIScale.Ratio, 34f*GUIScale.Ratio), string.Empty, Styles.get.greenBar);
        GUI.EndGroup();
        
        GUILayout.EndArea();
        
        GUILayout.BeginArea (new Rect (7f*GUIScale.Ratio, 190f*GUIScale.Ratio, statsRect.width-10f*GUIScale.Ratio, 34f*GUIScale.Ratio), Styles.get.infoBar);
        
        Texture2D deathTollTex = Styles.get.deathTollIcon;
        GUI.Label(new Rect(0, 0, deathTollTex.width*GUIScale.Ratio, deathTollTex.height*GUIScale.Ratio), deathTollTex);
        GUI.Label(new Rect((deathTollTex.width-12)*GUIScale.Ratio, 0, 110f*GUIScale.Ratio, 30f*GUIScale.Ratio), Local.STR["DeathToll"], labelLt);
        // Death toll is shown as a right-aligned number rather than a bar.
        GUI.Label(new Rect(365*GUIScale.Ratio, 0, 100*GUIScale.Ratio, 30f*GUIScale.Ratio), data.deathToll.ToString(), labelRt);
        
        GUILayout.EndArea();
        
        // The play-again button sits one button height above the statistics button, which is 39
        // scaled units from the panel's bottom.
        if(GUI.Button (new Rect (7, statsRect.height-39*GUIScale.Ratio-34*GUIScale.Ratio, statsRect.width-10*GUIScale.Ratio, 34*GUIScale.Ratio), Local.STR["PlayAgain"], Styles.get.blueButton))
        {
            Sound.get.PlayPlayAgain();
            Application.LoadLevel ("MainMenu");
        }
        if(GUI.Button (new Rect (7, statsRect.height-39*GUIScale.Ratio, statsRect.width-10*GUIScale.Ratio, 34*GUIScale.Ratio), Local.STR["Statistics"] , Styles.get.blackButton))
        {
            Sound.get.PlayStatistics();
            Application.LoadLevel ("Statistics");
        }
        
        // Closes the stats panel area opened with the black background.
        GUILayout.EndArea ();
    }
}

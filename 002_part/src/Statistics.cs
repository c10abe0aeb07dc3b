using UnityEngine;

/// <summary>
/// Statistics screen, opened from the Ending screen: the game's totals of rebels killed, refugees
/// and cholera outbreaks cured, and a button back to the Ending screen.
/// </summary>
public class Statistics : MonoBehaviour {

    protected Data data;
    protected Rect gameRect;

    // Unscaled, like Ending's statsRect; scaled once in Start.
    public Rect statsRect = new Rect(262, 200, 500, 250);

    private void Start()
    {
        data = DataController.get.data;
        gameRect = GUIScale.CalculateNewScreenPosition(Screen.width, Screen.height);
        statsRect = GUIScale.ScaleOffset(statsRect);
    }

    private void OnGUI()
    {
        // Nothing is drawn until Start has filled data.
        if(data == null)
        {
            return;
        }

        GUILayout.BeginArea(gameRect);
        GUILayout.BeginArea(statsRect, Styles.get.blackBackground);

        GUI.Label(new Rect(7f*GUIScale.Ratio, 7f*GUIScale.Ratio, statsRect.width-10f*GUIScale.Ratio, 46f*GUIScale.Ratio), Local.STR["Statistics"], Styles.get.labelLt27);

        DrawTotal(0, Local.STR["RebelsKilledLabel"], data.rebelsKilled);
        DrawTotal(1, Local.STR["Refugees"], data.refugees);
        DrawTotal(2, Local.STR["CholeraCured"], data.numTimesCholeraCured);

        if(GUI.Button(new Rect(7, statsRect.height-39*GUIScale.Ratio, statsRect.width-10*GUIScale.Ratio, 34*GUIScale.Ratio), Local.STR["BackToEnd"], Styles.get.blackButton))
        {
            Sound.get.PlayBackToEnd();
            Application.LoadLevel("Ending");
        }

        GUILayout.EndArea();
        GUILayout.EndArea();
    }

    /// <summary>
    /// One row under the header: the label on the left, the total on the right.
    /// </summary>
    protected void DrawTotal(int row, string label, int total)
    {
        GUIStyle labelLt = new GUIStyle(Styles.get.labelRss17);
        labelLt.alignment = TextAnchor.MiddleLeft;
        GUIStyle labelRt = new GUIStyle(Styles.get.labelRss17);
        labelRt.alignment = TextAnchor.MiddleRight;

        GUILayout.BeginArea(new Rect(7f*GUIScale.Ratio, (60f + 34f*row)*GUIScale.Ratio, statsRect.width-10f*GUIScale.Ratio, 34f*GUIScale.Ratio), Styles.get.infoBar);
        GUI.Label(new Rect(10f*GUIScale.Ratio, 0, 300f*GUIScale.Ratio, 30f*GUIScale.Ratio), label, labelLt);
        GUI.Label(new Rect(365f*GUIScale.Ratio, 0, 100f*GUIScale.Ratio, 30f*GUIScale.Ratio), total.ToString("N0"), labelRt);
        GUILayout.EndArea();
    }
}

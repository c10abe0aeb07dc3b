/*
 * Shows a scrolling credits roll over a full-screen background. Update moves the scroll offset
 * down at a fixed rate each frame, and OnGUI draws the localized credits text, one centered label
 * per line, inside a scroll view at that offset. Any mouse click, Escape, Space or Enter loads the
 * MainMenu scene.
 */
using UnityEngine;

public class CreditsScreen : MonoBehaviour
{
    public TextAsset credits;
    public Font font;
    public Texture2D background;
    /// <summary>
    /// Scroll rate in GUI units per second. For example, 20 at 60 frames per second adds about 0.33
    /// per frame.
    /// </summary>
    public float speed = 20f;

    private Vector2 creditsScroll = Vector2.zero;

    private void OnGUI()
    {
        if (background)
        {
            Rect rect = new Rect(0f, 0f, (float)Screen.width, (float)Screen.height);
            GUI.DrawTexture(rect, background, ScaleMode.StretchToFill);
        }

        // Rebuilt on every OnGUI call, so the font size follows the current GUIScale.Ratio. For
        // example, a ratio of 1.5 gives size 25 after truncation.
        GUIStyle labelRss17 = new GUIStyle(GUI.skin.label);
        if(font)
        {
            labelRss17.font = font;
            labelRss17.fontSize = (int)(17f*GUIScale.Ratio);
        }
        
        // The text is split on '\n' only, so each line becomes one centered label.
        string[] creditsLines = LocalizationController.get[credits].text.Split('\n');

        GUI.BeginGroup(CameraController.get.screenRect);
        
        GUILayout.BeginArea(CameraController.get.normalizedScreenRect);
        GUIUtilities.ApplyMouseScroll(ref creditsScroll);
        creditsScroll = GUILayout.BeginScrollView(creditsScroll,
                        Styles.get.noHorizontalScroll, Styles.get.noVerticalScroll);

        // Blank space one screen tall, so the first line begins below the visible area and scrolls
        // up into view.
        GUILayout.Space(CameraController.get.screenRect.height);

        foreach(string str in creditsLines)
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(str, labelRss17);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        // A matching spacer after the text lets the last line scroll fully off the top.
        GUILayout.Space(CameraController.get.screenRect.height);

        GUILayout.EndScrollView();
        GUILayout.EndArea();
        
        GUI.EndGroup();
    }

    private void Awake()
    {
        creditsScroll = Vector2.zero;
    }
    
    void Update()
    {
        if(Input.GetMouseButtonDown(0)
        || Input.GetMouseButtonDown(1)
        || Input.GetKeyDown(KeyCode.Escape)
        || Input.GetKeyDown(KeyCode.Space)
        || Input.GetKeyDown(KeyCode.Return)
        || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // Disabling the component stops any further input checks and scroll changes while the
            // scene loads.
            Application.LoadLevel("MainMenu");
            enabled = false;
        }
        
        creditsScroll.y += Time.deltaTime*speed;
    }
}

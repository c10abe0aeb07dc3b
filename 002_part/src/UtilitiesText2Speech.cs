/*
 * Draws a speaker icon that plays or stops voice audio for the given ids, and draws it only while
 * the language is Danish. The clickable area is the icon texture grown by 8 pixels on every side
 * and drawn with GUIStyle.none under the icon. A click stops the voice when one of the ids is
 * already playing and otherwise plays them all in sequence.
 */
using UnityEngine;

public static class UtilitiesText2Speech {

	/// <summary>
	/// Overload for an always-active button.
	/// </summary>
	public static void DrawText2SpeechButton(Vector2 position, bool blackVersion = true, params string[] audioIds) {
		DrawText2SpeechButton(position, true, blackVersion, audioIds);
	}
	
	public static void DrawText2SpeechButton(Vector2 position, bool active, bool blackVersion = true, params string[] audioIds) {
		GUIStyle style = blackVersion ? Styles.get.text2SpeechIcon : Styles.get.text2SpeechIconWhite;
		Rect rect = new Rect(position.x, position.y, style.normal.background.width, style.normal.background.height);
		
		float marginAroundButton = 8;
		// Example: a 32x32 icon at (100, 50) gives a button at (92, 42) that is 48x48.
		Rect soundButtonRect = new Rect(position.x - marginAroundButton, position.y - marginAroundButton, style.normal.background.width + marginAroundButton*2, style.normal.background.height + marginAroundButton*2);
		
		if (LocalizationController.currentLanguage == "Danish") {
			// GUI.Button is evaluated first, so an inactive button still takes the click but does
			// nothing with it.
			if (GUI.Button(soundButtonRect, string.Empty, GUIStyle.none) && active) {
				if (VoiceController.get.IsAlreadyPlayingOneOfAudioIds(true, audioIds)) {
					VoiceController.get.Stop();
				} else {
					VoiceController.get.PlaySequence(true, audioIds);
				}
			}
				
			GUI.Label(rect, style.normal.background);
		}
	}
}

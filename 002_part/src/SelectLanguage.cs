/*
 * Awake starts a coroutine that waits for Steam, reads its game language and sets both text and
 * voice language. It picks Danish when Steam reports "danish" in any case and English otherwise,
 * then loads the next scene through LevelLoader. The Draw methods build IMGUI rows of buttons, one
 * per language in LocalizationController. Each button wears that language's versions of the shared
 * languageButton textures. The text and voice pickers only record a choice in fields, while the
 * joined picker applies its choice and moves on at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectLanguage : MonoBehaviour {
	
	public GUIStyle textLanguageStyle = new GUIStyle();
	public GUIStyle voiceLanguageStyle = new GUIStyle();
	public GUIStyle continueButtonStyle = new GUIStyle();
	
	/// <summary>
	/// Languages named here get no button in the voice picker.
	/// </summary>
	public List<string> languagesWithoutVoice = new List<string>();
	
	/// <summary>
	/// The chosen language's button is tinted grey in its picker.
	/// </summary>
	protected string selectedTextLanguage = "English";
	protected string selectedVoiceLanguage = "English";
	
	private Vector2 textLanguageScroll = Vector2.zero;
	private Vector2 voiceLanguageScroll = Vector2.zero;
	private Vector2 joinedLanguageScroll = Vector2.zero;
	
	void Awake() {
		StartCoroutine("WaitForSteam");
	}
	
	/// <summary>
	/// Polls once a frame with no time limit, so nothing further happens until SteamManager reports
	/// it is initialised.
	/// </summary>
	IEnumerator WaitForSteam() {
		while (!SteamManager.Initialized) {
			yield return 0;
		}
		
		string languageCode = Steamworks.SteamApps.GetCurrentGameLanguage();
		
		yield return new WaitForSeconds(1.0f);
		
		// Any language other than danish falls back to English.
		if (languageCode.ToLower() == "danish") {
			LocalizationController.get.ChangeLanguage("Danish", "Danish");
		} else {
			LocalizationController.get.ChangeLanguage("English", "English");
		}
		yield return new WaitForSeconds(1.0f);
		// A second one-second pause comes before the next scene in build order is loaded.
		LevelLoader.get.Load(Application.loadedLevel + 1);
	}

	void DrawTextLanguageSelection(Rect screen) {
		// A copy, so the per-language backgrounds are swapped on it and the shared style keeps its
		// own textures, whose names serve as lookup keys below.
		GUIStyle languageButtonStyle = new GUIStyle(Styles.get.languageButton);
		
		
		
		GUILayout.BeginHorizontal();
		
		
		GUILayout.Box(string.Empty, textLanguageStyle);
		
		GUILayout.Space(20);
		
		textLanguageScroll = GUILayout.BeginScrollView(textLanguageScroll);
		
		GUILayout.BeginHorizontal();
			foreach (string lang in LocalizationController.get.languages) {
				// Finds the texture by the shared background's name plus the language.
				languageButtonStyle.normal.background = LocalizationController.get.GetTexture2DByName(Styles.get.languageButton.normal.background.name, lang);
				languageButtonStyle.active.background = LocalizationController.get.GetTexture2DByName(Styles.get.languageButton.active.background.name, lang);
				languageButtonStyle.hover.background = LocalizationController.get.GetTexture2DByName(Styles.get.languageButton.hover.background.name, lang);
				
				
				// GUI.color tints every control drawn after it, so it is set back to white right
				// after the button.
				GUI.color = (lang == selectedTextLanguage) ? Color.grey : Color.white;
				// Empty label: the button shows only its background image.
				if (GUILayout.Button(string.Empty, languageButtonStyle)) {
					selectedTextLanguage = lang;
				}
				
				GUI.color = Color.white;
				
				GUILayout.Space(20);
			}
		GUILayout.EndHorizontal();
		
		GUILayout.EndScrollView();
		
		GUILayout.EndHorizontal();
	}
	
	void DrawVoiceLanguageSelection(Rect screen) {
		GUIStyle languageButtonStyle = new GUIStyle(Styles.get.languageButton);
		
		
		
		GUILayout.BeginHorizontal();
		
		
		GUILayout.Box(string.Empty, voiceLanguageStyle);
		
		
		GUILayout.Space(20);
		voiceLanguageScroll = GUILayout.BeginScrollView(voiceLanguageScroll);
		GUILayout.BeginHorizontal();
			
			foreach (string lang in LocalizationController.get.languages) {
				// Skips voiceless languages, so those get no button and leave no spacing gap.
				if (!languagesWithoutVoice.Contains(lang)) {
					languageButtonStyle.normal.background = LocalizationController.get.GetTexture2DByName(Styles.get.languageButton.normal.background.name, lang);
					languageButtonStyle.active.background = LocalizationController.get.GetTexture2DByName(Styles.get.languageButton.active.background.name, lang);
					languageButtonStyle.hover.background = LocalizationController.get.GetTexture2DByName(Styles.get.languageButton.hover.background.name, lang);
					
					GUI.color = (lang == selectedVoiceLanguage) ? Color.grey : Color.white;
					if (GUILayout.Button(string.Empty, languageButtonStyle)) {
						selectedVoiceLanguage = lang;
					}
					
					GUI.color = Color.white;
					
					GUILayout.Space(20);
				}
			}
		GUILayout.EndHorizontal();
		GUILayout.EndScrollView();
		
		GUILayout.EndHorizontal();
	}
	
	/// <summary>
	/// A single click sets text and voice to the same language and loads the next scene during the
	/// same GUI pass.
	/// </summary>
	void DrawJoinedLanguageSelection(Rect screen) {
		GUIStyle languageButtonStyle = new GUIStyle(Styles.get.languageButton);
		
		
		
		GUILayout.BeginHorizontal();
		
		
		
		
		joinedLanguageScroll = GUILayout.BeginScrollView(joinedLanguageScroll);
		GUILayout.BeginHorizontal();
			
			foreach (string lang in LocalizationController.get.languages) {
				languageButtonStyle.normal.background = LocalizationController.get.GetTexture2DByName(Styles.get.languageButton.normal.background.name, lang);
				languageButtonStyle.active.background = LocalizationController.get.GetTexture2DByName(Styles.get.languageButton.active.background.name, lang);
				languageButtonStyle.hover.background = LocalizationController.get.GetTexture2DByName(Styles.get.languageButton.hover.background.name, lang);
				
				if (GUILayout.Button(string.Empty, languageButtonStyle)) {
					LocalizationController.get.ChangeLanguage(lang, lang);
					LevelLoader.get.Load(Application.loadedLevel + 1);
				}
				
				GUILayout.Space(20);
			}
		GUILayout.EndHorizontal();
		GUILayout.EndScrollView();
		
		GUILayout.EndHorizontal();
	}
}

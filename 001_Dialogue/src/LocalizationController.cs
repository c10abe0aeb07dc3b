using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The language database. Each language has its strings in Resources/Localization/&lt;language&gt;.txt,
/// one "key&lt;TAB&gt;text" a line (\n in the text is a line break; empty lines and lines starting
/// with # are skipped), and its own variants of textures and text assets in
/// Resources/Localization/&lt;language&gt;/&lt;name&gt;.
/// </summary>
public class LocalizationController : MonoBehaviour
{
	#region Singleton stuff
	static LocalizationController instance = null;
	public static LocalizationController get {
		get {
			if (instance == null)
				instance = Resources.Load("Standard/EditMode/LocalizationController", typeof(LocalizationController)) as LocalizationController;
			return instance;
	}	}
	#endregion Singleton stuff

	/// <summary>The language a key falls back to when the current language lacks it.</summary>
	public const string defaultLanguage = "English";

	/// <summary>The language of the texts.</summary>
	public static string currentLanguage = defaultLanguage;
	/// <summary>The language of the voices.</summary>
	public static string currentVoiceLanguage = defaultLanguage;

	/// <summary>The languages that can be chosen.</summary>
	public string[] languages = new string[] { "English", "Danish" };

	Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

	/// <summary>
	/// Loads the strings of the current and the default language, so a level does not wait for them.
	/// </summary>
	public void Touch() {
		GetTable(currentLanguage);
		GetTable(defaultLanguage);
	}

	public void ChangeLanguage(string textLanguage, string voiceLanguage) {
		currentLanguage = textLanguage;
		currentVoiceLanguage = voiceLanguage;
		Touch();
	}

	/// <summary>The text of key in the current language, else in English, else the key itself.</summary>
	public string GetString(string key) {
		if (key == null)
			return string.Empty;
		string text;
		if (GetTable(currentLanguage).TryGetValue(key, out text) || GetTable(defaultLanguage).TryGetValue(key, out text))
			return text;
		return key;
	}

	/// <summary>The texture textureName of the given language.</summary>
	public Texture2D GetTexture2DByName(string textureName, string language) {
		return Resources.Load("Localization/" + language + "/" + textureName, typeof(Texture2D)) as Texture2D;
	}

	/// <summary>
	/// The current language's variant of a text asset (same name), or the asset itself when the
	/// language has none.
	/// </summary>
	public TextAsset this[TextAsset asset] {
		get {
			if (asset == null)
				return null;
			string name = asset.name.Substring(asset.name.LastIndexOf('/') + 1);
			TextAsset localized = Resources.Load("Localization/" + currentLanguage + "/" + name, typeof(TextAsset)) as TextAsset;
			return (localized != null && !string.IsNullOrEmpty(localized.text)) ? localized : asset;
		}
	}

	/// <summary>Reads the strings of a language once; a language without a file has none.</summary>
	Dictionary<string, string> GetTable(string language) {
		Dictionary<string, string> table;
		if (tables.TryGetValue(language, out table))
			return table;
		table = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Localization/" + language, typeof(TextAsset)) as TextAsset;
		if (asset != null && asset.text != null) {
			foreach (string rawLine in asset.text.Split('\n')) {
				string line = rawLine.TrimEnd('\r');
				int tab = line.IndexOf('\t');
				if (line.StartsWith("#") || tab < 1)
					continue;
				// A later line with the same key replaces the earlier one.
				table[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
			}
		} else {
			Debug.LogWarning("No strings found for the language " + language);
		}
		tables[language] = table;
		return table;
	}
}

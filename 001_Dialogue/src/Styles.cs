/*
 * Loads the Styles component from the Resources prefab the first time get is read, and keeps it
 * for later reads. Every GUI screen draws with these styles and icons, for example Statistics
 * draws its panel with blackBackground and its rows with infoBar and labelRss17. None of the
 * fields are set in code; their values come from the prefab.
 */
using UnityEngine;

/// <summary>
/// The game's GUI skin: the styles and icons that every screen draws with. A prefab in Resources
/// (Standard/EditMode/Styles) holds the values.
/// </summary>
public class Styles : MonoBehaviour
{
	#region Singleton stuff
	/// <summary>
	/// Cached component, null until the first read of get.
	/// </summary>
	static Styles instance = null;
	public static Styles get {
		get {
			// The load only runs while instance is null. If the prefab has no Styles component,
			// the cast gives null, get returns null, and the next read tries the load again.
			if (instance == null)
				instance = Resources.Load("Standard/EditMode/Styles", typeof(Styles)) as Styles;
			return instance;
	}	}
	#endregion Singleton stuff

	#region Styles
	/// <summary>
	/// GUIStyle values, set only on the prefab. Screens that change one, such as
	/// Statistics.DrawTotal, copy it first with new GUIStyle(...), so the shared style stays
	/// unchanged.
	/// </summary>
	public GUIStyle arrowLeft;
	public GUIStyle arrowRight;
	public GUIStyle blackBackground;
	public GUIStyle blackButton;
	public GUIStyle blackOnButton;
	public GUIStyle blueBar;
	public GUIStyle blueButton;
	public GUIStyle blueButtonShadow;
	public GUIStyle blueDemoButtonShadow;
	public GUIStyle boldIntroText;
	public GUIStyle cardCount;
	public GUIStyle cardFrame;
	public GUIStyle cardFrameGlow;
	public GUIStyle cardStamp;
	public GUIStyle choleraLabel;
	public GUIStyle controlCard;
	public GUIStyle costStyle;
	public GUIStyle districtButton;
	public GUIStyle districtSelectedButton;
	public GUIStyle emptyBar;
	public GUIStyle greenBar;
	public GUIStyle greenButtonShadow;
	public GUIStyle greenInactiveButton;
	public GUIStyle guiEffect;
	public GUIStyle header1;
	public GUIStyle header2;
	public GUIStyle header3;
	public GUIStyle healthButton;
	public GUIStyle healthCard;
	public GUIStyle iconStyle;
	public GUIStyle infoAreaBackground;
	public GUIStyle infoBar;
	public GUIStyle introText;
	public GUIStyle labelLt27;
	public GUIStyle labelRs13;
	public GUIStyle labelRs19;
	public GUIStyle labelRss17;
	public GUIStyle languageButton;
	public GUIStyle mapPowerLabel;
	public GUIStyle newspaperContent;
	public GUIStyle newspaperHeader;
	public GUIStyle newspaperHeadline;
	public GUIStyle newspaperSubheadline;
	public GUIStyle noHorizontalScroll;
	public GUIStyle noVerticalScroll;
	public GUIStyle orangeBar;
	public GUIStyle orangeButton;
	public GUIStyle politicalPowerLabel;
	public GUIStyle popularityCard;
	public GUIStyle postIt;
	public GUIStyle redBar;
	public GUIStyle relationsCard;
	public GUIStyle relationsText;
	public GUIStyle text2SpeechIcon;
	public GUIStyle text2SpeechIconWhite;
	public GUIStyle timerBackground;
	public GUIStyle tooltip;
	public GUIStyle whiteButton;
	#endregion Styles

	#region Icons
	/// <summary>
	/// Icon textures, also assigned only on the prefab.
	/// </summary>
	public Texture2D armyRebelIcon;
	public Texture2D campsIcon;
	public Texture2D choleraIcon;
	public Texture2D controlIcon;
	public Texture2D deathTollIcon;
	public Texture2D floodExpectedIcon;
	public Texture2D floodRiskIcon;
	public Texture2D foodNWaterIcon;
	public Texture2D healthIcon;
	public Texture2D politicalPowerIcon;
	public Texture2D popularityIcon;
	public Texture2D refugeesIcon;
	/// <summary>One icon a region, in the order of RegionID after NONE.</summary>
	public Texture2D[] regionIcons;
	#endregion Icons
}

/*
 * Draws the title menu's play, buy, help and credits buttons plus a login panel, and tracks
 * whether the full game is unlocked. The game counts as unlocked when fullVersion or either login
 * flag is set. Logging in takes one of two paths. The unilogin tab sends an HMAC-signed request to
 * the unilogin service and, if the reply is valid, authorizes with the backend by username alone.
 * The portal tab posts username and password straight to the backend. A backend reply of 402 or
 * 403 switches the panel to game-code entry, which posts the code with cached credentials and sets
 * fullVersion on success.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using JsonFx.Json;
using System.Collections.Generic;

public class LoginAndVersionHandling : MonoBehaviour
{
	public bool fullVersion; // If true, we're playing the full version and don't need to authenticate

	
	public bool unlockAll
	{
		get
		{
			// Any one of the three flags unlocks the full-game button and hides the login and buy
			// controls.
			return fullVersion || uniloggedIn || portalloggedin;
		}
	}
	
	
	bool _uniloggedin = false;
	public bool uniloggedIn
	{
		set
		{
			_uniloggedin = value;
		}
		get
		{
			return _uniloggedin;
		}
	}
	
	bool _portalloggedin = false;
	public bool portalloggedin
	{
		set
		{
			_portalloggedin = value;
		}
		get
		{
			return _portalloggedin;
		}
	}
	
	
	/// <summary>
	/// While a notification waits for the user, the draw methods set GUI.enabled to false, so every
	/// menu control is inert.
	/// </summary>
	public bool popupActive
	{
		get
		{
			return GUIController.get.waitingForUser;
		}
	}
	
	void Start()
	{
		// Without the full version, play starts locked. With it, the flags are left alone,
		// although unlockAll is already true through fullVersion.
		if(!fullVersion)
			uniloggedIn = portalloggedin = false;
	}
	
	
	/// <summary>
	/// Selects which background is on top and whether the login button takes the unilogin or the
	/// portal path.
	/// </summary>
	bool uniloginTab = false;
	public string gameIdentifier = "";
	
	public float lowerAreaHeightOffset = 0;
	
	public Vector2 gameVersionCenterOffset;
	public Vector2 gameVersionAreaSize;
	
	public GUIStyle gameVersionAreaBackground;
	public GUIStyle gameVersionButtonStyle;
	
	public string playButtonText = "Play_FullVersion";
	public string playDemoButtonText = "Play_DemoVersion";
	public string buyButtonText = "BuyFullVersion";
	
	public Rect playButtonRect;
	public Rect buyButtonRect;
	
	public string appstoreUrlForFullVersion = "";
	
	public Texture2D uniloginAreaBackground;
	public Texture2D normalLoginAreaBackground;
	
	public Rect loginTabButtonArea;
	public Rect uniloginTabButtonArea;
	
	public GUIStyle uniloginButtonStyle;
	public GUIStyle uniloginTextFieldStyle;
	public GUIStyle uniloginLabelStyle;
	
	public string usernameLabelText = "Username";
	public string passwordLabelText = "Password";
	public string loginButtonText = "Login";
	
	public string uniloginFailedMessage = "Unilogin_Failed";
	public string uniloginSucceededMessage = "Unilogin_Success";
	
	public string portalLoginFailedMessage = "PortalLogin_Failed";
	public string portalLoginSucceededMessage = "PortalLogin_Success";
	
	public Vector2 usernameLabelOffset;
	public Vector2 passwordLabelOffset;
	
	public Rect usernameTextFieldArea;
	public Rect passwordTextFieldArea;
	public Rect loginButtonArea;
	
	public Vector2 gameCodeLabelOffset;
	public Rect gameCodeTextFieldArea;
	public Rect gameCodeButtonArea;
	public Rect gameCodeExplanationTextArea;
	
	
	
	protected GUIController.GUIBlock loginOptionsBlock;
	
	public void ShowLoginOptions()
	{
	}
	
	public void HideLoginOptions()
	{
	}
	
	string username = "";
	string password = "";
	string gameCode = "";
	/// <summary>
	/// Set by a 402/403 backend reply. It replaces the username/password fields with game-code
	/// entry and locks the tab buttons.
	/// </summary>
	bool drawEnterGameCode = false;
	
	/// <summary>
	/// These three values and kontekst go into the signed unilogin message and its query string.
	/// </summary>
	private string projekt = "YOUR_PROJECT_ID";
	private string wsBrugerid = "YOUR_WS_USER_ID";// id username for the web service
	private string wsPassword = "YOUR_WS_PASSWORD";// id password for the web service
	
	private string kontekst = "A02050";
	
	
	/// <summary>
	/// Uses immediate-mode GUI calls, so it has to run inside a GUI pass. The centre area is offset
	/// by subtracting gameVersionCenterOffset; for example, a 1024 wide screen, a 300 wide area and
	/// offset.x 50 give x = 512 - 150 - 50 = 312. The login panel is anchored at the top-right and
	/// sized to the unilogin background texture.
	/// </summary>
	public void DrawLoginOptions()
	{
		GUI.enabled = !popupActive;
		
		Rect r = CameraController.get.screenRect;
		
		GUILayout.BeginArea( r );
		
		Rect loginArea = new Rect( r.width / 2.0f - gameVersionAreaSize.x / 2.0f - gameVersionCenterOffset.x, r.height / 2.0f - gameVersionAreaSize.y / 2.0f - gameVersionCenterOffset.y, gameVersionAreaSize.x, gameVersionAreaSize.y );
		
		GUILayout.BeginArea( loginArea );
		
		DrawCenterArea();
		
		GUILayout.EndArea();

		
		Rect logarea = new Rect( r.width-uniloginAreaBackground.width, 0.0f,
		                         uniloginAreaBackground.width, uniloginAreaBackground.height );
		
		GUILayout.BeginArea( logarea );
		// Once unlocked, the panel area is left empty.
		if( ! unlockAll )
			DrawLogin();
		
		GUILayout.EndArea();
		
		
		GUILayout.EndArea();
		
		
		GUI.enabled = !popupActive;
		
		GUILayout.BeginArea( r );
		
		// The lower area ignores gameVersionCenterOffset and is shifted down by
		// lowerAreaHeightOffset.
		Rect lowerArea = new Rect( r.width / 2.0f - gameVersionAreaSize.x / 2.0f, r.height / 2.0f - gameVersionAreaSize.y / 2.0f + lowerAreaHeightOffset, gameVersionAreaSize.x, gameVersionAreaSize.y );
		
		GUILayout.BeginArea( lowerArea );
		
		GUILayout.BeginVertical();
		
		GUILayout.FlexibleSpace();
		
		if( GUILayout.Button( Local.STR[ "Help" ], Styles.get.blueButtonShadow, GUILayout.Width( gameVersionAreaSize.x ) ) )
		{
			Sound.get.PlayMenuHelp();
			Application.LoadLevel( "Help" );
		}
		GUILayout.FlexibleSpace();

		
		if( GUILayout.Button( Local.STR[ "Credits" ], Styles.get.blueButtonShadow, GUILayout.Width( gameVersionAreaSize.x ) ) )
		{
			Sound.get.PlayCredits();
			Application.LoadLevel( "Credits" );
		}
		GUILayout.FlexibleSpace();
		
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
		
		GUILayout.EndArea();
		
		
		// Resets GUI.enabled so that later GUI code isn't left disabled.
		GUI.enabled = true;
	}

	 
	 
	private void DrawCenterArea()
	{
		GUI.enabled = !popupActive;
		
		GUILayout.BeginVertical();
		
		GUILayout.FlexibleSpace();
		
		
		if(  unlockAll)
		{
			if( GUILayout.Button( Local.STR[ playButtonText ], Styles.get.blueButtonShadow, GUILayout.Width( gameVersionAreaSize.x ) ) )
			{
				Debug.Log( "Start full game!" );
				// Clearing or setting "Demo" before loading Init lets later scenes tell the full
				// game from the demo.
				InfoController.get.ClearVariable( "Demo" ); 
				Sound.get.PlayMenuPlay();
				Application.LoadLevel( "Init" );
			}
		}
		else
		{
			if( GUILayout.Button((Local.STR[playDemoButtonText]), Styles.get.blueButtonShadow, GUILayout.Width( gameVersionAreaSize.x ) ) )
			{
				Debug.Log( "Start demo!" );
				InfoController.get.SetVariable( "Demo" );
				Sound.get.PlayMenuPlay();
				Application.LoadLevel( "Init" );
			}
		} 
		
		GUILayout.FlexibleSpace();
		
		
		
		if( !unlockAll)
		{
			if( GUILayout.Button( Local.STR[ buyButtonText ], Styles.get.blueButtonShadow, GUILayout.Width( gameVersionAreaSize.x ) ) )
			{
				Debug.Log( "Open link to appstore for full version: " + appstoreUrlForFullVersion );
				Application.OpenURL( appstoreUrlForFullVersion );
			}
		}
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndVertical();
		
		GUI.enabled = true;

	}

	 
	 
	 
	private void DrawLogin()
	{
		// Both backgrounds are drawn in the same rectangle with the active tab's texture last, so
		// it covers the other. The tab buttons use GUIStyle.none, which makes them invisible hit
		// areas over the texture.
		Texture2D back = uniloginTab ? uniloginAreaBackground : normalLoginAreaBackground;
		
		Texture2D back2 = uniloginTab ? normalLoginAreaBackground : uniloginAreaBackground;
		
		GUI.DrawTexture( new Rect(0.0f, 0.0f, uniloginAreaBackground.width, uniloginAreaBackground.height), back2 );
		
		GUI.DrawTexture( new Rect(0.0f, 0.0f, uniloginAreaBackground.width, uniloginAreaBackground.height), back );
		
		
		if( GUI.Button( loginTabButtonArea, "", GUIStyle.none ) && !drawEnterGameCode )
		{
			// Switching tabs clears any typed credentials.
			uniloginTab = false;
			
			username = password = "";
		}
		
		if( GUI.Button( uniloginTabButtonArea, "", GUIStyle.none ) && !drawEnterGameCode )
		{
			uniloginTab = true;
			
			username = password = "";
		}
		
		
		
		if( !drawEnterGameCode )
		{
			// GetRect is used here only to measure the label's size. The label itself is placed at
			// the configured offset.
			Rect size = GUILayoutUtility.GetRect( new GUIContent( Local.STR[usernameLabelText] ), uniloginLabelStyle );
			GUI.Label( new Rect( usernameLabelOffset.x, usernameLabelOffset.y, size.width, size.height ), Local.STR[usernameLabelText], uniloginLabelStyle );
			DrawTextField( ref username, usernameTextFieldArea, 12, uniloginTextFieldStyle, "Login_Username" );
			
			
			size = GUILayoutUtility.GetRect( new GUIContent( Local.STR[passwordLabelText] ), uniloginLabelStyle );
			GUI.Label( new Rect( passwordLabelOffset.x, passwordLabelOffset.y, size.width, size.height ), Local.STR[passwordLabelText], uniloginLabelStyle );
			DrawPasswordField( ref password, passwordTextFieldArea, 12, uniloginTextFieldStyle, "Login_Password" );
			
			
			
			// The login button stays disabled until both fields are non-empty.
			GUI.enabled = !string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password);
			
			if( GUI.Button( loginButtonArea, Local.STR[loginButtonText], uniloginButtonStyle ) )
			{
				if( uniloginTab )
					TryUnilogin();
				else
					TryPortalLogin();
			}
			
			
			GUI.enabled = true;
		}
		else
		{
			// Enter game code
			
			Rect size = GUILayoutUtility.GetRect( new GUIContent( Local.STR["EnterGameCode_Label"] ), uniloginLabelStyle );
			GUI.Label( new Rect( gameCodeLabelOffset.x, gameCodeLabelOffset.y, size.width, size.height ), Local.STR["EnterGameCode_Label"], uniloginLabelStyle );
			DrawTextField( ref gameCode, gameCodeTextFieldArea, 12, uniloginTextFieldStyle, "Login_GameCode" );
			
			GUI.enabled = !string.IsNullOrEmpty(gameCode);
			if( GUI.Button( gameCodeButtonArea, Local.STR["EnterGameCode_ConfirmButton"], uniloginButtonStyle ) )
			{
				StartCoroutine( RegisterGameCode(gameCode) );
			}
			
			GUI.enabled = true;
			
			
			GUI.Label(gameCodeExplanationTextArea, Local.STR["EnterGameCode_ExplanationText"], uniloginLabelStyle );
		}
	}
	
	void TryUnilogin()
	{
		
		// DEBUG
		Debug.Log("Try unilogin with " + username);
		
		StartCoroutine( DoUniLogin(username, password) );
	}
	
	void TryPortalLogin()
	{
		
		// DEBUG
		Debug.Log("Try portal login with " + username);
		
		StartCoroutine( AuthorizeWithBackend(username, password) );
	}
	
	
	public void DrawTextField( ref string textString, Rect rect, int length, GUIStyle style, string identifier )
	{
		GUI.SetNextControlName( identifier );
		// Naming the control lets focus be addressed by identifier. Line breaks are stripped so
		// they never reach the credentials, and input is capped at the given length.
		textString = GUI.TextField( rect, textString, length, style ).Replace( "\n", "" ).Replace( "\r", "" );
	}
	
	public void DrawPasswordField( ref string textString, Rect rect, int length, GUIStyle style, string identifier)
	{
		GUI.SetNextControlName( identifier );
		textString = GUI.PasswordField( rect, textString, '*', length, style ).Replace( "\n", "" ).Replace( "\r", "" );
	}
	
	
	
	public IEnumerator DoUniLogin(string userName, string password)
	{
		// Seconds since the Unix epoch; the same string is both signed and sent.
		long tmpUTCTime = DateTimeToUTC( DateTime.Now );
		
		string UTCtime = tmpUTCTime.ToString();
		
		// The key is the Base64 SHA-1 of the service password followed by that of the user
		// password. The message is time, kontekst, projekt and user name concatenated, and the
		// signature is lowercase hex HMAC-SHA-1.
		string k0 = CalculateSHA1Base64(wsPassword, Encoding.Default) + CalculateSHA1Base64(password, Encoding.Default);
		string M0 = UTCtime + kontekst + projekt + userName;
		string Auth = CalculateHMACSHA1(k0, M0, Encoding.Default);
		
		Debug.Log("UTCtime=" + UTCtime);
		Debug.Log("M0=" + M0);
		
		string url = "https://auth.emu.dk/mauth/?wsBrugerid=" + wsBrugerid + "&UTCtime=" + UTCtime + "&kontekst="+kontekst+"&projekt=" + projekt + "&BrugerId=" + userName + "&Auth=" + Auth;
		WWW www = new WWW(url);
		yield return www;
		// A transport error is only logged, and the user gets no notification.
		if (www.error != null)
		{
			Debug.Log("error! " + www.error);
		}
		else
		{
			Debug.Log(www.text);
			UniloginResponse response = JsonReader.Deserialize<UniloginResponse>(www.text);
			
			if(response.validUser)
			{
				// Passing no password makes AuthorizeWithBackend choose the passwordless endpoint
				// and set uniloggedIn on success.
				StartCoroutine( AuthorizeWithBackend(userName) );
			}
			else // unilogin failed
			{
				GUIController.get.ShowNotification(Local.STR["Unilogin_Failed"], new Notification.Option[] { Notification.Button(Local.STR["OK"] )});
				// this.password names the field, because the parameter shadows it.
				username = this.password = "";
			}
		}
	}
	
	public IEnumerator AuthorizeWithBackend(string username, string password = "")
	{
		// An empty password selects the unilogin endpoint and leaves out the X_PASSWORD header.
		string url = password == "" ? "https://learning-portal.example/api/unilogin" : "https://learning-portal.example/api/login";
	 
		// Send an UTF8 encoded POST
		
		WWWForm form = new WWWForm();
		// Giving WWW a body makes the request a POST carrying the custom headers.
		form.AddField("Fake", "Nothing");
		
		Hashtable headers = new Hashtable();
		headers.Add("X_USERNAME", username);
		if(password != "")
			headers.Add("X_PASSWORD", password);
		headers.Add("X_APPID", gameIdentifier);
		
		WWW www = new WWW(url, form.data, headers);
		
		yield return www;
		
		string responseMessage = www.text;
		string errorMessage = www.error;
		string message = responseMessage + " " + errorMessage;
		
		Debug.Log(message);
		
		if(RequestSucceeded(www))
		{
			// Only the passwordless path marks unilogin; both paths set portalloggedin, and either
			// flag unlocks the menu.
			if(password == "")
				uniloggedIn = true;
			
			portalloggedin = true;
		}
		else
		{
			// Status codes are found as substrings of body plus error text, so the first branch
			// that matches wins. For example, a message containing both "401" and "403" is handled
			// as 401.
			if(message.Contains("401"))
			{
				GUIController.get.ShowNotification(Local.STR["PortalLogin_Failed"], new Notification.Option[] { Notification.Button(Local.STR["OK"] )});
				this.password = "";
				this.username = "";
			}
			else if(message.Contains("402") || responseMessage.Contains("403"))
			{
				// This teacher doesn't have any classes. Prompt for a game code
				
				cachedUsername = username;
				cachedPassword = password;
				drawEnterGameCode = true;
			}
			else if(message.Contains("404"))
			{
				Debug.LogError("this game code doesn't exist! " + gameIdentifier);
			}
			else if(message.Contains("417"))
			{
				GUIController.get.ShowNotification(Local.STR["PortalLogin_Failed"], new Notification.Option[] { Notification.Button(Local.STR["OK"] )});
				this.password = "";
				this.username = "";
			}
			else
			{
				Debug.LogError(message + " - unhandled status code");
			}
		}
	}
	
	/// <summary>
	/// Needs cachedUsername and cachedPassword from the 402/403 branch of AuthorizeWithBackend; an
	/// empty cached password leaves out the X_PASSWORD header. On success fullVersion becomes true,
	/// so the next GUI pass hides the login panel.
	/// </summary>
	public IEnumerator RegisterGameCode( string code )
	{
		string url = "https://learning-portal.example/api/class";
	 
		// Send an UTF8 encoded POST
		
		WWWForm form = new WWWForm();
		form.AddField("code", code);
		
		Hashtable headers = new Hashtable();
		headers.Add("X_USERNAME", cachedUsername);
		if(cachedPassword != "")
			headers.Add("X_PASSWORD", cachedPassword);
		headers.Add("X_APPID", gameIdentifier);
		
		WWW www = new WWW(url, form.data, headers);
		
		yield return www;
		
		string responseMessage = www.text;
		string errorMessage = www.error;
		string message = responseMessage + " " + errorMessage;
		
		Debug.Log(message);
		
		if(RequestSucceeded(www))
		{
			fullVersion = true;
		}
		else 
		{
			if(message.Contains("401") || message.Contains("402") || message.Contains("403") || message.Contains("404"))
			{
				Debug.LogError(message);
				GUIController.get.ShowNotification(Local.STR["IncorrectGameCode"], new Notification.Option[] { Notification.Button(Local.STR["OK"] )});
			}
			else
			{
				Debug.LogError(message + " - unhandled status code");
			}
		}
	}
	
	
	/// <summary>
	/// Three checks in order. First, a non-empty error fails. Second, a STATUS header, if present,
	/// must have "200" as its second space-separated token, as in "HTTP/1.1 200 OK". Third, the
	/// body must contain "200". With no STATUS header the second check is skipped.
	/// </summary>
	private static bool RequestSucceeded(WWW www)
	{
		if(!string.IsNullOrEmpty(www.error))
			return false;
		
		string status;
		if(www.responseHeaders != null && www.responseHeaders.TryGetValue("STATUS", out status) && status != null)
		{
			string[] parts = status.Split(' ');
			if(parts.Length < 2 || parts[1] != "200")
				return false;
		}
		
		return www.text != null && www.text.Contains("200");
	}
	
	public static string CalculateSHA1Base64(string text, Encoding enc)
	{
		  byte[] buffer = enc.GetBytes(text);
		  SHA1CryptoServiceProvider cryptoTransformSHA1 = new SHA1CryptoServiceProvider();
		  return Convert.ToBase64String(cryptoTransformSHA1.ComputeHash(buffer)).Replace("-", string.Empty); 
	}

	public static string CalculateHMACSHA1(string key, string text, Encoding enc)
	{
		HMACSHA1 hmac = new HMACSHA1(enc.GetBytes(key));
		hmac.Initialize();
	   
		byte[] buffer = enc.GetBytes(text);
		// BitConverter gives "AB-CD" style text; removing dashes and lowering case yields "abcd",
		// which is 40 characters for SHA-1.
		return BitConverter.ToString(hmac.ComputeHash(buffer)).Replace("-", string.Empty).ToLower();
	}

	public static long DateTimeToUTC(DateTime date)
	{
		DateTime reference = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// Local time is converted to UTC before subtracting the epoch, and the fractional seconds
		// are rounded to a whole number.
		return Convert.ToInt64((date.ToUniversalTime() - reference).TotalSeconds);
	}
	
	
	
	
	private string cachedUsername = string.Empty;
	private string cachedPassword = string.Empty;
}

/// <summary>
/// Filled by JsonReader from the VALID field. Only -1 means valid; any other value, including the
/// default 0 when the field is absent, means invalid.
/// </summary>
public class UniloginResponse
{
	public int VALID;
	
	public bool validUser
	{
		get
		{
			return VALID == -1;
		}
	}
}

/// <summary>
/// A serializable holder of a username and a secret string; the parameterless constructor leaves
/// username empty.
/// </summary>
[Serializable]
public class ExternalUserInitializationContainer
{
	public string username = string.Empty;
	public string secret = "YOUR_SHARED_SECRET";
	
	public ExternalUserInitializationContainer(string username)
	{
		this.username = username;
	}
	
	public ExternalUserInitializationContainer()
	{
	}
}

/// <summary>
/// A serializable pair of strings that both default to empty.
/// </summary>
[Serializable]
public class ExternalUserObjectContainer
{
	public string username = string.Empty;
	public string password = string.Empty;
}

/*
 * Drives the main menu's login and version handling through the host's GUI commands, then checks
 * what the menu shows, logs and unlocks. Each test starts a fresh engine, types into fields found
 * by control kind, clicks buttons by localized text, and reads results from GUI.controls, from the
 * Debug log captured by Game.Log, or from the LoginAndVersionHandling component. Answering sends
 * one host name to a local HttpListener by putting an entry in front of STUB_HOSTS, so the login
 * code gets a chosen status and body, and disposing it puts the variable back. Two tests reach
 * private static members by reflection, and one of them resets a static flag afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's login and version options (LoginAndVersionHandling), the demo and its end. The sign-in
/// calls go to the stand-in server that the test run starts (STUB_HOSTS); answers it never gives come from
/// a small local server of this file.
/// </summary>
public class LoginTests
{
	static LoginAndVersionHandling Login
	{
		// The component is looked up on each access, so after every Game.Start it belongs to the
		// new engine's scene.
		get { return (LoginAndVersionHandling)UnityEngine.Object.FindObjectOfType(typeof(LoginAndVersionHandling)); }
	}

	/// <summary>The n-th button without text: the login panel's portal and Unilogin tabs; the newspaper's close.</summary>
	static int Untitled(int n)
	{
		// Buttons are matched on kind and empty text together; with no such button this is -1.
		int first = GUI.controls.FindIndex(c => c.kind == "Button" && c.text == "");
		// Any n above 0 gives the second untitled button, found by searching on from just after
		// the first. With none at all, both branches give -1.
		return n == 0 ? first : GUI.controls.FindIndex(first + 1, c => c.kind == "Button" && c.text == "");
	}

	static void Type(string kind, string text)
	{
		// The command addresses the first control of that kind by its index in the last GUI pass,
		// so the field has to be on screen when this runs.
		Game.Do("type " + GUI.controls.FindIndex(c => c.kind == kind) + " " + text);
	}

	/// <summary>Shows the refusal's text and OK, greys the menu's options meanwhile, and OK closes it.</summary>
	static void Refused(string key)
	{
		Game.Control(Local.STR[key]);
		// While the refusal is open the menu's options are drawn disabled. This is read before OK
		// so that it checks the greyed state.
		Assert.False(Game.Control(Local.STR["Play_DemoVersion"]).enabled);
		Game.Click(Local.STR["OK"]);
		// After OK the refusal text must be gone from the next GUI pass, and the options are
		// enabled again.
		Assert.True(Game.Find(Local.STR[key]) < 0);
		Assert.True(Game.Control(Local.STR["Play_DemoVersion"]).enabled);
	}

	/// <summary>A local server answering every request with one status and body, for the host name given.</summary>
	sealed class Answering : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly string hosts = Environment.GetEnvironmentVariable("STUB_HOSTS");

		public Answering(string host, int status, string body)
		{
			// Binding to port 0 lets the system choose a free port. The TcpListener is stopped at
			// once so that the HttpListener can take the same port.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			// The background thread does not keep the process alive. Once Dispose closes the
			// listener, GetContext throws and the empty catch ends the loop.
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerContext context = listener.GetContext();
						byte[] bytes = Encoding.UTF8.GetBytes(body);
						// Every request gets the same status and body, whatever its path or
						// method.
						context.Response.StatusCode = status;
						context.Response.OutputStream.Write(bytes, 0, bytes.Length);
						context.Response.Close();
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			Environment.SetEnvironmentVariable("STUB_HOSTS", host + "=127.0.0.1:" + port + "," + hosts);
		}

		public void Dispose()
		{
			// The variable is restored before the listener closes, so later requests stop going to
			// this port.
			Environment.SetEnvironmentVariable("STUB_HOSTS", hosts);
			listener.Close();
		}
	}

	[Fact]
	public void TheLockedMenuOffersTheDemoBuyingAndTheLogin()
	{
		Game.Start();
		Assert.False(Login.fullVersion);
		Assert.False(Login.unlockAll);
		foreach (string button in new[] { "Play_DemoVersion", "BuyFullVersion", "Login", "Help", "Credits", "Quit" })
			Assert.Single(GUI.controls, c => c.text == Local.STR[button]);
		Assert.Equal(-1, Game.Find(Local.STR["Play"]));
		// Login stays disabled while the name and password fields are empty.
		Assert.False(Game.Control(Local.STR["Login"]).enabled);
		// The login panel draws two untitled buttons, the portal tab first and then the Unilogin
		// tab.
		Assert.True(Untitled(1) > Untitled(0));
		Assert.Contains("OpenURL: https://store.example/full-version", Game.Log(() => Game.Click(Local.STR["BuyFullVersion"])));
		Game.Click("Help");
		Assert.Equal("Help", Game.scene);
	}

	[Fact]
	public void ThePortalRefusesALoginAndTheFieldsAreCleared()
	{
		Game.Start("MainMenu");
		Type("TextField", "teacher-with-a-long-name");
		Assert.False(Game.Control(Local.STR["Login"]).enabled);
		Type("PasswordField", "secret");
		// The name field keeps only its first twelve characters, so "teacher-with-a-long-name"
		// shows as "teacher-with". The password is masked with one asterisk per character:
		// "secret" shows as six.
		Assert.Equal("teacher-with", GUI.controls.Find(c => c.kind == "TextField").text);
		Assert.Equal("******", GUI.controls.Find(c => c.kind == "PasswordField").text);
		Game.Click(Local.STR["Login"]);
		Refused("PortalLogin_Failed");
		Assert.Equal("", GUI.controls.Find(c => c.kind == "TextField").text);
		Assert.Equal("", GUI.controls.Find(c => c.kind == "PasswordField").text);
		Assert.False(Login.unlockAll);
	}

	[Fact]
	public void UniloginRefusesALogin()
	{
		Game.Start("MainMenu");
		Type("TextField", "pupil");
		// Switching to the second tab clears the name typed before, which is why the name is typed
		// again.
		Game.Do("click " + Untitled(1));
		Assert.Equal("", GUI.controls.Find(c => c.kind == "TextField").text);
		Type("TextField", "pupil");
		Type("PasswordField", "secret");
		Assert.Contains("Try unilogin with pupil", Game.Log(() => Game.Click(Local.STR["Login"])));
		Refused("Unilogin_Failed");
		Assert.Equal("", GUI.controls.Find(c => c.kind == "TextField").text);
		Assert.False(Login.unlockAll);
	}

	[Fact]
	public void ATeacherWithoutClassesIsAskedForAGameCodeWhichIsRefused()
	{
		Game.Start("MainMenu");
		Type("TextField", "teacher");
		Type("PasswordField", "secret");
		// Only the click runs while the portal's host answers 402. The game code form and its
		// refusal follow after the default routing is back.
		using (new Answering("learning-portal.example", 402, "402 Payment Required"))
			Game.Click(Local.STR["Login"]);
		Game.Control(Local.STR["EnterGameCode_ExplanationText"]);
		Assert.False(Game.Control(Local.STR["EnterGameCode_ConfirmButton"]).enabled);
		Type("TextField", "CLASS-7B");
		Game.Click(Local.STR["EnterGameCode_ConfirmButton"]);
		Refused("IncorrectGameCode");
		Assert.False(Login.unlockAll);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheDemoEndsAfterTheFourthRoundAndLeadsBackToTheMenu(bool byNextRound)
	{
		Game.Start("MainMenu");
		Game.Click(Local.STR["Play_DemoVersion"]);
		Game.Click("ToggleOff");
		Game.Click(Local.STR["StartYourCampaign"]);
		Assert.True(DataController.get.isThisAWebplayerDemoBuild);
		// Each of the four rounds goes to Newspaper and, after its close button, back to Region.
		// The fifth start, either by NextRound or by waiting 180 seconds, reaches EndOfDemo, and a
		// further wait of 200 seconds does not leave it.
		for (int round = 1; round <= 4; round++)
		{
			Game.Click(Local.STR["NextRound"]);
			Game.Do("wait 10");
			Assert.Equal("Newspaper", Game.scene);
			Game.Do("click " + Untitled(0));
			Assert.Equal("Region", Game.scene);
		}
		if (byNextRound)
			Game.Click(Local.STR["NextRound"]);
		else
			Game.Do("wait 180");
		Assert.Equal("EndOfDemo", Game.scene);
		Game.Do("wait 200");
		Assert.Equal("EndOfDemo", Game.scene);
		Assert.Contains("OpenURL: https://shop.example/apps", Game.Log(() => Game.Click(Local.STR["Demo_Buy"])));
		Game.Click(Local.STR["Demo_End"]);
		Assert.Equal("MainMenu", Game.scene);
	}

	[Fact]
	public void TheEndDemoSignalOffersTryingAgainOrTheWebsite()
	{
		Game.Start("MainMenu");
		Assert.Equal("GameMission", GameController.get.currentMissionName);
		GameController.get.SendSignal("_endDemo");
		Game.Do("wait 1");
		Game.Control(Local.STR["Demo_EndMessage"]);
		Game.Click(Local.STR["Demo_TryAgain"]);
		Game.Do("wait 3");
		Assert.Equal("MainMenu", Game.scene);
		// Trying again removes the GameMission object as well as reloading the menu.
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(GameMission)));
		Game.Control(Local.STR["Play_DemoVersion"]);

		Game.Start("MainMenu");
		GameController.get.SendSignal("_endDemo");
		Game.Do("wait 1");
		// Quitting is for good in GameController's statics: the flag is put back for the tests that follow.
		try
		{
			Assert.Contains("OpenURL: http://www.demo-site.example", Game.Log(() => Game.Click(Local.STR["Demo_GotoWeb"])));
			Assert.True(Engine.quit);
		}
		finally
		{
			// The target is null because the field is static.
			typeof(GameController).GetField("_isApplicationQuitting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		}
	}

	[Fact]
	public void StartForgetsLoginsOfTheLockedVersion()
	{
		Game.Start("MainMenu");
		LoginAndVersionHandling fresh = (LoginAndVersionHandling)new GameObject("Fresh").AddComponent(typeof(LoginAndVersionHandling));
		fresh.uniloggedIn = fresh.portalloggedin = true;
		// The step runs the fresh component's start-up. unlockAll staying false shows that both
		// logged-in flags set before it did not unlock anything.
		Engine.Step();
		Assert.False(fresh.unlockAll);
	}

	[Theory]
	[InlineData(417, "417 Expectation Failed", "PortalLogin_Failed", "417")]
	[InlineData(404, "404 Not Found", null, "this game code doesn't exist! flood")]
	[InlineData(500, "500 Internal Server Error", null, "unhandled status code")]
	public void ThePortalsAnswerChoosesTheRefusalTheGameCodeFormOrAnError(int status, string body, string shown, string logged)
	{
		Game.Start("MainMenu");
		Type("TextField", "teacher");
		Type("PasswordField", "secret");
		string log;
		using (new Answering("learning-portal.example", status, body))
			log = Game.Log(() => Game.Click(Local.STR["Login"]));
		// Each status leaves its own line in the log: 417 shows the portal refusal, while 404 and
		// 500 show nothing and keep the typed name.
		Assert.Contains(logged, log);
		if (shown != null)
			Game.Control(Local.STR[shown]);
		else
			Assert.Equal("teacher", GUI.controls.Find(c => c.kind == "TextField").text);
		Assert.False(Login.unlockAll);
	}

	[Theory]
	[InlineData(200, "200 OK", true)]
	[InlineData(200, "OK", false)]
	[InlineData(201, "200", false)]
	public void ARequestSucceedsOnlyOnA200StatusAnd200InTheBody(int status, string body, bool succeeded)
	{
		// RequestSucceeded is private and static, so it is looked up by name and invoked with a
		// null target.
		MethodInfo requestSucceeded = typeof(LoginAndVersionHandling).GetMethod("RequestSucceeded", BindingFlags.NonPublic | BindingFlags.Static);
		// The request counts as successful only when both hold: status 200 and "200" in the body.
		// A 200 status with the body "OK" fails, and so does a body "200" with status 201.
		using (new Answering("status.example", status, body))
			Assert.Equal(succeeded, (bool)requestSucceeded.Invoke(null, new object[] { new WWW("https://status.example/api/login") }));
	}

	[Fact]
	public void TheUniloginSignatureMatchesValuesComputedByHand()
	{
		// DoUniLogin's Auth: k0 = SHA1(wsPassword) + SHA1(password) in Base64, M0 = time + kontekst + projekt + user.
		string k0 = LoginAndVersionHandling.CalculateSHA1Base64("YOUR_WS_PASSWORD", Encoding.UTF8) + LoginAndVersionHandling.CalculateSHA1Base64("secret", Encoding.UTF8);
		Assert.Equal("rlaW2rvcQ1GOFCN4D8o0Nb7o+80=5en6G6MezRroT3XKqkdPOmY/BfQ=", k0);
		Assert.Equal("fb5909687f12aefd69f551e6d2f79c1a29cac754",
			LoginAndVersionHandling.CalculateHMACSHA1(k0, "1797197428A02050YOUR_PROJECT_IDpupil", Encoding.UTF8));
		// The result is whole seconds since the Unix epoch.
		Assert.Equal(946684800L, LoginAndVersionHandling.DateTimeToUTC(new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc)));
		// The same instant, passed as local time converted from a +2 hour offset, gives the same
		// count, so the method depends on the instant and not on the clock reading or its kind.
		Assert.Equal(946684800L, LoginAndVersionHandling.DateTimeToUTC(new DateTimeOffset(2000, 1, 1, 2, 0, 0, TimeSpan.FromHours(2)).LocalDateTime));
	}
}

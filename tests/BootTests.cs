/*
 * Boot and main-menu tests drive the game through the test helpers: Game.Start opens a scene,
 * Engine.Step and Engine.Run advance frames or seconds, and Game.Find, Game.Control and Game.Click
 * locate and press GUI controls by their text. The quit test instead starts Host.dll as a child
 * process and talks to it over its standard input and output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootGoesThroughTheLoaderToTheMainMenu()
	{
		Game.Start("Initialize");
		bool loadingShown = false, faded = false;
		// Runs at most 200 frames. The flags are or-ed on every frame, so a loading label or a low
		// volume seen on any single frame counts, even if it is gone by the end.
		for (int frame = 0; frame < 200 && Game.scene != "MainMenu"; frame++)
		{
			Engine.Step();
			loadingShown |= Game.Find(Local.STR["Loading"] + "...") >= 0;
			faded |= AudioController.get.masterVolume < 0.5f;
		}
		Assert.Equal("MainMenu", Game.scene);
		Assert.True(loadingShown, "the Loading screen was not drawn");
		Assert.True(faded, "the master volume did not fade out");
		// Two more seconds after the menu appears, the volume must be back at full.
		Engine.Run(2);
		Assert.Equal(1f, AudioController.get.masterVolume);
		foreach (string button in new[] { "Play demo version", "Help", "Credits", "Quit" })
			Game.Control(button);
	}

	[Fact]
	public void DanishSteamLanguageGivesADanishMenu()
	{
		Game.Start(null, "danish");
		Assert.Equal("MainMenu", Game.scene);
		Game.Control("Spil demoversion");
		Game.Control("Afslut");
		// With "german" the test expects the English label.
		Game.Start(null, "german");
		Game.Control("Play demo version");
	}

	[Fact]
	public void HelpPagesTurnAndStopAtTheEnds()
	{
		Game.Start();
		Game.Click("Help");
		Assert.Equal("Help", Game.scene);
		Assert.False(Game.Control("Previous").enabled);
		for (int page = 2; page <= 4; page++)
		{
			Game.Click("Next");
			Game.Control("Page " + page + " of 4");
		}
		Assert.False(Game.Control("Next").enabled);
		Game.Click("Previous");
		Game.Control("Page 3 of 4");
		Game.Click("Exit");
		Assert.Equal("MainMenu", Game.scene);
	}

	[Fact]
	public void CreditsScrollAndReturnToTheMenu()
	{
		Game.Start();
		Game.Click("Credits");
		Assert.Equal("Credits", Game.scene);
		Assert.Contains(GUI.controls, c => c.kind == "Label" && c.text.Length > 0);
		Game.Do("key Escape");
		Assert.Equal("MainMenu", Game.scene);
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		// In its own process: quitting is for good, as the game's own statics remember.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "Host.dll") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		using (Process host = Process.Start(start))
		{
			host.ErrorDataReceived += delegate { };
			host.BeginErrorReadLine();
			string line, quit = null;
			// The first space-separated token of the Quit button's output line is the index that
			// the host's "click" command takes. Standard error is read in the background so that
			// its pipe cannot fill and stall the host.
			while (quit == null && (line = host.StandardOutput.ReadLine()) != null)
				if (line.EndsWith("Button \"Quit\" (412,480 200x40)")) quit = line.Trim().Split(' ')[0];
			Assert.NotNull(quit);
			host.StandardInput.WriteLine("click " + quit);
			host.StandardInput.Flush();
			Assert.True(host.WaitForExit(30000), "the program did not end");
		}
	}

	[Fact]
	public void LevelSignalsAreSentOnEveryLoadAndFirstLoadOnce()
	{
		Game.Start();
		List<string> signals = new List<string>();
		GameController.get.signalEvent += signals.Add;
		Game.Click("Help");
		Game.Click("Exit");
		Game.Click("Help");
		// The main menu was loaded before the handler was added, so it sends no signal here. The
		// second Help visit sends HelpLoad but no second FirstLoad.
		Assert.Equal(new[] { "s__HelpLoad", "s__HelpFirstLoad", "s__MainMenuLoad", "s__HelpLoad" },
			signals.FindAll(s => s.StartsWith("s__")).ToArray());
	}
}

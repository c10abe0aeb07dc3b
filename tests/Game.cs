using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as the host does, in a fresh engine, and plays it by the host's commands.</summary>
public static class Game
{
	/// <summary>A seed given makes the new engine's random draws repeatable (STUB_RANDOM_SEED, as a person sets it).</summary>
	public static void Start(string scene = null, string language = "english", string seed = null)
	{
		string unseeded = Environment.GetEnvironmentVariable("STUB_RANDOM_SEED");
		Environment.SetEnvironmentVariable("STUB_STEAM_LANGUAGE", language);
		if (seed != null) Environment.SetEnvironmentVariable("STUB_RANDOM_SEED", seed);
		Engine.Reset();
		Environment.SetEnvironmentVariable("STUB_RANDOM_SEED", unseeded);
		Scenes.Register();
		Engine.Start(scene);
		Engine.Run(scene == null ? Host.boot : Host.settle);
	}

	/// <summary>Index of the first control of the last GUI pass whose text is that, or -1.</summary>
	public static int Find(string text)
	{
		return GUI.controls.FindIndex(c => c.text == text);
	}

	public static GUI.Control Control(string text)
	{
		int index = Find(text);
		Assert.True(index >= 0, "no control \"" + text + "\" in\n" + Host.Screen());
		return GUI.controls[index];
	}

	public static void Click(string text)
	{
		Control(text);
		Assert.True(Host.Command("click " + Find(text)));
	}

	public static void Do(string command)
	{
		Assert.True(Host.Command(command));
	}

	/// <summary>What the Debug log writes while the action runs.</summary>
	public static string Log(Action action)
	{
		TextWriter old = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try { action(); }
		finally { Console.SetError(old); }
		return log.ToString();
	}

	public static string scene
	{
		get { return Application.loadedLevelName; }
	}
}

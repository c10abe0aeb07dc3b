// The start: plays the engine's part. Loads scene 0 of the build order (or the named scene) and
// reads typed commands, one a line, printing the screen after each.
using System;
using System.Globalization;
using UnityEngine;

public static class Host
{
	/// <summary>Game time that each command lets pass after it is applied.</summary>
	public const float settle = 1.5f;
	/// <summary>Game time let pass at the start, enough for the boot scenes to reach the menu.</summary>
	public const float boot = 5f;
	/// <summary>The one scene that opens by name, as in the editor: the item hunt, which no menu reaches. The campaign
	/// begins at the menu, behind its demo check.</summary>
	public const string itemHunt = "Interior";

	public static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] != itemHunt)
		{
			Console.WriteLine("The scene argument opens the item hunt: " + itemHunt);
			return;
		}
		Scenes.Register();
		Engine.Start(args.Length > 0 ? args[0] : null);
		Engine.Run(boot);
		Console.WriteLine(Screen());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				if (!Command(line)) Console.WriteLine("commands: show, wait S, click N, hold N, mouse X Y, release, hit NAME, type N TEXT, key NAME, quit");
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			if (!Engine.quit) Console.WriteLine(Screen());
		}
	}

	/// <summary>Applies one typed command and lets the game run; false for an unknown one.</summary>
	public static bool Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		switch (words[0])
		{
			case "show": return true;
			case "quit": Engine.quit = true; return true;
			case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return true;
			case "click": GUI.Click(int.Parse(words[1])); break;
			case "hold": GUI.Hold(int.Parse(words[1])); Input.PressMouse(0); break;
			case "release": GUI.Release(); Input.ReleaseMouse(0); break;
			case "mouse":
				// The screen's coordinates, as printed (y from the top); the engine counts y from the bottom.
				Input.SetMousePosition(new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), UnityEngine.Screen.height - float.Parse(words[2], CultureInfo.InvariantCulture), 0));
				break;
			case "hit":
				Physics.hitName = line.Trim().Substring(4).Trim();
				Input.PressMouse(0);
				Engine.Step();
				Input.ReleaseMouse(0);
				Engine.Step();
				Physics.hitName = null;
				break;
			case "type": GUI.Type(int.Parse(words[1]), words.Length > 2 ? words[2] : ""); break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
			default: return false;
		}
		Engine.Run(settle);
		return true;
	}

	/// <summary>The scene's name and the numbered controls of the last GUI pass.</summary>
	public static string Screen()
	{
		System.Text.StringBuilder text = new System.Text.StringBuilder("== " + Application.loadedLevelName + " ==\n");
		for (int i = 0; i < GUI.controls.Count; i++)
		{
			GUI.Control c = GUI.controls[i];
			if (c.kind == "Texture" && string.IsNullOrEmpty(c.text)) continue;
			text.AppendFormat(CultureInfo.InvariantCulture, "{0,3} {1}{2} \"{3}\" ({4:0},{5:0} {6:0}x{7:0})\n", i, c.kind, c.enabled ? "" : " (disabled)",
				(c.text ?? "").Replace("\n", " | "), c.rect.x, c.rect.y, c.rect.width, c.rect.height);
		}
		return text.ToString();
	}
}

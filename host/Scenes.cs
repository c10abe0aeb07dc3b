// The scene table: the build order, and for each scene the objects and components it holds with the
// few field values without which the code cannot run, read from Scenes.json as Unity's scene files
// would give them: { "Scene": { "Object": { "Component": { "field": value } } } }. A value "@path" stands
// for the prefab Resources/path.json placed there (an object's components, or one component's fields).
using System;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Scenes
{
	static readonly JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

	public static void Register()
	{
		// The game's script assembly, where the scene table's component types are looked up.
		System.Reflection.Assembly.Load("Program");
		using (JsonDocument table = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Scenes.json")), options))
		{
			foreach (JsonProperty scene in table.RootElement.EnumerateObject())
			{
				string objects = Regex.Replace(scene.Value.GetRawText(), "\"@([^\"]+)\"",
					m => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", m.Groups[1].Value + ".json")));
				Engine.AddScene(scene.Name, () => Build(objects));
			}
		}
	}

	static void Build(string objects)
	{
		using (JsonDocument scene = JsonDocument.Parse(objects, options))
		{
			foreach (JsonProperty o in scene.RootElement.EnumerateObject())
				Engine.Fill(new GameObject(o.Name), o.Value.GetRawText());
		}
	}
}

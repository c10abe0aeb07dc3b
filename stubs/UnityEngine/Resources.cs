// Part of the stand-in for the Unity engine: Resources.Load over the plain-text Resources/ folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Loads Resources/&lt;path&gt;: a component type gives a prefab (a GameObject outside the scene) holding that
	/// component, filled from &lt;path&gt;.json; an untyped load gives a GameObject prefab whose JSON keys are component
	/// type names; a TextAsset reads &lt;path&gt;.txt (or .xml/.html/.json); these are null without their file, as the
	/// engine answers. Other assets are blank placeholders named after the path (filled from &lt;path&gt;.json when it
	/// exists). Results are cached per path.
	/// </summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".xml", ".html", ".json" };

		static string Root
		{
			get
			{
				string root = Path.Combine(AppContext.BaseDirectory, "Resources");
				return Directory.Exists(root) ? root : Path.Combine(Directory.GetCurrentDirectory(), "Resources");
			}
		}

		internal static bool Exists(string path) { return File.Exists(Path.Combine(Root, path + ".json")); }

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(Texture)) systemTypeInstance = typeof(Texture2D);
			string key = systemTypeInstance.FullName + ":" + path;
			if (cache.TryGetValue(key, out Object cached) && cached) return cached;
			Object loaded = Create(path, systemTypeInstance);
			if (loaded != null) cache[key] = loaded;
			return loaded;
		}

		static Object Create(string path, Type type)
		{
			string file = Path.Combine(Root, path);
			string json = File.Exists(file + ".json") ? File.ReadAllText(file + ".json") : null;
			string name = Path.GetFileName(path);
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (json == null) return null;
				Component c = new GameObject(name, true).AddComponent(type);
				if (c != null) Serializer.Fill(c, json, path);
				return c;
			}
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				if (json == null) return null;
				GameObject go = new GameObject(name, true);
				Serializer.Fill(go, json, path);
				return go;
			}
			if (type == typeof(TextAsset))
			{
				TextAsset text = new TextAsset { name = name };
				foreach (string ext in textExtensions)
					if (File.Exists(file + ext)) { text.content = File.ReadAllText(file + ext); return text; }
				return null;
			}
			if (!typeof(Object).IsAssignableFrom(type)) return null;
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			if (json != null) Serializer.Fill(asset, json, path);
			return asset;
		}
	}
}

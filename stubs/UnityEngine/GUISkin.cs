// Part of the stand-in for the Unity engine: a set of GUI styles (Unity's GUISkin); kept as state.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : ScriptableObject
	{
		public GUIStyle box = Named("box", true);
		public GUIStyle button = Named("button", false);
		public GUIStyle label = Named("label", true);
		public GUIStyle window = Named("window", false);
		public GUIStyle[] customStyles = new GUIStyle[0];

		readonly HashSet<string> warned = new HashSet<string>();

		static GUIStyle Named(string name, bool wordWrap) { return new GUIStyle { name = name, wordWrap = wordWrap }; }

		/// <summary>The custom style of that name (case-insensitive); a missing one is warned about once and replaced by an empty style.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			if (customStyles != null)
				foreach (GUIStyle s in customStyles)
					if (s != null && string.Equals(s.name, styleName, System.StringComparison.OrdinalIgnoreCase)) return s;
			if (warned.Add(styleName)) Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
			return new GUIStyle { name = styleName };
		}
	}
}

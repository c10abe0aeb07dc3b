// Part of the stand-in for the Unity engine: a set of layers as a bit mask (Unity's LayerMask).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		static readonly string[] builtinNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		/// <summary>The built-in layer names; user layers have no names in the stand-in (empty, as an unnamed layer).</summary>
		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < builtinNames.Length ? builtinNames[layer] : "";
		}
	}
}

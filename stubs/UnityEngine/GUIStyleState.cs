// Part of the stand-in for the Unity engine: the look of a style in one state (Unity's GUIStyleState).
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;

		internal GUIStyleState Copy() { return (GUIStyleState)MemberwiseClone(); }
	}
}

// Part of the stand-in for the Unity engine: a screen mode.
namespace UnityEngine
{
	/// <summary>A screen mode.</summary>
	public struct Resolution
	{
		public int width;
		public int height;
	}
}

// Part of the stand-in for the Unity engine: a 2D image (a blank placeholder for missing art).
namespace UnityEngine
{
	/// <summary>A 2D image; only its name and size are kept.</summary>
	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}

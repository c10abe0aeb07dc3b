// Part of the stand-in for the Unity engine: an image drawn into; nothing is drawn here.
namespace UnityEngine
{
	/// <summary>A render target; only its size is kept.</summary>
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}
}

// Part of the stand-in for the Unity engine: an image; nothing is drawn, only its state is kept.
namespace UnityEngine
{
	/// <summary>An image's size and settings; missing art is a blank placeholder.</summary>
	public class Texture : Object
	{
		public virtual int width { get; set; } = 64;
		public virtual int height { get; set; } = 64;
		public TextureWrapMode wrapMode;
	}
}

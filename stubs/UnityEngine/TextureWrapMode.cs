// Part of the stand-in for the Unity engine: how a texture repeats (Unity's TextureWrapMode).
namespace UnityEngine
{
	public enum TextureWrapMode { Repeat = 0 }
}

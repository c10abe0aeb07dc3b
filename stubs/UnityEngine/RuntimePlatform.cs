// Part of the stand-in for the Unity engine: the platforms the game checks for.
namespace UnityEngine
{
	/// <summary>The platform the player runs on.</summary>
	public enum RuntimePlatform
	{
		OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android
	}
}

// Part of the stand-in for the Unity engine: key codes (Unity's KeyCode, same values), the keys the game checks.
namespace UnityEngine
{
	public enum KeyCode
	{
		Return = 13, Escape = 27, Space = 32, KeypadEnter = 271
	}
}

// Part of the stand-in for the Unity engine: base of the values a coroutine yields.
namespace UnityEngine
{
	/// <summary>Base of the values a coroutine can yield to wait.</summary>
	public class YieldInstruction
	{
	}
}

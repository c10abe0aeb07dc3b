// Part of the stand-in for the Unity engine: waits until the end of the current frame.
namespace UnityEngine
{
	/// <summary>Yielded by a coroutine: resumes after this frame's OnGUI pass.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}

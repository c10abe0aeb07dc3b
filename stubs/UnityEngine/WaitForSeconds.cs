// Part of the stand-in for the Unity engine: waits that many seconds of game time.
namespace UnityEngine
{
	/// <summary>Yielded by a coroutine: resumes once that many seconds of scaled game time have passed.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}

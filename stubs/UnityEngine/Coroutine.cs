// Part of the stand-in for the Unity engine: a running coroutine, which can be yielded to wait for its end.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object waitingOn;        // what the routine last yielded
		internal int yieldFrame;
		internal float resumeAt;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
	}
}

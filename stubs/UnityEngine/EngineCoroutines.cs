// Part of the stand-in for the Unity engine: Engine's coroutines and delayed calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float at;
			public int frame = Time.frameCount;
		}

		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		/// <summary>Runs the routine to its first yield now; it then resumes in the frame loop.</summary>
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			// A null routine is logged as an error and gives null here, where Unity's
			// StartCoroutine throws a NullReferenceException instead.
			if (routine == null) { Debug.LogError("StartCoroutine: the routine is null.", mb); return null; }
			if (!Live(mb))
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!", mb);
				return null;
			}
			Coroutine co = new Coroutine { owner = mb, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)mb && (methodName == null || co.methodName == methodName))
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		static void Advance(Coroutine co)
		{
			if (co.done) return;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (co.done) return;   // stopped from inside
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				foreach (Coroutine waiter in co.waiters.ToArray())
					if (waiter.waitingOn == co) Advance(waiter);
				co.waiters.Clear();
				return;
			}
			co.waitingOn = co.routine.Current;
			co.yieldFrame = Time.frameCount;
			if (co.waitingOn is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
			else if (co.waitingOn is Coroutine nested && !nested.done) nested.waiters.Add(co);
		}

		/// <summary>Resumes the coroutines whose wait is over (endOfFrame: those that yielded WaitForEndOfFrame).</summary>
		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				object w = co.waitingOn;
				if (co.done || (w is WaitForEndOfFrame) != endOfFrame) continue;
				if (!Live(co.owner)) { co.done = true; coroutines.Remove(co); continue; }
				bool ready;
				if (endOfFrame) ready = true;
				else if (co.yieldFrame >= Time.frameCount) ready = false;
				else if (w is WaitForSeconds) ready = Time.time + 1e-4f >= co.resumeAt;
				else if (w is Coroutine nested) ready = nested.done;
				else if (w is WWW www) ready = www.isDone;
				else ready = true;
				// A yielded WaitForFixedUpdate reaches the last case and resumes after Update,
				// whereas Unity resumes it after FixedUpdate, which Step never sends.
				if (ready && co.waitingOn == w) Advance(co);
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.frame >= Time.frameCount || Time.time + 1e-4f < i.at || !invokes.Remove(i)) continue;
				if (i.target) Call(i.target, i.method, null, true);
			}
		}
	}
}

/*
 * Random predicate: Random.value*100 at most chance passes, so 25 passes about a quarter of runs
 * and 100 always passes.
 */
using System;
using Dialogue;
using UnityEngine;

namespace Dialogue {
	public class P_PCT : IScriptCommand
	{
		private float chance;
		
		public P_PCT(float c)
		{
			chance = c;
		}
		
		public bool Run(Conversation state)
		{
			return UnityEngine.Random.value * 100f <= chance;
		}
		
		public override string ToString()
		{
			return string.Format("{0}%\n", chance);
		}
	}
}

/*
 * Plays an animation whose name is read from a conversation variable at run time; a null or empty
 * value only logs a warning, and Run returns true either way.
 */
using UnityEngine;
using Dialogue;

namespace Dialogue {
	public class Cmd_ANIMATE_var : IScriptCommand
	{
		private string varName;
		
		public Cmd_ANIMATE_var(string v)
		{
			varName = v;
		}

		public bool Run(Conversation state)
		{
			string anim = state.GetVariable<string>(varName);
			
			if (!string.IsNullOrEmpty(anim)) {
				state.PlayAnimation(anim);
			} else {
				Debug.LogWarning(string.Format("No animation name stored in variable '{0}'. Did you mean ANIMATE ${0} instead?", varName));
			}
			
			return true;
		}
		
		public override string ToString()
		{
			return string.Format("ANIMATE {0} // ANIMATE variable\n", varName);
		}
	}
}

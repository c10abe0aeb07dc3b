/*
 * Runs the wrapped command only while its flag variable reads 0, setting it to 1 first, so repeat
 * runs skip it and return true.
 */
using UnityEngine;
using Dialogue;

namespace Dialogue {
	public class Cmd_ONCE : IScriptCommand
	{
		private IScriptCommand command;
		private string varName;
		
		public Cmd_ONCE(IScriptCommand c, string v)
		{
			command = c;
			varName = v;
		}

		public bool Run(Conversation state)
		{
			if (state.GetVariable<float>(varName) == 0)
			{
				state.AssignVariable(varName, 1f);
				return command.Run(state);
			}
			else
			{
				return true;
			}
		}
		
		public override string ToString()
		{
			return string.Format("{0}\t\t\tONCE {1}\n", command, varName);
		}
	}
}

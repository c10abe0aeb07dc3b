/*
 * Runs the command only when there is no predicate or the predicate's Run returns true, passing on
 * the command's result; a false predicate skips it and returns true.
 */
using UnityEngine;
using Dialogue;

namespace Dialogue {
	public class Cmd_IF : IScriptCommand
	{
		private IScriptCommand command;
		private IScriptCommand predicate;
		
		public Cmd_IF(IScriptCommand c)
		{
			command = c;
			predicate = null;
		}
		
		public Cmd_IF(IScriptCommand c, IScriptCommand p)
		{
			command = c;
			predicate = p;
		}

		public bool Run(Conversation state)
		{
			if (predicate == null || predicate.Run(state)) {
				return command.Run(state);
			}
			
			return true;
		}
		
		public override string ToString()
		{
			if (predicate == null) {
				return command.ToString();
			}
			
			return string.Format("{0}\t\tIF {1}", command.ToString(), predicate.ToString());
		}
	}
}

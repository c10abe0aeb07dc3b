/*
 * Negates the wrapped predicate's result; ToString prefixes it with NOT.
 */
using Dialogue;

namespace Dialogue {
	public class P_NOT : IScriptCommand
	{
		IScriptCommand predicate;
		
		public P_NOT(IScriptCommand p)
		{
			predicate = p;
		}
		
		public bool Run(Conversation state)
		{
			return !predicate.Run(state);
		}
		
		public override string ToString()
		{
			return string.Format("NOT {0}", predicate.ToString());
		}
	}
}

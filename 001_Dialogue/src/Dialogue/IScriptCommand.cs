using Dialogue;

namespace Dialogue {
	/// <summary>
	/// One parsed command or predicate of a script. For a command, true means "go on with the
	/// script"; for a predicate, true means it holds.
	/// </summary>
	public interface IScriptCommand
	{
		bool Run(Conversation state);
	}
}

namespace Dialogue.Tree
{

	/// <summary>
	/// Ends the conversation (no next card) and stops the script.
	/// </summary>
	public class Cmd_END : IScriptCommand
	{
		public Cmd_END ()
		{
		}

		public bool Run (Dialogue.Conversation state)
		{
			((Conversation)state).next = string.Empty;

			return false;
		}

		public override string ToString ()
		{
			return "END\n";
		}
	}

}

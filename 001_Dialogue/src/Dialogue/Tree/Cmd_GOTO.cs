namespace Dialogue.Tree
{

	/// <summary>
	/// Makes the named card the next one and stops the script, so the first jump that runs wins.
	/// </summary>
	public class Cmd_GOTO : IScriptCommand
	{
		private string card;

		public Cmd_GOTO (string c)
		{
			card = c;
		}

		public bool Run (Dialogue.Conversation state)
		{
			((Conversation)state).next = card;

			return false;
		}

		public override string ToString ()
		{
			return string.Format ("GOTO #{0}\n", card);
		}
	}

}

using UnityEngine;

namespace Dialogue.Tree
{

	/// <summary>
	/// The action parser of a tree conversation: the commands of every script plus the card flow,
	/// GOTO #card and END, which only a tree conversation can run.
	/// </summary>
	public class ActionParser : Dialogue.ActionParser
	{
		public ActionParser ()
		{
		}

		public ActionParser (string scriptText, string owner) : base(scriptText, owner)
		{
		}

		protected override IScriptCommand ParseCommand (Token first)
		{
			switch (first.id) {
			case TokId.Goto:
				Token card = nextToken;
				if (card.id != TokId.Card) {
					return Error ("GOTO needs a #card, not " + card, card);
				}
				return new Cmd_GOTO (card.stringval);
			case TokId.End:
				return new Cmd_END ();
			default:
				return base.ParseCommand (first);
			}
		}
	}

}

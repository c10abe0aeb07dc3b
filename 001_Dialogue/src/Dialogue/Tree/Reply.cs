/*
 * Reply text with conditions parsed as in ConditionalText, plus an action that Card.SelectReply
 * runs; action may be null.
 */
namespace Dialogue.Tree
{

	public class Reply : ConditionalText
	{

		public ActionParser action;
	
		public Reply (string inText, ActionParser inAction) : base (inText)
		{
			action = inAction;
		}
	}

}

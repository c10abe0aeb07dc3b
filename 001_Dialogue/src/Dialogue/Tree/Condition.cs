/*
 * Parses condition text made of IF expressions into operands, using the tokenizer state,
 * scriptText and ParsePExpression inherited from ActionParser.
 */
using UnityEngine;
using System.Collections;

namespace Dialogue.Tree
{

	public class Condition : ActionParser
	{
	
		public Condition (string textToParse)
		{
			scriptText = textToParse;
			ParseConditions ();
		}
	
		// conditions	:	if*
		protected void ParseConditions ()
		{
			operands = new ArrayList ();
	
			// Only Eof ends the loop; tokenizer errors and unexpected tokens are logged and
			// parsing moves on.
			while (true) {
				Token nt = nextToken;
	
				switch (nt.id) {
				case TokId.If:
					operands.Add (ParsePExpression (null, nt));
					break;
				case TokId.Eof:
					return;
	
				case TokId.Error:
					Debug.LogError ("Tokenizer error: " + nt.stringval);
					break;
				default:
					Debug.LogError ("Unexpected token: " + nt);
					break;
				}
			}
		}
	
		public override string ToString ()
		{
			return scriptText;
		}
	}

}

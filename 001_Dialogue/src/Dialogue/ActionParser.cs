using System.Collections;
using System.Globalization;
using UnityEngine;
using Dialogue;

namespace Dialogue {
	/// <summary>
	/// Parses a script into commands, one statement a line, and runs them in order; a statement is
	/// a command with any number of "IF predicate" and "ONCE variable" after it. A bare word is a
	/// variable, $word a string constant, #word a card, a number a float, and // starts a comment.
	/// A statement with an error is reported with its owner and left out.
	/// </summary>
	public class ActionParser {
		/// <summary>
		/// Leaves the text empty; a subclass sets scriptText and parses it itself.
		/// </summary>
		public ActionParser() {}

		/// <summary>
		/// The owner names where the script comes from in error reports, e.g. "[card,reply,agent]".
		/// </summary>
		public ActionParser(string scriptText, string owner)
		{
			this.owner = owner;
			this.scriptText = scriptText;
			Parse();
		}

		protected string owner;
		protected ArrayList operands = new ArrayList();
		private string m_ScriptText = string.Empty;
		private int position;
		private Token pushedBack;

		private static Hashtable keywords = new Hashtable() {
			{ "IF", TokId.If }, { "ONCE", TokId.Once }, { "NOT", TokId.Not }, { "AND", TokId.And },
			{ "GOTO", TokId.Goto }, { "END", TokId.End },
			{ "ANIMATE", TokId.Animate }, { "EMOTION", TokId.Emotion }, { "SIGNAL", TokId.Signal },
			{ "EQ", TokId.Compare }, { "NE", TokId.Compare }, { "LT", TokId.Compare },
			{ "LE", TokId.Compare }, { "GT", TokId.Compare }, { "GE", TokId.Compare }
		};

		/// <summary>
		/// Setting the text starts the tokenizer again at its beginning.
		/// </summary>
		protected string scriptText {
			get { return m_ScriptText; }
			set {
				m_ScriptText = value ?? string.Empty;
				position = 0;
				pushedBack = null;
			}
		}

		public string originalText {
			get { return m_ScriptText; }
		}

		/// <summary>
		/// Runs the commands in order and stops at the first that returns false (a jump, or a
		/// predicate that fails); true when all went on. A condition that had an error holds none
		/// (null) in its place, which is not run.
		/// </summary>
		public bool Run(Conversation state)
		{
			foreach (IScriptCommand command in operands) {
				if (command != null && !command.Run(state)) {
					return false;
				}
			}
			return true;
		}

		// script	:	(statement? newline)* eof
		protected void Parse()
		{
			operands = new ArrayList();

			while (true) {
				Token nt = nextToken;

				if (nt.id == TokId.Eof) {
					return;
				} else if (nt.id != TokId.Newline) {
					IScriptCommand command = ParseStatement(nt);
					if (command != null) {
						operands.Add(command);
					} else {
						SkipLine();
					}
				}
			}
		}

		// statement	:	command (IF pexpression | ONCE variable)*
		protected IScriptCommand ParseStatement(Token first)
		{
			IScriptCommand command = ParseCommand(first);

			while (command != null) {
				Token nt = nextToken;

				switch (nt.id) {
				case TokId.If:
					command = ParsePExpression(command, nt);
					break;
				case TokId.Once:
					Token flag = nextToken;
					if (flag.id != TokId.Identifier) {
						return Error("ONCE needs a variable name, not " + flag, flag);
					}
					command = new Cmd_ONCE(command, flag.stringval);
					break;
				case TokId.Newline:
				case TokId.Eof:
					pushedBack = nt;
					return command;
				default:
					return Error("Unexpected " + nt, nt);
				}
			}

			return null;
		}

		/// <summary>
		/// The commands of every script; a subclass adds its own and hands the rest on.
		/// </summary>
		protected virtual IScriptCommand ParseCommand(Token first)
		{
			switch (first.id) {
			case TokId.Animate:
			case TokId.Emotion:
			case TokId.Signal:
				Token arg = nextToken;
				bool constant = arg.id == TokId.String;
				if (!constant && arg.id != TokId.Identifier) {
					return Error(first.stringval + " needs a $name or a variable, not " + arg, arg);
				}
				if (first.id == TokId.Animate) {
					return constant ? (IScriptCommand)new Cmd_ANIMATE(arg.stringval) : new Cmd_ANIMATE_var(arg.stringval);
				} else if (first.id == TokId.Emotion) {
					return constant ? (IScriptCommand)new Cmd_EMOTION(arg.stringval) : new Cmd_EMOTION_var(arg.stringval);
				}
				return constant ? (IScriptCommand)new Cmd_SIGNAL(arg.stringval) : new Cmd_SIGNAL_var(arg.stringval);
			default:
				return Error("Unknown command " + first, first);
			}
		}

		/// <summary>
		/// Parses the predicate after an IF: terms joined by AND. Without a command it returns the
		/// predicate itself, otherwise the command guarded by it; null after an error.
		/// </summary>
		// pexpression	:	predicate (AND predicate)*
		protected IScriptCommand ParsePExpression(IScriptCommand cmd, Token ifToken)
		{
			IScriptCommand predicate = ParsePredicate(ifToken);

			while (predicate != null) {
				Token nt = nextToken;
				if (nt.id != TokId.And) {
					pushedBack = nt;
					break;
				}
				IScriptCommand right = ParsePredicate(nt);
				predicate = right != null ? new P_AND(predicate, right) : null;
			}

			if (predicate == null || cmd == null) {
				return predicate;
			}
			return new Cmd_IF(cmd, predicate);
		}

		// predicate	:	NOT predicate | (EQ|NE|LT|LE|GT|GE) variable , (number|$string|variable) | number %
		protected IScriptCommand ParsePredicate(Token after)
		{
			Token nt = nextToken;

			switch (nt.id) {
			case TokId.Not:
				IScriptCommand negated = ParsePredicate(nt);
				return negated != null ? new P_NOT(negated) : null;
			case TokId.Compare:
				Token variable = nextToken;
				if (variable.id != TokId.Identifier) {
					return Error(nt.stringval + " needs a variable, not " + variable, variable);
				}
				Token comma = nextToken;
				if (comma.id != TokId.Comma) {
					return Error("Expected ',' after " + nt.stringval + " " + variable.stringval + ", not " + comma, comma);
				}
				Token value = nextToken;
				switch (value.id) {
				case TokId.Number:
					return new P_CMP(variable.stringval, value.numval, nt.stringval);
				case TokId.String:
					return new P_CMP(variable.stringval, value.stringval, nt.stringval);
				case TokId.Identifier:
					return new P_CMP_var(variable.stringval, value.stringval, nt.stringval);
				}
				return Error(nt.stringval + " needs a number, $string or variable to compare with, not " + value, value);
			case TokId.Number:
				Token percent = nextToken;
				if (percent.id != TokId.Percent) {
					return Error("Expected '%' after " + nt.stringval + ", not " + percent, percent);
				}
				return new P_PCT(nt.numval);
			}

			return Error("Expected a condition after " + after.stringval + ", not " + nt, nt);
		}

		/// <summary>
		/// Reports a syntax error with the owner and the script; the token that ends the line is
		/// kept for the caller.
		/// </summary>
		protected IScriptCommand Error(string message, Token at)
		{
			Debug.LogError(string.Format("Script error in {0}: {1} (script: \"{2}\")", owner != null && owner != string.Empty ? owner : "condition", message, originalText.Trim()));
			if (at.id == TokId.Newline || at.id == TokId.Eof) {
				pushedBack = at;
			}
			return null;
		}

		protected void SkipLine()
		{
			Token nt = nextToken;
			while (nt.id != TokId.Newline && nt.id != TokId.Eof) {
				nt = nextToken;
			}
			pushedBack = nt.id == TokId.Eof ? nt : null;
		}

		/// <summary>
		/// Reads the next token of scriptText; at the end it gives Eof again and again.
		/// </summary>
		protected Token nextToken {
			get {
				if (pushedBack != null) {
					Token t = pushedBack;
					pushedBack = null;
					return t;
				}

				string s = m_ScriptText;
				while (position < s.Length) {
					char c = s [position];
					if (c == '/' && position + 1 < s.Length && s [position + 1] == '/') {
						while (position < s.Length && s [position] != '\n' && s [position] != '\r') {
							position++;
						}
					} else if (c == '\n' || c == '\r') {
						position++;
						return new Token(TokId.Newline, "newline");
					} else if (char.IsWhiteSpace(c)) {
						position++;
					} else {
						break;
					}
				}
				if (position >= s.Length) {
					return new Token(TokId.Eof, "end of script");
				}

				char first = s [position];
				int start = position;
				if (first == ',') {
					position++;
					return new Token(TokId.Comma, ",");
				} else if (first == '%') {
					position++;
					return new Token(TokId.Percent, "%");
				} else if (first == '$' || first == '#') {
					position++;
					while (position < s.Length && !char.IsWhiteSpace(s [position]) && s [position] != ',') {
						position++;
					}
					string name = s.Substring(start + 1, position - start - 1);
					if (name == string.Empty) {
						return new Token(TokId.Error, first + " without a name");
					}
					return new Token(first == '$' ? TokId.String : TokId.Card, name);
				} else if (char.IsDigit(first) || ((first == '-' || first == '.') && position + 1 < s.Length && (char.IsDigit(s [position + 1]) || s [position + 1] == '.'))) {
					position++;
					while (position < s.Length && (char.IsDigit(s [position]) || s [position] == '.')) {
						position++;
					}
					string number = s.Substring(start, position - start);
					float value;
					if (!float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
						return new Token(TokId.Error, "bad number " + number);
					}
					Token t = new Token(TokId.Number, number);
					t.numval = value;
					return t;
				} else if (char.IsLetter(first) || first == '_') {
					while (position < s.Length && (char.IsLetterOrDigit(s [position]) || s [position] == '_' || s [position] == '.')) {
						position++;
					}
					string word = s.Substring(start, position - start);
					if (keywords.ContainsKey(word)) {
						return new Token((TokId)keywords [word], word);
					}
					return new Token(TokId.Identifier, word);
				}

				position++;
				return new Token(TokId.Error, "unexpected character '" + first + "'");
			}
		}

		/// <summary>
		/// The parsed commands in script form, one a line.
		/// </summary>
		public override string ToString()
		{
			string retval = string.Empty;
			foreach (IScriptCommand command in operands) {
				retval += command.ToString().TrimEnd() + "\n";
			}
			return retval;
		}
	}
}

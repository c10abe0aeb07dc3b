/*
 * Wraps a piece of text with an optional Condition and an optional id. The text counts only when
 * the condition is absent or runs true.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

namespace Dialogue.Tree
{
	public class ConditionalText
	{

		protected string _text;
		protected Condition predicate;
		protected string _guid = "NoID";

		public ConditionalText (string t, Condition p)
		{
			this.text = t;
			this.predicate = p;
		}

		private static Regex reCondition = new Regex (@"@(?<condition>[^:]*):", RegexOptions.IgnoreCase | RegexOptions.Compiled);
		private static Regex reID = new Regex (@"<id>(?<id>.*)</id>", RegexOptions.IgnoreCase | RegexOptions.Compiled);

		public ConditionalText (string t) : this(t, null)
		{

			string condition = string.Empty;

			while (true) {
				Match m = reCondition.Match (text);
				if (m.Success) {
					condition += ' ' + m.Groups ["condition"].Value;
					text = reCondition.Replace (text, string.Empty, 1);
				} else {
					break;
				}
			}

			if (condition != string.Empty) {
				this.predicate = new Condition (condition);
			} else {
				this.predicate = null;
			}
		}

		public string text {
			get { return _text; }
			// The greedy .* takes everything from the first <id> to the last </id> on a line as
			// the id. That tag block is cut out and the rest trimmed with Utilities.Trim, while
			// untagged text is stored unchanged.
			protected set {
				// Extract text from certain HTML tags and save in private variable
				Match m = reID.Match (value);
				if (m.Success) {
					guid = Utilities.Trim (m.Groups ["id"].ToString ());
					_text = Utilities.Trim (value.Replace ("<id>" + m.Groups ["id"].ToString () + "</id>", string.Empty));
				} else {
					// ordinary text (no ID) -- add as-is
					_text = value;
				}
			}
		}
	
		public string conditionText {
			// Rebuilds the "@cond: " prefix form from the predicate's original text, or gives
			// empty text when there is no predicate.
			get { return predicate != null ? "@" + predicate.originalText.Trim () + ": " : string.Empty; }
		}

		public string guid {
			get { return _guid; }
			protected set { _guid = value; }
		}
	
		/// <summary>
		/// Like PredicateIsTrue but returns the text itself, with string.Empty standing in for a
		/// failed condition.
		/// </summary>
		public string GetText (Conversation state)
		{
			if (predicate == null || predicate.Run (state)) {
				// Condition is either missing or executed successfully; either way we return a non-null value here.
				return text;
			} else {
				return string.Empty;
			}
		}

		public bool PredicateIsTrue (Conversation state)
		{
			if (predicate == null) {
				return true;
			} else {
				return predicate.Run (state);
			}
		}

		public override string ToString ()
		{
			return string.Format ("{0} (condition: {1}) ", text, predicate);
		}
	}

}

/*
 * Holds one parsed card of a tree conversation, with its question variants and its replies. Both
 * are filtered on each read by running their predicates against the owning Conversation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dialogue.Tree
{
	public class Card
	{
		public string name;
		private Conversation state;
		private ConditionalText[] m_Questions;
		private Reply[] m_Replies;

		public Card (Conversation state, string name, ArrayList question, ArrayList replies)
		{
			this.state = state;
			this.name = name;
			this.m_Questions = (ConditionalText[])question.ToArray (typeof(ConditionalText));
			this.m_Replies = (Reply[])replies.ToArray (typeof(Reply));
		}

		/// <summary>
		/// This is evaluated on every read, so it follows the current state. The first matching
		/// question in declaration order wins; if none match, it logs a warning and returns an
		/// empty, unconditioned ConditionalText.
		/// </summary>
		public ConditionalText question {
			get {
				// Return the first question that has a valid predicate associated with it
				foreach (ConditionalText t in this.m_Questions) {
					if (t.PredicateIsTrue (state)) {
						return t;
					}
				}

				Debug.LogWarning ("No valid question found");
				return new ConditionalText (string.Empty, null);
			}
		}

		public List<Reply> validReplies {
			get {
				List<Reply> retval = new List<Reply> ();

				foreach (Reply t in this.m_Replies) {
					if (t.PredicateIsTrue (state)) {
						retval.Add (t);
					}
				}

				return retval;
			}
		}

		public ConditionalText[] questions {
			get {
				return this.m_Questions;
			}
		}

		public Reply[] replies {
			get {
				return this.m_Replies;
			}
		}

		/// <summary>
		/// i indexes the filtered list from validReplies, not the raw replies array. That list is
		/// rebuilt on each access, so every predicate runs again for each of the two reads here.
		/// </summary>
		public void SelectReply (int i)
		{
			if (validReplies [i].action != null) {
				validReplies [i].action.Run (state);
			}
		}
	}

}

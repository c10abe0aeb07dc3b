/*
 * Builds a dialogue tree from an XHTML script. Each h1 starts a card named by its heading, each h2
 * is a reply, a pre sets the action for the pending reply, and other elements or text nodes become
 * question fragments. Cards are kept by name in a Hashtable, and the next field chooses which card
 * Run yields. Run clears next before yielding, so the loop stops unless next is set again while
 * the card is out. Seen flags live in InfoController variables keyed by card and agent.
 * WriteToDotFile walks the cards to emit a DOT digraph of END and GOTO edges.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml;
using UnityEngine;

namespace Dialogue.Tree
{

	public class Conversation : Dialogue.Conversation
	{

		protected Hashtable cards;
		public string firstCard = string.Empty;
		public string next = string.Empty;
	
		/// <summary>
		/// The script is written into a MemoryStream, flushed and rewound to position 0 so
		/// XmlTextReader reads it from the start.
		/// </summary>
		public Conversation (string scriptContents, ConversationAgent agent) : base(agent)
		{
			this.cards = new Hashtable ();

			MemoryStream stream = new MemoryStream ();
			StreamWriter writer = new StreamWriter (stream);
			writer.Write (scriptContents);
			writer.Flush ();
			stream.Seek (0, SeekOrigin.Begin);

			ParseConversation (stream);
		}

		/// <summary>
		/// Strips leading whitespace and '#' and trailing whitespace, so an h1 whose inner text is
		/// " #Intro " names the card "Intro".
		/// </summary>
		private static Regex reCleanupCardName = new Regex (@"^[\s#]+|\s+$", RegexOptions.IgnoreCase);
		/// <summary>
		/// The greedy .* captures everything between the outermost start and end tags of a
		/// serialized node, and Singleline lets it span lines.
		/// </summary>
		private static Regex reInnerHTML = new Regex (@"^\s*<([^>]+)>(?<innerHTML>.*)</([^>]+)>\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

		/// <summary>
		/// Returns null when next names no stored card.
		/// </summary>
		public Card currentCard {
			get { return this.cards [next] as Card; }
		}
	
		public void SetSeen (string card)
		{
			// The key has the form SEEN_<card> (<agent name>), so equal card names under different
			// agents are tracked apart.
			InfoController.get.SetVariable (string.Format ("SEEN_{0} ({1})", card, agent.name), true);
		}
	
		public bool Seen (string card)
		{
			// An unset variable counts as unseen, so GetVariable is only called for keys that
			// exist.
			return InfoController.get.IsVariableSet (string.Format ("SEEN_{0} ({1})", card, agent.name)) ? InfoController.get.GetVariable<bool> (string.Format ("SEEN_{0} ({1})", card, agent.name)) : false;
		}
	
		public void Rewind ()
		{
			next = firstCard;
		}
	
		/// <summary>
		/// CURRENT is assigned before each yield. SetSeen runs only after the caller resumes, so a
		/// card abandoned while yielded is not marked seen.
		/// </summary>
		public IEnumerator Run ()
		{
			while (next != string.Empty) {
				Card card = this.cards [next] as Card;
				if (card == null) {
					Debug.LogWarning (string.Format ("No card named {0}", next));
					break;
				}
	
				AssignVariable ("CURRENT", next);
				next = string.Empty;

				yield return card;

				SetSeen (card.name);
			}
		}

		/**
		 * A conversation is represented as as sequence of cards.
		 *
		 * Each card is a question/answer pair.
		 *
		 * The question is a string that is parsed as XHTML that
		 * consists of text interleaved with IF constructs.
		 *
		 * Each IF defines a condition text that must evaluate as true in order
		 * to be displayed.
		 *
		 * The condition text is expressed using an expression language.
		 *
		 **/
		private void ParseConversation (Stream s)
		{
			XmlTextReader reader = new XmlTextReader (s);
			reader.WhitespaceHandling = WhitespaceHandling.None;
			// A null resolver keeps external references such as a DTD from being loaded.
			reader.XmlResolver = null;
			string currentCard = string.Empty;
			ArrayList question = new ArrayList ();
			ArrayList replies = new ArrayList ();
			string currentReply = string.Empty;
			ActionParser curAction = null;

			// The first node is read before the loop. Every branch below must advance the reader
			// through Read or WriteNode, or the loop would never end.
			reader.Read ();

			while (!reader.EOF) {

				switch (reader.NodeType) {
				case XmlNodeType.Element:
					if (reader.Name == "html" || reader.Name == "body") {
						// HTML and BODY are containers - make them go away
						reader.Read ();

					} else if (reader.Name == "head") {
						// We skip all stuff in HEAD
						XmlSkipNode (reader);

					} else if (reader.Name == "h1") {
						// Replies and cards are stored only when the next heading or the end of
						// input arrives, so a new h1 flushes the pending reply and the finished
						// card first.
						if (currentReply != string.Empty) {
							replies.Add (new Reply (currentReply, curAction));
							currentReply = string.Empty;
							curAction = null;
						}

						if (currentCard != string.Empty) {
							// Assigning by key means a repeated card name replaces the earlier
							// card.
							cards [currentCard] = new Card (this, currentCard, question, replies);
						}

						question = new ArrayList ();
						replies = new ArrayList ();
	
						currentCard = ParseH1 (reader);
	
						// firstCard is the first h1 in the document, and Rewind returns to it.
						if (firstCard == string.Empty) {
							firstCard = currentCard;
						}

					} else if (reader.Name == "h2") {
						// As in the h1 branch, curAction is reset once a reply is flushed, so a reply
						// without its own pre has no action.
						if (currentReply != string.Empty) {
							replies.Add (new Reply (currentReply, curAction));
							curAction = null;
						}

						currentReply = XmlNodeToInnerHTML (reader);

					} else if (reader.Name == "pre") {
						string courseOfAction = XmlNodeToInnerHTML (reader);
						// The owner tag combines the card name, the number of replies already
						// flushed and the agent name. For example, "[Intro,2,...]" is the third
						// reply of Intro, since the pending reply is not yet counted.
						string actionOwner = string.Format ("[{0},{1},{2}]", currentCard, replies.Count, agent ? agent.name : string.Empty);
						curAction = new ActionParser (courseOfAction, actionOwner);

					} else {
						// Other elements, such as p, are kept as serialized XML, so inline markup
						// and "@cond:" prefixes reach ConditionalText.
						string theXml = XmlNodeToString (reader);

						// remove any remaining <p>-tags
						theXml = Regex.Replace (theXml, @"</?p>", string.Empty);

						question.Add (new ConditionalText (theXml));
					}

					break;

				case XmlNodeType.Text:
					question.Add (new ConditionalText (XmlNodeToString (reader)));
					break;

				// End tags, comments and other node kinds are stepped over one Read at a time.
				default:
					if (reader.Name == "html" || reader.Name == "body") {
						reader.Read ();
					} else {
						reader.Read ();
					}
					break;
				}

			}

			// collect last reply
			if (currentReply != string.Empty) {
				replies.Add (new Reply (currentReply, curAction));
			}

			// collect last card
			if (currentCard != string.Empty) {
				cards [currentCard] = new Card (this, currentCard, question, replies);
			} else {
				Debug.LogWarning ("No cards found in script file");
			}

			// Leaves next pointing at the first card, so Run starts from the top.
			Rewind ();

		}

		public static string ParseH1 (XmlTextReader reader)
		{
			return reCleanupCardName.Replace (XmlNodeToInnerHTML (reader), string.Empty);
		}

		public static string XmlNodeToInnerHTML (XmlTextReader reader)
		{
			// A node that does not match, such as a self-closing <h2/>, logs an error and yields
			// empty text, but the node has still been consumed.
			Match m = reInnerHTML.Match (XmlNodeToString (reader));
			if (m.Success) {
				return m.Groups ["innerHTML"].Value;
			} else {
				Debug.LogError ("Internal error: Could not extract inner contents of node");
				return string.Empty;
			}
		}

		public static string XmlNodeToString (XmlTextReader reader)
		{
			// WriteNode serializes the current node and its subtree and leaves the reader after
			// it. The stream is then rewound and read back as a string.
			MemoryStream sw = new MemoryStream ();
			XmlTextWriter xw = new XmlTextWriter (sw, new UTF8Encoding ());
			xw.WriteNode (reader, true);
			xw.Flush ();

			sw.Seek (0, SeekOrigin.Begin);
			StreamReader sr = new StreamReader (sw);
			return sr.ReadToEnd ();
		}

		public static void XmlSkipNode (XmlTextReader reader)
		{
			// The subtree is written to Stream.Null only to move the reader past it.
			XmlTextWriter xw = new XmlTextWriter (Stream.Null, new UTF8Encoding ());
			xw.WriteNode (reader, true);
			xw.Flush ();
		}
	
		public override string ToString ()
		{
			StringBuilder retval = new StringBuilder ();
			
			foreach (DictionaryEntry d in cards) {
				retval.Append (d.Key.ToString ()).Append (": ").Append (d.Value.ToString ()).Append ("\n");
			}
			
			return retval.ToString ();
		}
	
		public void WriteToDotFile (StreamWriter sw)
		{
			sw.WriteLine ("digraph G {");
			sw.WriteLine ("END [shape=box]");
			// This needs firstCard to name a stored card, since the cast result is dereferenced at
			// once.
			sw.WriteLine (((Card)cards [firstCard]).name + " [shape=box]");
			
			foreach (Card c in cards.Values) {
				if (c != null) {
					WriteCard (c, sw);
				}
			}
			
			sw.WriteLine ("}");
			// Closes the caller's writer, so it cannot be used after this call.
			sw.Close ();
		}
	
		protected void WriteCard (Card card, StreamWriter sw)
		{
			foreach (Reply r in card.replies) {
				// Each line of the action text is checked separately. The part before IF decides
				// whether it is an END or GOTO edge, and the part from IF on becomes the label
				// after the reply's own condition.
				string[] lines = r.action != null ? r.action.originalText.Split ("\n\r".ToCharArray ()) : new string[0];
				string replyCondition = GetReplyConditions (r.conditionText);
				foreach (string line in lines) {
					string action = GetAction (line);
					string conditions = GetConditions (line);
					
					// Store ends
					if (action.StartsWith ("END")) {
						sw.WriteLine (string.Format ("{0} -> {1}[label=\"{2}{3}\", arrowtail=\"none\"]", card.name, "END", replyCondition, conditions.Length > 0 ? "\\n[" + conditions + "]" : string.Empty));
					}
					
					// Store gotos
					if (action.StartsWith ("GOTO")) {
						// For "GOTO #Shop IF X AND Y", the target is the pruned "Shop", and the
						// label gets "\n[" plus the IF part split at AND into "IF X " and " Y".
						sw.WriteLine (string.Format ("{0} -> {1}[label=\"{2}{3}\", arrowtail=\"none\"]", card.name, Utilities.Prune (action.Replace ("GOTO", string.Empty).Replace ("#", string.Empty)), replyCondition, conditions.Length > 0 ? "\\n[" + conditions + "]" : string.Empty));
					}
				}
			}
		}
	
		protected string GetReplyConditions (string line)
		{
			// Removes every @ and : so "@X AND Y: " becomes "X AND Y " before being split at AND.
			line = line.Replace ("@", string.Empty).Replace (":", string.Empty);
			return ConvertToMultiline (line);
		}
	
		protected string GetAction (string line)
		{
			if (line.Contains ("IF")) {
				line = line.Substring (0, line.IndexOf ("IF"));
			}
			return Utilities.Prune (line);
		}
	
		protected string GetConditions (string line)
		{
			if (line.Contains ("IF")) {
				line = line.Substring (line.IndexOf ("IF"), line.Length - line.IndexOf ("IF"));
			} else {
				line = string.Empty;
			}
			return ConvertToMultiline (line);
		}
	
		protected string ConvertToMultiline (string line)
		{
			string[] words = new string[0];
			string retval = string.Empty;
			
			// Each AND becomes a split point. The parts are pruned and joined with the
			// two-character escape \n, which DOT draws as a line break.
			line = line.Replace ("AND", "\n");
			words = line.Split ("\n".ToCharArray ());
			
			for (int i = 0; i < words.Length; i++) {
				words [i] = Utilities.Prune (words [i]);
			}
			
			for (int i = 0; i < words.Length; i++) {
				retval += words [i] + (i < words.Length - 1 ? "\\n" : string.Empty);
			}
			
			return retval;
		}
	}

}

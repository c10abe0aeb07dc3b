/*
 * An agent component that builds a tree Conversation from the localized text of its
 * conversationScript. It rewinds that conversation to the first card on each start, so every
 * conversation begins at the top.
 */
using UnityEngine;
using Dialogue.Tree;

[AddComponentMenu("Agents/Agent (Topic Conversation)")]
public class TreeConversationAgent : ConversationAgent 
{
	protected override void InitConversation ()
	{
		this._conversation = new Conversation (LocalizationController.get [this.conversationScript].text, this);
	}

	protected override void DoStartConversation ()
	{
		base.DoStartConversation ();
		this.GetConversation<Conversation> ().Rewind ();
	}

	protected override void DoStopConversation ()
	{
		base.DoStopConversation ();
	}
}

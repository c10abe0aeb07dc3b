/*
 * Shows a dialogue-tree conversation on screen. Starting a conversation speaks the current card's
 * question. Each GUI pass draws that card at the bottom of the screen, with a button for each
 * reply and a name tag above it. Picking a reply advances the card and speaks the new question.
 * When no card is left, the conversation is stopped.
 */
using UnityEngine;
using Dialogue.Tree;

public class GameConversationAgent : TreeConversationAgent {
    protected Vector2 conversationScroll = Vector2.zero;

    protected override void DoStartConversation() {
        base.DoStartConversation();
        if(GetConversation<Conversation>().currentCard != null)
            Speak (GetConversation<Conversation>().currentCard.question.text, GetConversation<Conversation>().currentCard.question.guid);
    }
    
    protected override void DoStopConversation() {
        base.DoStopConversation();
    }
	
	/// <summary>
	/// Runs on every GUI event, so the shown card is marked seen again on each call, not only once.
	/// </summary>
	protected override void Draw (GUIController.GUIBlock block)
    {		
        Conversation convo = GetConversation<Conversation>();
        Card showCard = convo.currentCard;
        if (showCard != null)
        {
            convo.SetSeen(showCard.name);        	
			
			Rect screen = CameraController.get.screenRect;
			
			GUI.BeginGroup(screen);
			{
				GUIStyle conversationAreaStyle = GUI.skin.GetStyle("ConversationArea");
				// The area is centred horizontally and sits on the bottom edge: with a screen
				// 1000x600 and a style 800x200, the area is x 100, y 400.
				Rect conversationArea = new Rect(
						(screen.width - conversationAreaStyle.fixedWidth) / 2,
						screen.height - conversationAreaStyle.fixedHeight,
						conversationAreaStyle.fixedWidth,
						conversationAreaStyle.fixedHeight);
				GUILayout.BeginArea(conversationArea, conversationAreaStyle);
				{
					DrawCard(showCard);
				}
				GUILayout.EndArea();
				DrawName(screen, conversationArea);
			}
			GUI.EndGroup();
        }
        else if (isTalking) 
        {
            // Stopping only during the Repaint event leaves the Layout and Repaint passes of a
            // frame drawing the same controls.
            if (Event.current.type == EventType.Repaint)
                StopConversation();
        }
    }
    
	protected void DrawCard(Card card)
	{
		// The scroll position is kept in a field so it survives from one frame to the next.
		conversationScroll = GUILayout.BeginScrollView(conversationScroll);
		GUILayout.Label( card.question.text + "\n",
                        GUI.skin.GetStyle("ConversationText"));
        for (int i = 0; i < card.validReplies.Count; i++) {
            // Replies with empty text get no button, but the loop index still counts them, so
            // SelectReply receives the position within validReplies.
            if (card.validReplies[i].text!=string.Empty && GUILayout.Button(
                    "\t\t" + card.validReplies[i].text,
                    GUI.skin.GetStyle("ConversationText"))) {
                // The hook receives the question of the card being left, because it runs before
                // SelectReply changes the current card.
                ReplySelected(card.question.text, card.validReplies[i].text);
                card.SelectReply(i);
                if (GetConversation<Conversation>().currentCard != null)
                    Speak (GetConversation<Conversation>().currentCard.question.text, GetConversation<Conversation>().currentCard.question.guid);
            }
        }
        // The Close button appears only when the card has no replies, and clicking it clears the
        // conversation's next value.
        if (card.validReplies.Count == 0 && GUILayout.Button(
                    "\t\t[" + Local.STR["Close"] + "]",
                    GUI.skin.GetStyle("ConversationText"))) {
            GetConversation<Conversation>().next = string.Empty;
        }

        GUILayout.EndScrollView();
	}
	
	/// <summary>
	/// Empty by default; subclasses override it to react to a chosen reply.
	/// </summary>
	protected virtual void ReplySelected(string question, string reply){
		
	}
	
    protected void DrawName(Rect screen, Rect conversationArea) {
        GUIStyle nameStyle = GUI.skin.GetStyle("ConversationNameTag");
        // The tag is centred at three quarters of the area's width and straddles its top edge.
        // With the area at x 100, width 800 and a tag 100 wide, x = 100 + 600 - 50 = 650.
        Rect nameRect = new Rect(
            conversationArea.x + conversationArea.width * (3f/4f) - nameStyle.fixedWidth / 2,
            screen.height - conversationArea.height - nameStyle.fixedHeight / 2,
            nameStyle.fixedWidth,
            nameStyle.fixedHeight
        );
        
        // The agent's name is used as the localisation key for the tag text.
        GUI.Label(
                    nameRect,
                    Local.STR[name],
                    nameStyle);
    }
}

/*
 * Empty class; it declares no fields, methods or constructor.
 */
using Dialogue;
using UnityEngine;

public class ConversationAgent_GUI
{
	
}

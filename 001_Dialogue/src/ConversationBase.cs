/*
 * Class with only a public parameterless constructor and no state.
 */
using UnityEngine;

public class ConversationBase {
	public ConversationBase() {}
}

using UnityEngine;
using System;

/// <summary>
/// One advisor card, authored on the DataController prefab. Header and description are Local keys;
/// description + "_Unavailable" is shown when the card cannot be used. description2 is shown as it is.
/// </summary>
[Serializable]
public class AdvisorCard
{
	public CardID id;
	public AdvisorTopic topic;
	public int cost; // political power paid on use
	public int count; // reward cards owned; only relation cards use it
	public string header = string.Empty;
	public string description = string.Empty;
	public string description2 = string.Empty;
	public Texture2D icon;

	/// <summary>
	/// Counters kept while a game runs; ResetCards clears them.
	/// </summary>
	[HideInInspector]
	public bool used;
	[HideInInspector]
	public int totalUses; // uses this game, including a base card's uses through its reward card
	[HideInInspector]
	public int lastUseCountBase; // demand target: totalUses when the demand was set plus the uses it asks for
}

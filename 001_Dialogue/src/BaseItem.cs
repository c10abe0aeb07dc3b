using System;
using UnityEngine;

/// <summary>
/// An item of an ItemController: a name, an image and what it does when used with other items.
/// </summary>
[Serializable]
public class BaseItem : IItem
{
	/// <summary>
	/// Using the item with the one named by item sends the signal.
	/// </summary>
	[Serializable]
	public class Interaction
	{
		public string item = string.Empty;
		public string signal = string.Empty;
		
		public Interaction Clone()
		{
			return (Interaction)MemberwiseClone();
		}
	}
	
	public string name = string.Empty;
	public Texture2D image;
	public Interaction[] interactions = new Interaction[0];
	
	/// <summary>
	/// The kind of item, which ids are prefixed with.
	/// </summary>
	protected virtual string classifierID { get { return "Item"; } }
	
	public string itemID { get { return classifierID + "_" + name; } }
	
	public bool CanInteractWith(IItem other)
	{
		return GetInteraction(other) != null;
	}
	
	/// <summary>
	/// Sends the signal of the interaction with the other item.
	/// </summary>
	public void UseWith(IItem other)
	{
		Interaction interaction = GetInteraction(other);
		if (interaction != null)
		{
			GameController.get.SendSignal(interaction.signal);
		}
		else
		{
			Debug.LogWarning(string.Format("{0} cannot be used with {1}", itemID, other.itemID));
		}
	}
	
	private Interaction GetInteraction(IItem other)
	{
		foreach (Interaction interaction in interactions)
		{
			if (interaction.item == other.itemID)
			{
				return interaction;
			}
		}
		return null;
	}
}

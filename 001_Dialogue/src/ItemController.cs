using UnityEngine;

/// <summary>
/// Holds a list of item definitions and the one selected.
/// </summary>
public class ItemController<T> : MonoBehaviour where T : BaseItem, new()
{
	public T[] items = new T[0];
	
	/// <summary>
	/// The item in use, or null; not saved with the list.
	/// </summary>
	[System.NonSerialized]
	public T selectedItem;
	
	/// <summary>
	/// Starts with nothing selected.
	/// </summary>
	protected virtual void Init()
	{
		selectedItem = null;
	}
	
	/// <summary>
	/// Adds a new item at the end of the list.
	/// </summary>
	public void CreateNewItem()
	{
		T[] newItems = new T[items.Length + 1];
		items.CopyTo(newItems, 0);
		newItems[items.Length] = new T();
		items = newItems;
	}
}

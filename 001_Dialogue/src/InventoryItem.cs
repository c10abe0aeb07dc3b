using System;
using UnityEngine;

/// <summary>
/// An item the player carries; while selected, the mouse cursor shows its image.
/// </summary>
[Serializable]
public class InventoryItem : BaseItem
{
	protected override string classifierID { get { return "Inventory"; } }
	
	private CursorInfo _cursorInfo = new CursorInfo();
	
	/// <summary>
	/// The item's image as a cursor, held at its middle.
	/// </summary>
	public CursorInfo cursorInfo
	{
		get
		{
			_cursorInfo.icon = image;
			_cursorInfo.offset = image != null ? new Vector2(image.width / 2f, image.height / 2f) : Vector2.zero;
			return _cursorInfo;
		}
	}
}

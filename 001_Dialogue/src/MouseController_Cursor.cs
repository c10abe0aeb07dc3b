/*
 * Wraps cursor textures and hot-spot offsets into CursorInfo values that the mouse controller
 * draws; MouseCursor components supply them, and MouseController_Cursor has no members.
 */
using UnityEngine;
using System;

public class MouseController_Cursor
{
}

public class MouseCursor : MonoBehaviour
{
	public Texture2D cursor;
	
	public Vector2 offset 	 = Vector2.zero;
	
	protected CursorInfo _cursorInfo	= new CursorInfo();
	
	/// <summary>
	/// Refreshes and returns the same instance on each call, so earlier holders of it see the
	/// current texture and offset.
	/// </summary>
	public CursorInfo info
	{ 	get
		{ 
			_cursorInfo.icon   = cursor;
			_cursorInfo.offset = offset;
			
			return _cursorInfo;
		}
	}
	
}

[Serializable]
public class CursorInfo
{
	public Texture2D icon;
	
	public CursorInfo() : this( null, Vector2.zero ) { }
	
	public Vector2 offset = Vector2.zero;
	
	public CursorInfo( Texture2D icon, Vector2 offset )
	{
		this.icon   = icon;
		this.offset = offset;
	}
	
	public override string ToString ()
	{
		return string.Format ("Icon: {0}, Offset: {1}", icon != null ? icon.name : "None", offset );
	}
	
}

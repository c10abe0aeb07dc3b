/*
 * Turns left-button input into clicks, works out what each click hits, and chooses the software
 * cursor shown over the scene. ProcessInput, subscribed to the GUI controller's input event while
 * enabled, records each click's ray and time. It either flags an immediate click (for a double
 * click or a held button) or schedules one after a short delay. GameController's Update calls
 * DoUpdate, which runs any flagged click and refreshes the cursor. ProcessClick and
 * UpdateMouseCursor each raycast through the scene, sort hits nearest first and stop at the first
 * blocker, item target, clickable or talkable puppet, with virtual hooks that let subclasses
 * handle other hits and misses.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MouseController : MonoBehaviour 
{
	
	/// <summary>
	/// Bit flags; canMove reads and toggles only the CAN_MOVE bit.
	/// </summary>
	protected InputMode inputMode = InputMode.CAN_MOVE;
	/// <summary>
	/// When true, holding the button down past the double-click window produces repeated clicks.
	/// </summary>
	protected bool treatMouseHoldAsClick = true;
	
	/// <summary>
	/// 250 ms: a press within this time of the previous recorded click counts as a double click.
	/// </summary>
	protected readonly TimeSpan doubleClickSpeed = new TimeSpan( 0, 0, 0, 0, 250 );
	
	/// <summary>
	/// Its default time is DateTime.MinValue, so the very first press is never a double click.
	/// </summary>
	protected Click lastClick;
	
	protected bool validMouseDown;
	/// <summary>
	/// Set by input handling or the delayed invoke and consumed in DoUpdate, so a click is
	/// processed outside the GUI event pass.
	/// </summary>
	protected bool callProcessClick;
	
	public MouseCursor normalCursor;
	public MouseCursor talkCursor;
	public MouseCursor walkCursor;
	public MouseCursor unavailableCursor;
	
	public CursorInfo cursor;
	
	/// <summary>
	/// When false, clicks on agents do not start conversations and fall through to ProcessHit.
	/// </summary>
	public bool useDefaultAgentBehaviour = true;
	// Lets NavMesh.GetNodeFromPosition rebuild a walk mesh whose data was replaced
	public bool automaticGraphUpdate = true;
	
	private static MouseController instance = null;

	
	public static MouseController get 
	{
		get 
		{		
			if ( instance == null )		
			{
				// Finds an existing controller in the scene; it never creates one, and if none
				// exists it logs an error and returns null.
				instance = FindObjectOfType( typeof( MouseController ) ) as MouseController;
				if ( instance == null )	
				{ 
					Debug.LogError( string.Format( "No input controller found in scene {0}", Application.loadedLevelName ) );
				}
				else
				{				
					instance.Init();
				}
			}
			
			return instance;
		}
	}
	
	public static bool exist
	{
		get
		{
			return instance != null;
		}
	}
	
	
	void Awake()
	{ 
		if( instance != null && instance != this )
		{ 
			Destroy( gameObject );
			enabled = false;
		}
		else
		{
			instance = this;
			instance.Init();
		}	
	}
	
	/// <summary>
	/// Empty override point for setup in subclasses.
	/// </summary>
	protected virtual void Init()
	{
		
	}
	
	public bool canMove
	{
		get 
		{
			return ( inputMode & InputMode.CAN_MOVE ) == InputMode.CAN_MOVE; 
		}
		set 
		{
			// For example, with CAN_MOVE set, assigning false clears only that bit and leaves the
			// other flags untouched.
			inputMode = value ? inputMode | InputMode.CAN_MOVE : inputMode & ~InputMode.CAN_MOVE;
		}
	}
	
	void OnEnable()
	{
		// Input is handled from the GUI controller's event rather than Update, so ProcessInput can
		// inspect Event.current and skip events the GUI already used.
		GUIController.get.processInput += ProcessInput;
	}
	
	void OnDisable()
	{
		// Checked with exist, so disabling does not go through GUIController.get when no GUI
		// controller is running.
		if( GUIController.exist )
		{
			GUIController.get.processInput -= ProcessInput;
		}
	}
	
	public void DoUpdate()
	{
		// Hide mouse cursor in web player (or on any platform when in Software cursor mode )
		if( Options.softwareCursor && !Application.isEditor && !( DebugMenu.exist && DebugMenu.get.isOpen ) )
		{
			Screen.showCursor = false;
		}
		else
		{
			Screen.showCursor = true;
		}
		
		if( Options.softwareCursor )
		{
			UpdateMouseCursor();
		}
		
		// Runs at most one click per frame, however many triggers arrived since the last frame.
		if( callProcessClick )
		{
			ProcessClick();
			
			callProcessClick = false;
		}
	}
	
	public void ProcessInput()
	{
		// Events already used by GUI elements are skipped, so a click on a button does not also
		// act in the scene.
		if( Event.current != null && Event.current.type != EventType.Used )
		{
			if( Input.GetMouseButtonDown(0) )
			{
				// Register whether or not this is a double click
				bool isDoubleClick = ( System.DateTime.Now - lastClick.time ) < doubleClickSpeed;
				
				// register the current mouse click
				lastClick = new Click( isDoubleClick, CameraController.main.ScreenPointToRay( Input.mousePosition ), System.DateTime.Now );
				
				// Allow mouse events only when we got a valid mousepress,
				// To prevent a drag from the loading screen to performing
				// a walking action
				validMouseDown = true;
				
				// A double click is processed at once and cancels the pending single click, so it
				// is handled a single time with doubleClick set.
				if( isDoubleClick )
				{
					CancelInvoke( "TriggerProcessClick" );
					
					callProcessClick = true;
				}
				else
				{
					CancelInvoke( "TriggerProcessClick" );

					// A single click waits 0.15 s, which gives a second press the chance to turn
					// it into a double click first.
					Invoke( "TriggerProcessClick", 0.15f );
				}
			}
			
			// While the button is held more than 250 ms after the last recorded click, the click
			// is renewed with the current ray; because its timestamp resets, this repeats roughly
			// every 250 ms.
			if( Input.GetMouseButton(0) && validMouseDown && treatMouseHoldAsClick && ( System.DateTime.Now - lastClick.time ) > doubleClickSpeed )
			{
				// Keep the last registered double click state, since the mouse is still down
				lastClick = new Click( lastClick.doubleClick, CameraController.main.ScreenPointToRay( Input.mousePosition ), System.DateTime.Now );

				// And call process click
				CancelInvoke( "TriggerProcessClick" );
				callProcessClick = true;
			}
			
			// Stop allowing mouse down events as soon as the mouse is released
			if( Input.GetMouseButtonUp(0) )
			{
				// Releasing the button ends the valid press, so holding only produces clicks for a
				// press that started here.
				validMouseDown = false;
			}
			
			if (Input.GetMouseButtonDown (1)) 
			{
				// The right button drops the selected inventory item.
				InventoryController.get.selectedItem = null;
			}
		}
	}
	
	
	protected void TriggerProcessClick()
	{
		callProcessClick = true;
	}
	
	protected void ProcessClick()
	{
    	// Clicks are ignored while movement is off, during a cutscene or fade, or while the GUI
    	// waits for the user.
    	if( canMove && 
	    	!CameraController.get.cutscene && 
	    	!CameraController.get.drawFade &&
    		!GUIController.get.waitingForUser )
		{
			// Inverting this mask excludes layers 2, 10, 13 and 14 from the raycast.
			int layerMask = ( 1 << 2 ) | ( 1 << 10 ) | ( 1 << 13 ) | ( 1 << 14 );
			
		    RaycastHit[] hits = Physics.RaycastAll( lastClick.mouseRay, Mathf.Infinity, ~layerMask );
			
			// RaycastAll does not guarantee any order, so hits are sorted nearest first and the
			// closest object wins.
			Array.Sort( hits, new RaycastHitDistanceComparer() );
			
			bool hitFound = false;
			
			foreach (var hit in hits)
	    	{
				GameObject go = hit.collider.gameObject;
				
				// Check for a blocker
				if( go.tag == "BlockCursor" )
				{
					// A blocker ends the search, so nothing behind it reacts and ProcessMiss is
					// not called.
					hitFound = true;
				} 
				else if( InventoryController.get.selectedItem != null )
				{
					IItem item = go.GetComponent( typeof( IItem ) ) as IItem;
					// While an item is selected, every hit other than a blocker goes to this
					// branch, so only item targets are tried, and the item stays selected unless
					// one of them accepts it.
					if( item != null && InventoryController.get.selectedItem.CanInteractWith( item ) )
					{
						InventoryController.get.selectedItem.UseWith( item );
						InventoryController.get.selectedItem = null;
						hitFound = true;
					}
				}
				// Check for a click item
				else if ( go.layer == 11 )
				{
					IClickable clickable = go.GetComponent( typeof( IClickable ) ) as IClickable;
					
					if( clickable != null && clickable.enabled )
					{
						// The clickable's return value decides whether the search stops; false
						// lets farther hits be tried.
						hitFound = clickable.Click();
					}
				}
				// Finally, check for an agent
				else if( useDefaultAgentBehaviour && go.layer == 9 && canMove )
				{
					Puppet puppet = go.GetComponent( typeof( Puppet ) ) as Puppet;
					
					// Conversations can be disabled per agent or globally through info variables.
					if( puppet != null &&
						puppet.agent is ConversationAgent &&
						!InfoController.get.IsVariableSet( "_disableConversation_" + puppet.agent.name ) &&
						!InfoController.get.IsVariableSet( "_disableConversations" ) )
					{
						Player.get.TalkTo( puppet.agent.name, lastClick.doubleClick );

						hitFound = true;
					}
				}
				else if( !hitFound )
				{
					// Only hits that none of the checks above claimed reach the subclass hook.
					hitFound = ProcessHit( hit, lastClick );
				}
				
				// If we got a hit, don't call it again for all other objects in the list
				if( hitFound ) break;
	    	}
			
			// A miss is reported only when no item is selected.
			if( !hitFound && InventoryController.get.selectedItem == null )
			{
				ProcessMiss( lastClick );
			}
		}
	}
	
	/** Called to process a raycast hit that is not handled by ProcessClick **/
	protected virtual bool ProcessHit( RaycastHit hit, Click click )
	{
		// By default nothing is handled, so the search moves on to farther hits.
		return false;
	}
	
	/**Called to process a mouse click miss  **/
	protected virtual void ProcessMiss( Click click )
	{
		
	}
	
	void OnGUI()
	{
		// Lower depth draws on top, so -100 puts the cursor above GUI drawn with higher depth
		// values.
		GUI.depth = -100;
		
		if( Options.softwareCursor && Application.platform != RuntimePlatform.IPhonePlayer )
		{
			DrawCursor( cursor );
		}
	}
	
	protected void UpdateMouseCursor()
	{
		Ray mouseRay = CameraController.main.ScreenPointToRay( Input.mousePosition );
		
		// Starts from the normal cursor, and later branches override it in priority order:
		// conversation, cutscene, selected item, then whatever is under the mouse.
		cursor = normalCursor.info;
		
		if( ConversationAgent.isAnyTalking )
		{
			cursor = normalCursor.info;
		}
		else if( CameraController.get.cutscene && Time.timeScale != 0 )
		{
			// No cursor is shown during a running cutscene, since DrawCursor draws nothing for
			// null; while paused (time scale 0) the normal cursor stays.
			cursor = null;
		}
		else if( InventoryController.get.selectedItem != null && InventoryController.get.selectedItem.image != null )
		{
			cursor = InventoryController.get.selectedItem.cursorInfo;
		}
		else if( ! GUIController.get.waitingForUser )
		{
			int layerMask = ( 1 << 2 ) | ( 1 << 10 ) | ( 1 << 13 ) | ( 1 << 14 );
			
		    RaycastHit[] hits = Physics.RaycastAll( mouseRay, Mathf.Infinity, ~layerMask );
			
			Array.Sort( hits, new RaycastHitDistanceComparer() );
			
			bool isCursorSet = false;
			
			foreach (var hit in hits)
	    	{
				GameObject go = hit.collider.gameObject;
				
				if( go.tag == "BlockCursor" )
				{
					isCursorSet = true;
				} 
				// Check for a click item
				else if ( go.layer == 11 )
				{
					IClickable clickable = go.GetComponent( typeof( IClickable ) ) as IClickable;
					
					// A clickable without its own cursor does not stop the search, so farther hits
					// can still set one.
					if( clickable != null && clickable.enabled && clickable.cursor != null )
					{
						cursor = clickable.cursor.info;
						isCursorSet = true;
					}
				}
				// Finally, check for an agent
				else if( go.layer == 9 )
				{
					Puppet puppet = go.GetComponent( typeof( Puppet ) ) as Puppet;
					
					if( puppet != null &&
						puppet.agent is ConversationAgent &&
						!InfoController.get.IsVariableSet( "_disableConversation_" + puppet.agent.name ) &&
						!InfoController.get.IsVariableSet( "_disableConversations" ) )
					{
						cursor = talkCursor.info;
						
						isCursorSet = true;
					}
				}
				else if( !isCursorSet )
				{
					isCursorSet = ProcessCursorHit( hit );
				}
				
				if( isCursorSet ) break;
	    	}
			
			if( !isCursorSet )
			{
				// Subclasses get the ray to choose a cursor when no hit set one.
				ProcessCursorMiss( mouseRay );
			}
		}
	}
	
	/**Called to set the mouse cursor from the hit data, if possible**/
	protected virtual bool ProcessCursorHit( RaycastHit hit )
	{
		return false;
	}
	
	/**Called ProcessCursorHit didn't find any valid hits  **/
	protected virtual void ProcessCursorMiss( Ray ray )
	{
		
	}
	
	protected virtual void DrawCursor( CursorInfo cursorInfo )
	{
		if( cursorInfo != null )
		{
			if( cursorInfo.icon != null )
			{
				// The offset shifts the icon so its hot spot sits on the pointer, and y is flipped
				// because mouse coordinates count from the bottom: on a 600-pixel screen, mouse y
				// 100 with offset y 8 gives a top of 492.
				Rect pos = new Rect(
									Input.mousePosition.x - cursorInfo.offset.x,
									Screen.height - Input.mousePosition.y - cursorInfo.offset.y,
									cursorInfo.icon.width,
			                        cursorInfo.icon.height );
				
				GUI.DrawTexture( pos, cursorInfo.icon );
			}
			else
			{
				// An info without an icon falls back to showing the hardware cursor.
				Screen.showCursor = true;
			}
		}
	}
	
	/// <summary>
	/// Snapshot of a press: the ray at press time, whether it was a double click, and when it
	/// happened.
	/// </summary>
	protected struct Click
	{
		public bool doubleClick;
		
		public Ray mouseRay;
		
		public DateTime time;
		
		public Click( bool doubleClick, Ray mouseRay, DateTime time )
		{
			this.doubleClick = doubleClick;
			this.mouseRay = mouseRay;
			this.time = time;
		}
	}
	
	/// <summary>
	/// Orders hits by ascending distance; equal distances compare as 0, and Array.Sort leaves their
	/// relative order undefined.
	/// </summary>
	public class RaycastHitDistanceComparer : IComparer<RaycastHit>
	{	
	    public int Compare( RaycastHit x, RaycastHit y )
		{
			if( x.distance < y.distance )
			{
				return -1;
			}
			else if ( x.distance > y.distance )
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
	}
}

/*
 * Makes a box-collider object into a clickable that empties the item-hunt inventory. If the player
 * already stands within reach of the access point, a click acts at once. Otherwise the player's
 * queue is replaced with a walk to that point and a callback, so the inventory is only emptied
 * after arrival. Start has to run before any click, because it finds the controller and moves the
 * object onto the clickable layer.
 */
using UnityEngine;

[RequireComponent( typeof( BoxCollider ) )]
public class EmptyInventoryTrigger : MonoBehaviour, IClickable {

	public MouseCursor _cursor;

	protected const float MIN_DISTANCE_TO_ACTIVATE = 1;
	
	protected const int DEFAULT_LAYER = 0;
	protected const int CLICKABLE_LAYER = 11;
	
	protected ItemHuntController controller;

	public virtual MouseCursor cursor {
		get
		{
			return _cursor;
		}
	}
	
	public new BoxCollider collider
	{
		get
		{
			return (BoxCollider)base.collider;
		}
	}
	
	
	protected Vector3 accessPoint
	{
		get {
			// This is the fallback when the mouse ray misses the collider: the box's centre in
			// world space. On a hit, the point is the hit position dropped to the box's bottom
			// face and then pulled one unit toward the player.
			Vector3 accessP = transform.TransformPoint( collider.center );
			RaycastHit hit;
			if( collider.Raycast( CameraController.main.ScreenPointToRay( Input.mousePosition ), out hit, Mathf.Infinity ) )
			{
				accessP = hit.point;
				accessP.y = transform.TransformPoint( collider.center - Vector3.up * collider.size.y / 2.0f ).y;
				accessP += (Player.get.position - accessP).normalized * MIN_DISTANCE_TO_ACTIVATE;
			}
			return accessP;
		}
	}
	
	public void Start()
	{
		controller = GameObject.Find( "ItemHuntController" ).GetComponent<ItemHuntController>();
		if( gameObject.layer != DEFAULT_LAYER && gameObject.layer != CLICKABLE_LAYER )
			Debug.LogWarning( string.Format( "Change custom layer on {0} to Clickable", gameObject.name ), this );
		gameObject.layer = CLICKABLE_LAYER;
	}
	
	
	public virtual bool Click()
	{
		Vector3 accessP = accessPoint;
		// This compares a squared distance with the constant. Because the threshold is 1, a
		// squared value of 1 is the same as a distance of 1.
		if( (Player.get.position - accessP).sqrMagnitude < MIN_DISTANCE_TO_ACTIVATE )
		{
			ClickTrigger();
		}
		else
		{
			// The queue is cleared first so that earlier queued moves can't run before this walk
			// and its callback.
			Player.get.ClearQueue();
			Player.get.AddAction( new MoveAction( accessP , "MoveNormalBasket") );
			Player.get.AddAction( new CallbackAction( ClickTrigger ) );
		}
		return true;
	}

	public void ClickTrigger()
	{
		// An empty inventory sends no signal and only shows a paused notification.
		if (controller.inventory.Count > 0)
		{
			GameController.get.SendSignal( "s_EmptyBasket" );
			controller.ClearInventory();			
		}
		else
		{
			GUIController.get.ShowNotification( Local.STR["InventoryEmpty"], Notification.Pause(true)) ;
		
		}
	}
}

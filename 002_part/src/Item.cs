/*
 * A collectible item in the item hunt. It stops being usable once it has been picked up, or once
 * the controller's water level rises above its spawn level. Update reports that submerging to the
 * controller as an incorrect gathering, and does so only once. A click walks the player to the
 * item and then calls ClickItem. ClickItem checks the item's name against the controller's up to
 * three targets, adds the item to the inventory, sends a signal and hides its renderers after one
 * second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent( typeof( BoxCollider ) )]
public class Item : MonoBehaviour, IClickable {
	
	public string itemName = string.Empty;
	public Texture2D previewImage;
	public string tooltip = string.Empty;
	
	protected ItemHuntController controller;
	public SpawnLevel spawnLevel;
	
	protected bool disabled = false;
	protected bool submerged = false;

	/// <summary>
	/// False when the item is disabled, when no controller has been found yet (before Start), or
	/// when the water level's enum value exceeds spawnLevel. For example, water 2 with spawnLevel 1
	/// gives false, while equal values stay active.
	/// </summary>
	public bool active
	{
		get
		{
			if( disabled )
				return false;
			
			if( controller )
			{
				SpawnLevel level = controller.currentWaterLevel;
				if( (int)level > (int)spawnLevel )
					return false;
				return true;
			}
			return false;
				
		}
	}

	protected const float MIN_DISTANCE_TO_ACTIVATE = 1;
	
	protected const int DEFAULT_LAYER = 0;
	protected const int CLICKABLE_LAYER = 11;

	public MouseCursor _cursor;
	
	void Update()
	{
		// The submerged flag makes GatheredIncorrectItem fire once per item. Picked-up items are
		// skipped because they are disabled.
		if(!submerged && !disabled)
		{
			SpawnLevel level = controller.currentWaterLevel;
			if( (int)level > (int)spawnLevel )
			{
				controller.GatheredIncorrectItem();
				submerged = true;
			}
		}
	}
	
	public virtual MouseCursor cursor {
		get
		{
			if( active )
				return _cursor;
			// Inactive items show no cursor.
			return null;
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
		if( ! active )
			return false;
		Vector3 accessP = accessPoint;
		if( (Player.get.position - accessP).sqrMagnitude < MIN_DISTANCE_TO_ACTIVATE )
		{
			ClickItem();
		}
		else
		{
			Player.get.ClearQueue();
			Player.get.AddAction( new MoveAction( accessP, "MoveNormalBasket" ) );
			Player.get.AddAction( new CallbackAction( ClickItem ) );
		}
		return true;
	}

	public void ClickItem()
	{
		// Matching is by itemName only, so any item sharing a target's name counts. Empty target
		// slots are skipped.
		if( (controller.target1 && itemName == controller.target1.itemName) || (controller.target2 && itemName == controller.target2.itemName) || (controller.target3 && itemName == controller.target3.itemName) )
		{
			if( controller.AddToInventory( this ) )
			{
				GameController.get.SendSignal( "s_" + controller.GetSignal(this) );
				StartCoroutine( "Hide" );
				// Disabled is set at once, so further clicks and Update ignore the item while Hide
				// waits its one second.
				disabled = true;
			}
			else
			{
				GUIController.get.ShowNotification( Local.STR["InventoryFull"], Notification.Pause(true)) ;
			}
		}
		else
		{
			GUIController.get.ShowNotification( Local.STR["WrongItem"], Notification.OKButton( Local.STR["OK"] ), Notification.Pause(true)) ;
		}
	}

	IEnumerator Hide()
	{	
		var wait = new WaitForSeconds( 1.0f );
		
		yield return wait;
		
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach( Renderer renderer in renderers )
			renderer.enabled = false;
	}
	
	public string GetToolTip( int i )
	{
		// Index 0 and 1 pick the first two suffixes, and any other value picks the third. For
		// example, i = 1 looks up itemName + "_Imris".
		string who = i == 0 ? "Kamal" : ( i == 1 ? "Imris" : "Dud" );
		return Local.STR[ itemName + "_" + who ];
	}
	
}

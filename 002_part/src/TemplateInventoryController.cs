/*
 * Defines an inventory item that carries a template ID, and a singleton controller for those items
 * that is loaded from Resources and initialised on first access. An editor context-menu command
 * copies the items of InventoryController into this controller.
 */
using System;
using UnityEngine;

[Serializable]
public class TemplateInventoryItem : InventoryItem { 
	override protected string classifierID { get { return "Inventory";}}
	public TemplateID templateID;
}

public class TemplateInventoryController : ItemController<TemplateInventoryItem>  {
	#region Singleton
	
	static TemplateInventoryController instance = null;
	public static TemplateInventoryController get{
		get{
			if(instance== null) {
				// Init runs once, right after the asset is first loaded.
				instance = Resources.Load("PlayingHistory/EditMode/TemplateInventoryController",typeof(TemplateInventoryController)) as TemplateInventoryController;
				instance.Init();
			}
			return instance;
		}
	}
	#endregion
	
	protected override void Init() {
		base.Init();
	}
	
	[ContextMenu("Import items from InventoryController")]
	protected void ImportItemFromInventoryController(){
		// n starts at the current last index. Each items[++n] reads the next slot, which
		// CreateNewItem is expected to have filled: with 3 items, the first copy goes to index 3.
		int n = items.Length -1;
		foreach(InventoryItem baseItem in InventoryController.get.items){
			CreateNewItem();	
			InventoryItem newItem= items[++n];
			newItem.name = baseItem.name;
			newItem.image = baseItem.image;
			// Interactions are cloned one by one so the copies do not share them with the source
			// items. Name and image are assigned directly.
			newItem.interactions = new BaseItem.Interaction[baseItem.interactions.Length];
			for(int i = 0; i < baseItem.interactions.Length; i++){
				newItem.interactions[i] = baseItem.interactions[i].Clone();	
			}
		}
	}
	
}

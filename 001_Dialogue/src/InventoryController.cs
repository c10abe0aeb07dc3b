using UnityEngine;

/// <summary>
/// The player's inventory: the item definitions, and the item selected to be used on what is clicked
/// next (MouseController).
/// </summary>
public class InventoryController : ItemController<InventoryItem>
{
	static InventoryController instance = null;
	public static InventoryController get
	{
		get
		{
			if (instance == null)
			{
				instance = Resources.Load("Standard/EditMode/InventoryController", typeof(InventoryController)) as InventoryController;
				instance.Init();
			}
			return instance;
		}
	}
}

/*
 * Keeps one menu draw block open in the GUI controller from Init until Clear, and subscribes an
 * input handler while enabled; drawing only opens and closes a layout area over the camera's
 * screen rectangle.
 */
using UnityEngine;

public class MenuGUI : IngameGUI
{
	#region private

	protected GUIController.GUIBlock			menuBlock;

	#endregion

	#region public

	
	/// <summary>
	/// The `as` cast yields null when the shared instance is not a MenuGUI.
	/// </summary>
	public static	 MenuGUI		get							{ get {  return IngameGUI.instance as MenuGUI;		} }

	#endregion

	#region protected methods

	protected override void Init()
	{
		base.Init();
		ShowMenu();
	}
	
	public override void Clear ()
	{
		base.Clear ();
		HideMenu();

	}

	protected override void OnEnable()
	{
		base.OnEnable();
		GUIController.get.processInput += new ProcessInput(ProcessInput);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Removal matches a delegate by target and method, so a new delegate works.
		if (GUIController.exist)
			GUIController.get.processInput -= new ProcessInput(ProcessInput);
	}

	protected void ProcessInput()
	{

	}

	protected void ShowMenu()
	{
		// Repeated calls never open a second block.
		if (menuBlock == null)
		{
			menuBlock = GUIController.get.ShowBlock (DrawMenu);
			menuBlock.depth = 19;
		}
	}

	protected void HideMenu()
	{
		if (menuBlock != null && GUIController.exist)
		{
			GUIController.get.CloseBlock (menuBlock);
			// Clearing the field lets a later ShowMenu open a fresh block.
			menuBlock = null;
		}
	}

	protected void DrawMenu(GUIController.GUIBlock block)
	{
		Rect screenRect = CameraController.get.screenRect;
		GUILayout.BeginArea(screenRect);
		GUILayout.EndArea();
	}

	#endregion

	#region constructor

	public MenuGUI ()
	{
	}

	#endregion
}

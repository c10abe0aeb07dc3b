using UnityEngine;

/// <summary>
/// A simple class that is attached as script to the object
/// </summary>
public class TooltipOnMouseOver : MonoBehaviour
{
	private bool drawTooltip = false;
	public string tooltipString = string.Empty;
	
	private void OnMouseEnter()
	{
		// The tooltip is suppressed while a modal dialog is open, and an empty key never draws.
		drawTooltip = !GUIController.get.waitingForUser && tooltipString != string.Empty;
	}
	private void OnMouseExit()
	{
		drawTooltip = false;
	}
	private void OnGUI()
	{
		if(drawTooltip)
		{
			GUIUtilities.DrawTooltip(Local.STR[tooltipString], Styles.get.tooltip);
		}
	}
}

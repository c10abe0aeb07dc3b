/// <summary>
/// Player options of the framework.
/// </summary>
public static class Options
{
	/// <summary>
	/// Draws the mouse cursor in the GUI instead of the system's; always on in the web player,
	/// where the system cursor cannot take the game's images.
	/// </summary>
	public static bool softwareCursor = Utilities.isWebPlayer;
}

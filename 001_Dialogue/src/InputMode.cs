/// <summary>
/// Flags of what the player's input may do.
/// </summary>
[System.Flags]
public enum InputMode
{
	NONE = 0,
	CAN_MOVE = 1
}

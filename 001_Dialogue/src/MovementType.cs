/// <summary>
/// How an agent moves: the template's normal or fast speed and animation, or a custom one.
/// </summary>
public enum MovementType
{
	NORMAL = 0,
	FAST = 1,
	CUSTOM = 2
}

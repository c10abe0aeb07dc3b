/// <summary>
/// What fires a TriggerBox.
/// </summary>
public enum AREA_TRIGGER_TYPE
{
	CLICK
}

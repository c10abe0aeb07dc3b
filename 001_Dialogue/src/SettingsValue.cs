/// <summary>
/// A setting that ChangeSettingsAction leaves as it is, or sets true or false.
/// </summary>
public enum SettingsValue
{
	UNCHANGED = 0,
	TRUE,
	FALSE
}

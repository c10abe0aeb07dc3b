/// <summary>
/// What ChangeSettingsAction does to an InfoController variable.
/// </summary>
public enum VariableOperation
{
	SET,
	CLEAR,
	ASSIGN,
	MODIFY
}

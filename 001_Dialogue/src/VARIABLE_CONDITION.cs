/// <summary>
/// The test VariableCondition makes on a variable.
/// </summary>
public enum VARIABLE_CONDITION
{
	NONE,
	IF,
	IF_NOT,
	GREATER_THEN,
	GREATER_THEN_EQUAL,
	LESS_THEN,
	LESS_THEN_EQUAL,
	EQUAL
}

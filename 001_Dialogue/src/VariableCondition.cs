using System;
using UnityEngine;

/// <summary>
/// Very generel class for storage commenly used when working with variables in the infocontroller
/// </summary>
[System.Serializable]
public class VariableCondition
{
    public VARIABLE_CONDITION condition;
    public string variable = string.Empty;
    public float value;

    public VariableCondition(){}

    /// <summary>
    /// "Runs" the variable, returning true or false given the object's values and the state of the variable in the InfoController
    /// </summary>
    public bool Evaluate()
    {
        // IF and IF_NOT use IsVariableSet, so bools count too; comparisons read only float values,
        // other types reading as 0.
        bool isSet = InfoController.get.IsVariableSet(variable);
        float varVal = InfoController.get.GetVariable<float>(variable);
        switch (condition)
        {
            case VARIABLE_CONDITION.NONE: return true;
            case VARIABLE_CONDITION.IF: return isSet;
            case VARIABLE_CONDITION.IF_NOT: return !isSet;
            case VARIABLE_CONDITION.GREATER_THEN: return varVal > value;
            // Approximately lets values within float rounding count as equal, so 0.1+0.2 still
            // meets ">= 0.3".
            case VARIABLE_CONDITION.GREATER_THEN_EQUAL: return varVal > value || Mathf.Approximately(varVal, value);
            case VARIABLE_CONDITION.LESS_THEN: return varVal < value;
            case VARIABLE_CONDITION.LESS_THEN_EQUAL: return varVal <= value || Mathf.Approximately(varVal, value);
            case VARIABLE_CONDITION.EQUAL: return Mathf.Approximately(varVal, value);
            default:
                Debug.LogWarning(string.Format("Condition {0} not defined", condition));
                // Unknown conditions pass, so a condition that cannot be evaluated does not block.
                return true;
        }
    }
    /// <summary>
    /// Lets a condition be used directly in if-statements; each use re-reads the variable store.
    /// </summary>
    public static implicit operator bool(VariableCondition condition) {
        return condition.Evaluate();
    }
}

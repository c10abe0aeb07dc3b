/*
 * Packs a canMove setting and one variable operation into a ChangeSettingsAction. Its label lists
 * only the parts that will actually change.
 */
using UnityEngine;

[AddComponentMenu("Agents/Actions/Manipulate Game/Change Settings")]
public class ChangeSettingsActionComponent : AgentActionComponent
{
    public SettingsValue canMove;

    public VariableOperation operation;
    public string variable = string.Empty;
    public string value = string.Empty;

    public override AgentAction GetAction()
    {
        return new ChangeSettingsAction(canMove, operation, variable, value);
    }
    public override float GetExecutionTime(ref Vector3 position)
    {
        CheckForErrors(false);
        return lastExecutionTime;
    }

    public override string GetLabel(bool adv)
    {
        if (adv)
        {
            string settingsString = string.Empty;
            // UNCHANGED leaves canMove as it is, so it is left out of the label.
            if (canMove != SettingsValue.UNCHANGED)
            {
                // The comma is added only when an earlier part is already in the label, so a
                // single part has no leading separator.
                settingsString += (settingsString != string.Empty ? ", " : string.Empty) + "canMove = " + canMove.ToString();
            }
            if (variable != string.Empty)
            {
                // The value is shown only for ASSIGN and MODIFY. For example, MODIFY on variable
                // score with value 5 gives "MODIFY score 5".
                settingsString += (settingsString != string.Empty ? ", " : string.Empty) + operation.ToString() + " " +
                    variable + (operation == VariableOperation.ASSIGN || operation == VariableOperation.MODIFY ? " " + value : string.Empty);
            }

            // When canMove is UNCHANGED and the variable is empty, nothing was added, so the label
            // falls back to the none text.
            return settingsString != string.Empty ? settingsString : "Change Settings (none)";
        }
        return "ChangeSettingsAction";
    }
}

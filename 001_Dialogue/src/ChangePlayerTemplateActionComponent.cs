/*
 * Builds a ChangePlayerTemplateAction from the chosen TemplateID and names that ID in its detailed
 * label.
 */
using UnityEngine;

[AddComponentMenu("Agents/Actions/Change Player Template")]
public class ChangePlayerTemplateActionComponent : AgentActionComponent
{

    public TemplateID templateID;

    public override AgentAction GetAction()
    {
        return new ChangePlayerTemplateAction(templateID);
    }

    public override float GetExecutionTime(ref Vector3 position)
    {
        CheckForErrors(false);
        // Returns the inherited lastExecutionTime, which this class never sets. CheckForErrors
        // runs first with logging off.
        return lastExecutionTime;
    }

    public override string GetLabel(bool adv)
    {
        return adv ? string.Format("Change Player to {0}", templateID.ToString()) : "ChangePlayerTemplate";
    }
}

/*
 * Acts on the objects with the chosen tag in the chosen scene according to type, moving them
 * toward the position field. It reuses the base tag check and zero execution time.
 */
using UnityEngine;

/// <summary>
/// Moves the tagged object to a target pos.
/// </summary>
[AddComponentMenu("Agents/Actions/Manipulate Object/Move")]
public class ObjectMoveActionComponent : ManipulateObjectActionComponent
{

    public ObjectMoveAction.ActionType type;
    public Vector3 position = Vector3.zero;

    public override AgentAction GetAction()
    {
        return new ObjectMoveAction(type, objectTag, position, scene);
    }

    /// <summary>
    /// The parameter hides the position field here. The field goes into the action, and the
    /// passed-in position is left unchanged.
    /// </summary>
    public override float GetExecutionTime(ref Vector3 position)
    {
        CheckForErrors(false);
        return 0f;
    }

    public override string GetLabel(bool adv)
    {
        return adv ? string.Format("{0} {1} to {2}", type, objectTag, position) : "ObjectMove";
    }
}

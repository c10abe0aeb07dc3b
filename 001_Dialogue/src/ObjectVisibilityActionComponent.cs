/*
 * Creates an ObjectVisibilityAction of the selected type for the tagged objects in the chosen
 * scene. It takes zero time and inherits the tag check and bounds gizmo.
 */
using UnityEngine;

[AddComponentMenu("Agents/Actions/Manipulate Object/Visibility")]
public class ObjectVisibilityActionComponent : ManipulateObjectActionComponent
{
    public ObjectVisibilityAction.ActionType type;

    public override AgentAction GetAction()
    {
       return new ObjectVisibilityAction(type, objectTag, scene);
    }

    public override float GetExecutionTime(ref Vector3 position)
    {
        CheckForErrors(false);
        return 0f;
    }

    public override string GetLabel(bool adv)
    {
        return adv ? string.Format("{0} {1}", type, objectTag) : "ObjectVisibility";
    }
}

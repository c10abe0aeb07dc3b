/*
 * Wraps an ObjectScriptAction of the chosen type for the tagged objects in the chosen scene. It
 * takes no time and shows the type and tag in its label.
 */
using System;
using UnityEngine;

[AddComponentMenu("Agents/Actions/Manipulate Object/Script")]
public class ObjectScriptActionComponent: ManipulateObjectActionComponent
{
	public ObjectScriptAction.ActionType type;

	public override AgentAction GetAction ()
	{
        return new ObjectScriptAction(type, objectTag, scene);
	}

    public override float GetExecutionTime(ref Vector3 position)
    {
		CheckForErrors(false);
		return 0f;
	}
	
	public override string GetLabel (bool adv)
	{
        return adv ? string.Format("{0} {1}", type, objectTag) : "ObjectScript";
	}
}

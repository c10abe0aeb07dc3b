/*
 * Builds a MiscAction from its type, an optional target tag and one string argument. It takes zero
 * time and validates the tag only when one is set.
 */
using System;
using UnityEngine;

[AddComponentMenu("Agents/Actions/Wait")]
public class MiscActionComponent : AgentActionComponent
{
    public MiscAction.Type type;
    public string targetTag = string.Empty;
	public string string1 = string.Empty;

    public override AgentAction GetAction()
    {
        return new MiscAction(type, targetTag, string1);
    }
    public override float GetExecutionTime(ref Vector3 position)
    {
		CheckForErrors(false);
		return 0f;
    }

    protected override void CheckForErrors(bool verbose)
    {
        error = false;
        // An empty tag means there is no target, so it is not looked up and cannot raise an error.
        if (targetTag != string.Empty)
        {
            try { GameObject.FindWithTag(targetTag); }
            catch (Exception)
            {
                error = true;
                if (verbose) Debug.LogWarning(string.Format("The tag \"{0}\" doesn't exist", targetTag));
            }
        }
    }
    
    public override string GetLabel(bool adv)
    {
        // The tag is appended in parentheses only when set. For example, tag Door adds " (Door)"
        // after the type name.
        return adv ? type.ToString()+ (targetTag != string.Empty ? " ("+targetTag+")" : string.Empty) : "Misc";
    }
    
    protected override void OnValidate()
    {
        base.OnValidate();
    }
}

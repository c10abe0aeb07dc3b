/*
 * Wraps the serialized Callback in a CallbackAction for the agent. It reports zero execution time
 * and the same label whether or not the detailed form is requested.
 */
using UnityEngine;

[AddComponentMenu("Agents/Actions/LoadMinigame")]
public class CallbackActionComponent : AgentActionComponent
{
    public Callback callback;

    public override AgentAction GetAction()
    {
        return new CallbackAction(callback);
    }
    public override float GetExecutionTime(ref Vector3 position)
    {
        CheckForErrors(false);
        return 0f;
    }
    
    public override string GetLabel(bool adv)
    {
        return adv ? "Callback" : "Callback";
    }

    protected override void OnValidate()
    {
        base.OnValidate();
    }
}

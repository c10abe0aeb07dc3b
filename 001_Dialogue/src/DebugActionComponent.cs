/*
 * Creates a DebugAction carrying the ID string. It reports zero time and does not call
 * CheckForErrors.
 */
using UnityEngine;

[AddComponentMenu ("Agents/Actions/Debug")]
public class DebugActionComponent: AgentActionComponent
{
	public string ID = string.Empty;
    public override AgentAction GetAction()
    {
        return new DebugAction(ID);
    }
    public override float GetExecutionTime(ref Vector3 position)
    {
		return 0;
	}
	
	public override string GetLabel (bool adv)
	{
        return adv ? "Debug " + ID : "Debug";
	}
    
}

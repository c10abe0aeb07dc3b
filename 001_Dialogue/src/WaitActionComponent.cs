using UnityEngine;

/// <summary>
/// Waits a number of seconds before the next action of the state.
/// </summary>
[AddComponentMenu("Agents/Actions/Wait")]
public class WaitActionComponent : AgentActionComponent
{
	// Seconds to wait.
	public float time;

	public override AgentAction GetAction()
	{
		return new WaitAction(time);
	}

	public override float GetExecutionTime(ref Vector3 position)
	{
		CheckForErrors(false);
		return time;
	}

	public override string GetLabel(bool adv)
	{
		return adv ? "Wait " + time.ToString("0.##") + " s" : "Wait";
	}
}

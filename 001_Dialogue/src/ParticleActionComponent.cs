/*
 * Creates a ParticleAction for the tagged objects, passing the type, the scene, the bValue flag
 * and whether to save the effect. It takes no time and shows bValue in its label.
 */
using UnityEngine;

[AddComponentMenu("Agents/Actions/Manipulate Object/Particle")]
public class ParticleActionComponent: ManipulateObjectActionComponent
{
	public ParticleAction.ActionType type;
	public bool bValue = false;
	public bool saveEffect = true;

	public override AgentAction GetAction ()
	{
        return new ParticleAction(type, objectTag, scene, bValue, saveEffect);
	}

    public override float GetExecutionTime(ref Vector3 position)
    {
		CheckForErrors(false);
		return 0f;
	}
	
	public override string GetLabel (bool adv)
	{
        return adv ? string.Format("{0} {1} bValue: {2}", type, objectTag, bValue) : "Particle";
	}
}

using UnityEngine;

/// <summary>
/// Invokes an animation on the agent's animation component.
/// </summary>
[AddComponentMenu("Agents/Actions/Animation")]
public class AnimationActionComponent: AgentActionComponent
{
	// Name of animation to play or container with animation
	public string animationName = string.Empty;

	// If animation should be looping or not.
	public bool loopAnimation = false;

	// If animation should blend with current animation
	public bool blendAnimation = false;

	// Blend time for fading in and out animation.
	public float blendTime = 0.0f;

	// If this action should wait until the animation is finished.
	public bool waitForAnimation = true;

    public override AgentAction GetAction()
    {
        return new AnimationAction(animationName, loopAnimation, waitForAnimation, blendAnimation, blendTime);
    }

    public override float GetExecutionTime(ref Vector3 position)
    {
        CheckForErrors(false);
        // The duration is cached in lastExecutionTime and recomputed only while isDirty is set.
        if (isDirty)
        {
            lastExecutionTime = 0;
            // A container name, or not waiting, gives 0, since only a plain animation has a known
            // length here.
            if (waitForAnimation && agent.template.HasAnimation(animationName))
            {
                RigInformation rigInfo = TemplateController.get.GetRigInformation(agent.template.rigID);
                // Clip length divided by rig speed. For example, a 2 s clip at speed 0.5 takes 4
                // s.
                lastExecutionTime = agent.template.GetAnimation(animationName).length / rigInfo.bodyAnimations.speed;
            }
            isDirty = false;
        }
        return lastExecutionTime;
    }

    public override string GetLabel(bool adv)
    {
		// The name may refer to a container or an animation. A container gets the short label.
		bool hasContainer = agent.template.HasContainer(animationName);
        if (adv)
        {
			if(hasContainer){
				return "Play [" + animationName + "]";
			}else{
                return (loopAnimation ? "Loop " : "Play ") + animationName + (blendAnimation ? " (Blend " + blendTime.ToString("0.##") + ")" : string.Empty);
			}
        }
        return "Animation";
    }

    protected override void CheckForErrors(bool verbose)
    {
        error = false;
		bool containerExists = agent.template.HasContainer(animationName);
		bool animationExists = agent.template.HasAnimation(animationName);
		
		// Either a container or an animation with this name is enough to pass.
		if( !containerExists && !animationExists ) {
			error = true;
			if (verbose) 
				Debug.LogWarning(string.Format("Agent didn't have an animation/container named \"{0}\"", animationName));
        }
    }
}

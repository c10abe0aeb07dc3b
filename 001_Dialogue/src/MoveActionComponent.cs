/*
 * Builds a MoveAction and, for the editor, predicts the route and travel time from where the agent
 * stands before the move. GetExecutionTime computes a path only while isDirty is set and caches it
 * in path and lastExecutionTime. It then sets the caller's position to the target, so the next
 * action starts from there. DrawGizmo draws the cached path and advances position the same way.
 * The checks and the speed and animation helpers all read agent.template, so an agent must be
 * assigned before any of them run.
 */
using UnityEngine;

/// <summary>
/// This action moves the agent to the specified target.
/// It uses the pathfinder to go around obstcales.
/// If MovementType is custom then speed and animation are ignored.
/// </summary>
[AddComponentMenu("Agents/Actions/Move")]
public class MoveActionComponent : AgentActionComponent
{
	// Where the agent should move to.
	public Vector3 target;

	// At what speed should the agent move
	public MovementType movementType; 

	// If we should go around obstacles or go in a straight line?
	public bool ignorePathfinding;

    /// <summary>
    /// Replaces the template speed only when movementType is CUSTOM.
    /// </summary>
    public float customSpeed;
    
    /// <summary>
    /// Used only when movementType is CUSTOM. It must exist on the agent's template, or the error
    /// check fails.
    /// </summary>
    public string customAnimation = string.Empty;
	
	// Calculated path around blocking obstacles.
	private NavPath path;
	
	/// <summary>
	/// Indexed by the integer value of movementType in DrawGizmo.
	/// </summary>
	private static Color[] gizmoLineColors = new Color[] { Color.white, Color.cyan, Color.magenta };

    public override AgentAction GetAction()
    {
        return new MoveAction(target, movementType, ignorePathfinding, customSpeed, customAnimation);
    }
    
    public override float GetExecutionTime(ref Vector3 position)
    {
        CheckForErrors(false);
        // Recalculates only when something changed and the setup is valid; otherwise the cached
        // path and time are reused.
        if (isDirty && !error)
        {
            path = CalculatePath(position, agent);

            if (path != null)
            {
                // Time is distance over speed, so a 12 m path at 3 m/s gives 4 s. A speed of zero
                // or less yields 0 instead of a division.
                lastExecutionTime = GetSpeed(agent) > 0 ? path.GetTravelDistance(position) / GetSpeed(agent) : 0f;
            }
            else
            {
                lastExecutionTime = 0f;
            }
            isDirty = false;
        }
        
        // Passes the end point back by reference, so the following action measures from where this
        // move finishes.
        position = target;

        return lastExecutionTime;
	}

    public override string GetLabel(bool adv)
    {
		return adv ? string.Format("{1} ({0} m/s)", GetSpeed(agent), (ignorePathfinding ? "Move straight" : "Follow path")) : "Move";
    }
	
	public override void DrawGizmo (ref Vector3 position)
	{
		// An erroneous move is drawn red; otherwise the colour follows the movement type.
		Color color = error ? Color.red : gizmoLineColors[(int)movementType];
		if(path != null) {
			// Joins the previous end point to the path's first point before drawing the path
			// itself.
			GizmoUtilities.DrawLine(position, path[0], color);
			path.Draw(color);
		} else {
			// With no computed path, only a red line and a red sphere mark the target.
			GizmoUtilities.DrawLine(position, target, Color.red);
			GizmoUtilities.DrawSphere(target, 0.5f, Color.red * 5f, 0.3f);
		}
        position = target;
	}

    protected override void CheckForErrors(bool verbose)
    {
		error = false;
        // The checks run in this order and stop at the first failure, so each call reports at most
        // one problem.
        if (agent.scene == Scene.None)
        {
            error = true;
            if (verbose)
                Debug.LogWarning(string.Format("The agents scene is none, this agent shouldn't be walking around"));
        }
        else if (!ignorePathfinding && !PathFinder.exist)
        {
            error = true;
            if (verbose)
                Debug.LogWarning(string.Format("Trying to use pathfinder but no pathfinder found"));
        }
        else if (!ignorePathfinding && PathFinder.exist && !PathFinder.get.HasMesh(agent.scene))
        {
            error = true;
            if (verbose) 
                Debug.LogWarning(string.Format("The pathfinder didn't have a mesh for {0}", agent.scene));
        }
        else if (GetSpeed(agent) <= 0f)
        {
            error = true;
            if (verbose)
                Debug.LogWarning(string.Format("The agents speed is {0}. Speed must be greater than 0", GetSpeed(agent)));
        }
        else if (!agent.template.HasAnimation(GetAnimationName(agent)))
        {
			Debug.Log ( agent +" "+ agent.template +" "+ GetAnimationName(agent));

            error = true;
            if (verbose) Debug.LogWarning(string.Format("The agent doesn't have an animation named \"{0}\"", GetAnimationName(agent)));
		}
    }

    private float GetSpeed(Agent agent)
    {
        // CUSTOM uses customSpeed; every other type looks up the template's speed table by
        // movement type.
        return movementType == MovementType.CUSTOM ? customSpeed : agent.template.movement.speed[movementType];
    }

    private string GetAnimationName(Agent agent)
    {
        switch (movementType)
        {
            case MovementType.NORMAL:
            case MovementType.FAST:
                return agent.template.movement.animation[movementType];
            case MovementType.CUSTOM:
                return customAnimation;
            default:
                // Any other type logs an error and falls back to the NORMAL animation.
                Debug.LogError(string.Format("MovementType {0} not handled", movementType));
                return agent.template.movement.animation[MovementType.NORMAL];
        }
    }

    private NavPath CalculatePath(Vector3 currentPosition, Agent agent)
    {
		NavPath newPath;
		// The navigation mesh is used only when pathfinding is wanted, a pathfinder exists, and it
		// has a mesh for the agent's scene. Otherwise a direct path from the current position to
		// the target is built.
		bool useMesh = !ignorePathfinding && PathFinder.exist && PathFinder.get.HasMesh(agent.scene);
        newPath = useMesh ? PathFinder.get.GetMesh(agent.scene).FindPath(currentPosition, target, agent.template.costFactors) : new NavPath(currentPosition, target, true);
		return newPath;
	}
}

/*
 * Walks an agent to a target point over several frames. Init builds a path, uses the pathfinder
 * unless it is bypassed or absent, queues a walk animation when the trip needs more than one frame
 * and marks the agent as a dynamic obstacle. Each Execute moves the agent along the path by speed
 * times frame time, and Done queues an idle animation and undoes the movement state. The path and
 * the current waypoint index are shared across these steps and are saved with the action.
 */
using UnityEngine;
using System.Collections;
using GameLibrary.Data;

public class MoveAction : AgentAction {
	public MoveAction() : this(Vector3.zero) {}
	public MoveAction(Vector3 target) : this(target, MovementType.NORMAL) {}
	public MoveAction(Vector3 target, MovementType movementType) : this(target, movementType, false, 0, string.Empty) {}
	/// <summary>
	/// A custom animation implies MovementType.CUSTOM with a fixed speed of 1.8, because GetSpeed
	/// reads customSpeed for that type.
	/// </summary>
	public MoveAction(Vector3 target, string customAnimation) : this(target, MovementType.CUSTOM, false, 1.8f, customAnimation) {}
	

	public Vector3 target;
	public MovementType movementType;
	public bool ignorePathfinding;
	public float customSpeed;

	NavPath path;
	int pathIndex;

	public string customAnimation = string.Empty;

	public MoveAction(Vector3 target, MovementType movementType, bool ignorePathfinding, float customSpeed, string customAnimation) {
		this.target = target;
		this.movementType = movementType;
		this.ignorePathfinding = ignorePathfinding;
		this.customSpeed = customSpeed;
		this.customAnimation = customAnimation;
	}

	public override void Init(Agent agent) {
		base.Init(agent);

		// CalculatePath also resets pathIndex to 0, so the LookAt below faces the first waypoint.
		path = CalculatePath(agent.position, agent);

		// recalculate the look target
		agent.LookAt(path[pathIndex]);

		// add an move animation if we use it for a lot of time so a small step won't require it
		float frameDistance = GetSpeed(agent) * Time.deltaTime;

		// With a speed of 2 and a 0.02 s frame, the agent covers 0.04 per frame, so any path
		// longer than that gets the walk animation.
		float realPathDistance = 0;
		Vector3 last = agent.position;

		// Sums the lengths between waypoints after each one is shifted to a safe position,
		// starting from the agent's own position.
		for (int i = 0; i < path.Count; i++) {
			Vector3 previous = last;
			Vector3 current = path[i];
			ObstacleController.get.GetSafeTargetPosition(agent, 0, ref current);
			realPathDistance += (current - previous).magnitude;
			last = current;
		}

		// will take 2 goes to walk the distance, add a walk animation
		if (realPathDistance > frameDistance) agent.AddAction(
			new AnimationAction(GetAnimationName(agent), true, false, true, 0.2f),
			true
		);


		// we are moving and don't want other deepend entities to take pathfinding into account
		ObstacleController.get.MakeObstacleDynamic(agent, true);
	}

	public override void Execute(Agent agent) {
		base.Execute(agent);

		// setup moveVector
		MoveAgent(agent, Time.deltaTime * GetSpeed(agent));
	}
	public override void Done(Agent agent) {
		base.Done(agent);

		// outside basket?
		if (Application.loadedLevelName == "Interior")
			agent.AddAction(new AnimationAction("IdleBasket", true, false, true, 0.2f), this);
		else
			agent.AddAction(new AnimationAction("Idle", true, false, true, 0.2f), this);

		pathIndex = 0;
		agent.moveVector = Vector2.zero;
		// Undoes the MakeObstacleDynamic(agent, true) call made in Init.
		ObstacleController.get.MakeObstacleDynamic(agent, false);

		if (agent is Player) AudioController.get.StopSound("_PlayerMoveSound");
	}

	/// <summary>
	/// Moves the agent by distance along the path and carries any leftover past a reached waypoint
	/// into a recursive call. Example: with distance 1 and the waypoint 0.4 away, the agent snaps
	/// onto the waypoint, pathIndex advances and the call recurses with 0.6. When the last waypoint
	/// is reached, the action is done and the leftover is dropped.
	/// </summary>
	void MoveAgent(Agent agent, float distance) {
		Vector3 target = path[pathIndex];
		ObstacleController.Avoidance avoidance = ObstacleController.Avoidance.NONE;
		if (ObstacleController.get != null) avoidance = ObstacleController.get.GetSafeTargetPosition(agent, distance, ref target);
		Vector3 vector = target - agent.position;
		float targetDistance = vector.magnitude;

		// check if we'll reach the target
		if (targetDistance < distance) {
			agent.position = target;

			// When the safe position came from avoidance, the agent has only reached a detour
			// point, so it chases the same waypoint again with the remaining distance.
			if (avoidance == ObstacleController.Avoidance.AVOID) {
				MoveAgent(agent, distance - vector.magnitude);
			} else {
				if (pathIndex == path.Count - 1) {
					isDone = true;
				} else {
					pathIndex += 1;
					MoveAgent(agent, distance - vector.magnitude);
				}
			}
		} else {
			// Moves a partial step toward the target: a vector of (3,0,4) has length 5, so with
			// distance 1 the step is (0.6,0,0.8).
			agent.moveVector = vector / targetDistance * distance;
			agent.position = agent.position + agent.moveVector;
			agent.LookAt(target);
		}
	}

	public override string ToString() {
		return string.Format(GetType().ToString() + ": target {0}, movementType {1}, ignorePathfinding {2}, customSpeed {3}, customAnimation {4}", target, movementType, ignorePathfinding, customSpeed, customAnimation);
	}

	float GetSpeed(Agent agent) {
		return movementType == MovementType.CUSTOM ? customSpeed : agent.template.movement.speed[movementType];
	}

	string GetAnimationName(Agent agent) {
		switch (movementType) {
			case MovementType.NORMAL:
			case MovementType.FAST:
				return agent.template.movement.animation[movementType];
			case MovementType.CUSTOM:
				return customAnimation;
			default:
				Debug.LogError(string.Format("MovementType {0} not handled", movementType));
				return agent.template.movement.animation[MovementType.NORMAL];
		}
	}

	NavPath CalculatePath(Vector3 currentPosition, Agent agent) {
		NavPath path;
		// A straight NavPath from the current position to the target is used when
		// ignorePathfinding is set or no PathFinder exists.
		bool usePathFinder = !ignorePathfinding && PathFinder.get != null;
		path = usePathFinder ? PathFinder.get.GetMesh(agent.scene).FindPath(currentPosition, target, agent.template.costFactors) : new NavPath(currentPosition, target, true);
		pathIndex = 0;
		return path;
	}

	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["target"] = target;
			hs["movementType"] = movementType;
			hs["ignorePathfinding"] = ignorePathfinding;
			hs["customSpeed"] = customSpeed;
			hs["customAnimation"] = customAnimation;
			// Only a flag goes into the Hashtable; the path itself is written through
			// Storage.Save. The setter builds an empty NavPath, which Storage.Load then fills.
			hs["path"] = path != null;
			if (path != null) Storage.Save(path);
			hs["pathIndex"] = pathIndex;
			return hs;
		}
		set {
			base.storageData = value;
			target = (Vector3)value["target"];
			movementType = (MovementType)(int)value["movementType"];
			ignorePathfinding = (bool)value["ignorePathfinding"];
			customSpeed = (float)value["customSpeed"];
			customAnimation = (string)value["customAnimation"];
			if ((bool)value["path"]) {
				path = new NavPath(Vector3.zero, Vector3.zero);
				Storage.Load(path);
			} else {
				path = null;
			}
			pathIndex = (int)value["pathIndex"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["target"] = Vector3.zero;
			hs["speedType"] = MovementType.NORMAL;
			hs["ignorePathfinding"] = false;
			hs["customSpeed"] = 0f;
			hs["customAnimation"] = string.Empty;
			hs["path"] = false;
			hs["pathIndex"] = 0;
			return hs;
		}
	}
	#endregion
}

public class MoveAction_Storage
{
	public MoveAction_Storage ()
	{
	}
}

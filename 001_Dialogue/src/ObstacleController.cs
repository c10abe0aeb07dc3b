using UnityEngine;
using System.Collections.Generic;

public class ObstacleController : MonoBehaviour
{
	#region VARIABLES
	//Property variables
	static ObstacleController instance = null;
	public LayerMask obstacleLayers;
	
	public float viewRadius = 3f;
	public float agentSizeRadius = 0.35f;
	public float pushMinDistance = 0.55f;
	public float pushMaxDistance = 1f;

	//Specific reference variables
	private Dictionary<int, Obstacle> obstacles;
	private Obstacle[] nearbyObstacles;
	
	//Specific necessary variables
	private bool initialized = false;
	private int obstacleMask;
	//Debug variables
	private bool drawGizmos = true;
	#endregion
	#region CONSTRUCTORS
	public static ObstacleController get
	{
		get
		{
			if (instance == null)
			{
				// Init runs here on first access when the scene object was found but not
				// initialized yet.
				instance = FindObjectOfType(typeof(ObstacleController)) as ObstacleController;
				
				if (instance != null)
				{
					if (!instance.initialized) //Instance found but not initialized yet
					{
						instance.Init();
					}
					
					// Kept across scene loads, so obstacles from earlier scenes stay in the
					// dictionary; IsPositionSafe skips those whose collider is gone.
					DontDestroyOnLoad(instance);
				}
			}
			
			return instance;
		}
	}
	#endregion
	#region GETTERS & SETTERS
	#endregion
	#region INITIALIZATION FUNCTIONS
	private void Awake()
	{
		// Runs only after another access has set instance; a duplicate created before that
		// survives.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			enabled = false;
		}
	}
	
	private void Init()
	{
		obstacles = new Dictionary<int, Obstacle>();
		obstacleMask = obstacleLayers.value;
		initialized = true;
	}

	public void AddObstacle(Agent agent, GameObject puppet, Obstacle.Shape shape)
	{
		if (shape == Obstacle.Shape.NONE)
		{
			Debug.LogWarning(string.Format(@"Cannot make ""{0}"" an obstacle when its obstacle shape is {1}", puppet.name, shape), puppet);
			return;
		}
		else if (shape == Obstacle.Shape.CIRCLE) // Circles are handled as boxes
		{
			shape = Obstacle.Shape.BOX;
		}

		if (shape == Obstacle.Shape.BOX)
		{
			BoxCollider collider = puppet.AddComponent(typeof(BoxCollider)) as BoxCollider;
			collider.size = agent.template.obstacleSize;
			// The center is in the puppet's local space: half the height up, so the box stands on
			// the ground.
			collider.center = Vector3.up * collider.size.y / 2;
			// Keyed by collider instance id, the same key that GetSafeTargetPosition and
			// GetNearbyObstacles look up. Add throws if the puppet is registered twice.
			obstacles.Add(collider.GetInstanceID(), new Obstacle(agent, puppet.collider));
		}
		else
		{
			Debug.LogWarning(string.Format(@"Unsupported obstacle shape for ""{0}"". Obstacle avoidance will ignore this obstacle's existence", puppet.name), puppet);
		}
	}
	#endregion
	#region TESTS
	[ContextMenu("TEST")]
	private void TEST()
	{

	}
	#endregion
	#region DYNAMIC AVOIDANCE FUNCTIONS
	public enum Avoidance
	{
		NONE,
		AVOID,
		UNREACHABLE
	}
	/// <summary>
	/// Gets the new target position if the current target position will cause the Agent to collide with something.
	/// </summary>
	/// <returns><c>Avoidance.NONE</c> if no collision will occur. <c>Avoidance.AVOID</c> if collision would occur with a standing obstacle. <c>Avoidance.UNREACHABLE</c> if the target position is inside a standing obstacle's safezone.</returns>
	/// <param name="agent">Agent.</param>
	/// <param name="targetPosition">Target position.</param>
	public Avoidance GetSafeTargetPosition(Agent agent, float distance, ref Vector3 targetPosition)
	{
		Avoidance avoidance = Avoidance.NONE;
		
		// Agents without a puppet collider always get NONE and their target is never changed.
		if (agent.puppetCollider != null) // If this is an obstacle
		{
			Vector2 position = Utilities.Vector3ToVector2(agent.position);
			Vector2 lastTargetPosition = Utilities.Vector3ToVector2(targetPosition);
			
			// Prepare necessary obstacle properties for later use
			nearbyObstacles = GetNearbyObstacles(agent);
			Obstacle obstacle;
			if(obstacles.ContainsKey(agent.puppetCollider.GetInstanceID()))
			{
				obstacle = obstacles[agent.puppetCollider.GetInstanceID()];
			}
			else
			{
				obstacle = null;
			}
			
			//Remove position on/in standing obstacle and obstacle we have lower push rank than
			Vector2 newTargetPosition = lastTargetPosition;
			foreach (Obstacle obstacl in nearbyObstacles) 
			{
				if (obstacl.properties.blocking)
				{
					// We must avoid obstacles that are not pushable, that outrank us, or any
					// obstacle when we are not registered ourselves.
					if (!obstacl.properties.pushable || obstacle == null || obstacl.properties.pushRank > obstacle.properties.pushRank)
					{
						if (!obstacl.properties.moving && obstacl.IsPointInside(lastTargetPosition))
						{
							avoidance = Avoidance.UNREACHABLE;
							
							newTargetPosition = obstacl.GetEscapePoint(lastTargetPosition, position - lastTargetPosition); // Escape back towards our current position
							
							foreach (Obstacle obst in nearbyObstacles) // Make sure newTargetPosition isn't inside another obstacle
							{
								if (obst != obstacl && obst.properties.blocking && !obst.properties.pushable && !obst.properties.moving && obst.IsPointInside(newTargetPosition))
								{
									// Every check compares against the escape point itself, so a
									// later obstacle that overlaps any earlier one also sends us
									// back.
									newTargetPosition = position; // If the path is blocked from both sides just go back on the same path
								}
							}
						}
					}
				}
			}
			
			List<Obstacle> obstaclesHit = new List<Obstacle>(nearbyObstacles.Length);
			
			bool obstaclesLeft = true;
			// After each new waypoint the scan restarts, since the shorter leg can cross another
			// obstacle. Each obstacle is handled once, so the loop ends.
			while (obstaclesLeft)
			{
				obstaclesLeft = false;
				foreach (Obstacle obstacl in nearbyObstacles) 
				{
					if (obstacl.properties.blocking)
					{
						if (!obstacl.properties.pushable || obstacle == null || obstacl.properties.pushRank > obstacle.properties.pushRank)
						{
							if (!obstacl.properties.moving && !obstaclesHit.Contains(obstacl))
							{
								if (obstacl.LineCrosses(position, newTargetPosition))
								{
									Vector2 lastPosition = newTargetPosition;
									newTargetPosition = obstacl.GetAvoidancePoint(position, newTargetPosition); // NOTE: Careful when changing from newTargetPosition to position; since GetAvoidancePoint() goes around the safe zone; not the obstacle silhouette
									if(newTargetPosition != lastPosition) // If this obstacle generated an avoidance point we want to record it and re-run the loop, since we already know we are going to avoid something. This way we avoid the situation where we actually want to go somewhere but then we collide with something after the avoidance position
									{
										obstaclesHit.Add(obstacl);
										obstaclesLeft = true;
										// Only one avoidance per pass; the scan starts over against
										// the new target. Without one, the scan goes on.
										break;
									}
								}
							}
						}
					}
				}
			}
			
			if (obstaclesHit.Count > 0)
			{
				avoidance = Avoidance.AVOID;
			}
			
			//Push obstacle if this obstacle have a new position and it collides with another obstacle
			if (obstacle != null && obstacle.properties.pushing && newTargetPosition != obstacle.position)
			{
				foreach(Obstacle obst in nearbyObstacles)
				{
					if (obst.properties.pushable)
					{
						obstacle.PushObstacle(newTargetPosition, obst, distance, nearbyObstacles);
					}
				}
			}
			
			// The target is overwritten only when something changed it; pushing alone leaves it
			// untouched.
			if (avoidance != Avoidance.NONE)
			{
				targetPosition = Utilities.Vector2ToVector3(newTargetPosition);
			}
		}
		return avoidance;
	}
	#endregion
	#region NAVMESH AVOIDANCE FUNCTIONS
	public void MakeObstacleDynamic(Agent agent, bool dynamic)
	{
		if (agent.puppetCollider != null) // If this is an obstacle
		{
			Obstacle obstacle;
			if(obstacles.ContainsKey(agent.puppetCollider.GetInstanceID()))
			{
				obstacle = obstacles[agent.puppetCollider.GetInstanceID()];
			}
			else
			{
				obstacle = null;
			}

			if(obstacle != null)
			{
				obstacle.properties.pushing = dynamic;
				// A dynamic obstacle pushes others and is ignored as a blocker by other agents.
				obstacle.properties.blocking = !dynamic;
				obstacle.properties.moving = dynamic;
			}
		}
	}
	#endregion
	#region WALK SPACE FUNCTIONS
	/// <summary>
	/// Moves Agents out of the safe zones of nearby obstacles.
	/// </summary>
	/// <param name="agents">Agents to check.</param>
	public void MoveToSafety(Agent[] agents)
	{
		foreach (Agent agent in agents)
		{
			if (agent.inScene)
			{
				nearbyObstacles = GetNearbyObstacles(agent);
				
				foreach (Obstacle obstacle in nearbyObstacles)
				{
					if (obstacle.IsPointInside(agent.position))
					{
						agent.position = obstacle.GetEscapePoint(agent.position, agent.rotation);
						// Only the first safe zone found is left; the escape point may lie inside
						// another one.
						break;
					}
				}
			}
		}
	}
	#endregion
	#region UTILITY FUNCTIONS
	#region SAFE ZONE FUNCTIONS
	public bool IsPositionSafe(Vector3 position)
	{
		bool safe = true;
		Vector2 target = Utilities.Vector3ToVector2(position);
		foreach (Obstacle obstacle in obstacles.Values)
		{
			if (obstacle.collider != null && obstacle.IsPointInside(target)) // Entries of colliders destroyed with an earlier scene are skipped
			{
				safe = false;
				break;
			}
		}
		return safe;
	}
	#endregion
	#region OVERLAP SPHERE FUNCTIONS
	public Obstacle[] GetNearbyObstacles(Agent agent)
	{
		Collider[] colliders = Physics.OverlapSphere(agent.position, viewRadius, obstacleMask);
		
		Obstacle[] nearbyObstacles;
		
		if (colliders.Length > 0) // If any obstacles found nearby
		{
			List<Obstacle> nearbyObstacleList = new List<Obstacle>(colliders.Length);
			for (int i = 0; i < colliders.Length; i++) // Update all nearby obstacles
			{
				Collider overlappedCollider = colliders[i];
				
				int ID = overlappedCollider.GetInstanceID();
				// Excluding our own collider keeps an agent from avoiding or pushing itself.
				if (agent.puppetCollider == null || ID != agent.puppetCollider.GetInstanceID()) // Don't update this obstacle incase this is also one
				{
					Obstacle obstacle;
					if (obstacles.ContainsKey(ID))
					{
						obstacle = obstacles[ID];
						// Existing obstacles are refreshed here; new ones are built up to date in
						// their constructor.
						obstacle.Update();
					}
					else
					{
						obstacle = new Obstacle(overlappedCollider);
						obstacles.Add(ID, obstacle);
					}
					nearbyObstacleList.Add(obstacle);
				}
			}
			
			nearbyObstacles = nearbyObstacleList.ToArray();
		}
		else // No nearby obstacles found
		{
			nearbyObstacles = new Obstacle[0];
		}

		return nearbyObstacles;
	}
	#endregion
	#region GENERAL UTILITY FUNCTIONS
	void Update()
	{
	}
	
	[ContextMenu("Update All Safe Zones")]
	private void UpdateAllSafeZones()
	{
		if (!initialized || obstacles == null) { Init(); }
		
		// A huge sphere at the origin gathers every obstacle collider in the scene.
		Collider[] colliders = Physics.OverlapSphere(Vector3.zero, 100000f, obstacleMask);
		foreach (Collider collider in colliders)
		{
			if (!obstacles.ContainsKey(collider.GetInstanceID()))
			{
				obstacles.Add(collider.GetInstanceID(), new Obstacle(collider));
			}
			else
			{
				// Replaces existing entries; agent obstacles on these layers get their agent link
				// back below.
				obstacles[collider.GetInstanceID()] = new Obstacle(collider);
			}
		}
		
		if (Application.isPlaying)
		{
			if (GameController.get != null)
			{
				foreach (Agent agent in GameController.get.agents)
				{
					if (agent.puppetCollider != null)
					{
						int ID = agent.puppetCollider.GetInstanceID();
						obstacles[ID] = new Obstacle(agent, agent.puppetCollider);
					}
				}
				initialized = true;
			}
			else
			{
				Debug.LogWarning("Unable to initialize ObstacleController for agents because no GameController was found");
			}
		}
	}
	#endregion
	#endregion
	#region DEBUG FUNCTIONS
	#region UNITY
	[ContextMenu ("Toggle draw")]
	private void ToggleDraw()
	{
		drawGizmos = !drawGizmos;
	}

	private void OnDrawGizmos()
	{
		if (drawGizmos)
		{
			if (Application.isEditor)
			{
				// Rebuilds all safe zones on every gizmo draw, including in play mode inside the
				// editor.
				UpdateAllSafeZones();
			}
			
			if (obstacles != null)
			{
				foreach (KeyValuePair<int, Obstacle> obstacle in obstacles)
				{
					bool colliding = false;
					foreach (KeyValuePair<int, Obstacle> obst in obstacles)
					{
						if (obstacle.Value != obst.Value && !colliding)
						{
							if (obst.Value.ObstacleIntersects(obstacle.Value))
							{
								colliding = true;
							}
						}
					}

					bool outside = obstacle.Value.IsOutsideWalkMesh();
					
					obstacle.Value.DrawGizmo(colliding || outside);
				}
			}
		}
	}
	#endregion
	#endregion
}

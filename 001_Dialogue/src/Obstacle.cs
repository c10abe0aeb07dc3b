using UnityEngine;

public class Obstacle
{
	#region STRUCTS
	public class Properties
	{
		public bool pushable;
		public bool pushing;
		public PushRank pushRank;

		public bool blocking;
		public bool moving;

		public Properties(bool pushable, bool pushing, PushRank pushRank, bool blocking, bool moving)
		{
			this.pushable = pushable;
			this.pushing = pushing;
			this.pushRank = pushRank;

			this.blocking = blocking;
			this.moving = moving;
		}

		override public string ToString()
		{
			return string.Format(
				@"pushable:{0} pushing:{1} pushRank:{4} blocking:{2} moving:{3}",
				pushable, pushing, blocking, moving, pushRank
				);
		}
	}
	#endregion
	#region ENUMS
	public enum Shape
	{
		NONE ,
		CIRCLE,
		BOX
	}
	
	public enum PushRank
	{
		LOW,
		MEDIUM,
		HIGH
	}
	#endregion
	#region VARIABLES
	//General variables
	public Properties properties = new Properties(true, false, PushRank.HIGH, true, false);

	//General positioning variables
	private Vector3[] boundsPoints;
	private Vector2[] groundPoints;
	private Polygon silhouette;
	private Polygon safeZone;
	private AvoidancePath shortestPath;
	private AvoidancePath[] paths;
	private NavNode lastNavNode;

	//Specific reference variables
	private Agent agent;
	
	//Specific necessary variables
	private Vector2 originalPosition = Vector2.zero;
	private float currentRotation;
	private int lastFrame = -1;

	public BoxCollider collider;
	private Transform colliderTransform;
	#endregion
	#region CONSTRUCTORS
	public Obstacle(Agent agent, Collider collider)
	{
		if (IsBoxCollider(collider))
		{
			this.agent = agent;
			this.collider = collider as BoxCollider;
			this.colliderTransform = collider.transform;

			if (agent is Player)
			{
				properties.pushRank = PushRank.MEDIUM;
			}
			properties.pushable = true;
			properties.pushing = false;
			properties.blocking = true;
			properties.moving = false;

			Update();
		}
	}

	public Obstacle(Collider collider)
	{
		if (IsBoxCollider(collider))
		{
			this.agent = null;
			this.collider = collider as BoxCollider;
			this.colliderTransform = collider.transform;
			
			properties.pushable = false;
			properties.pushing = false;
			properties.blocking = true;
			properties.moving = false;

			Update();
		}
	}
	#endregion
	#region GETTERS & SETTERS
	public Vector2 position
	{
		get
		{
			return collider != null ? Utilities.Vector3ToVector2(colliderTransform.position) : Vector2.zero;
		}
		set
		{
			Vector3 delta = Utilities.Vector2ToVector3(value - position);

			if (agent != null)
			{
				agent.position += delta;
			}
			else
			{
				colliderTransform.position += delta;
			}
		}
	}

	public GameObject debugGameObject
	{
		get
		{
			return agent != null ? agent.gameObject : collider.gameObject;
		}
	}

	public int id
	{
		get
		{
			return collider.GetInstanceID();
		}
	}

	private NavMesh _navMesh = null;
	private NavMesh navMesh
	{
		get
		{
			if (_navMesh == null || (agent != null && _navMesh.scene != agent.scene)) // agent != null && _navMesh.scene != agent.scene  ==>  our scene has changed and the NavMesh needs to be replaced
			{
				string sceneName = agent != null ? agent.scene.ToString() : Application.loadedLevelName;

				if (PathFinder.get.HasMesh(sceneName))
				{
					_navMesh = PathFinder.get.GetMesh(sceneName);
				}
				else
				{
					_navMesh = null;
				}
			}
			return _navMesh;
		}
	}
	#endregion
	#region INITIALIZATION FUNCTIONS
	private bool IsBoxCollider(Collider collider)
	{
		bool result = collider is BoxCollider;
		if (!result)
		{
			Debug.LogError("Only BoxCollider is supported at this time", collider.transform);
		}
		return result;
	}
	#endregion
	#region DYNAMIC AVOIDANCE FUNCTIONS
	/// <summary>
	/// Pushes the obstacle.
	/// </summary>
	/// <param name="myTargetPosition">Position what this obstacle is targeted to.</param>
	/// <param name="obstacle">Obstacle to be pushed.</param>
	/// <param name="distance">The remaining distance from this obstacle to its target position.</param>
	/// <param name="obstacles">All the other nearby obstacles.</param>
	/// <remarks>
	/// If multiple pushing occurs in the same frame this has to be the last thing to be generated since collision detection is based on the last update of the pushed obstacle.
	/// </remarks>
	public void PushObstacle(Vector2 myTargetPosition, Obstacle obstacle, float distance, Obstacle[] obstacles)
	{
		if (myTargetPosition == position)
		{
			return;
		}
		
		if (agent == null)
		{
			Debug.LogError("You probably only want agent obstacles to push other obstacles. Please check that you do not have buggy code somewhere");
			return;
		}

		// Higher rank pushes lower rank; on equal rank the larger collider instance id wins, so of
		// two equal-rank agents only one pushes the other.
		if (properties.pushRank > obstacle.properties.pushRank || (properties.pushRank == obstacle.properties.pushRank && id > obstacle.id))
		{
			// Unit vector from us toward the pushed obstacle; left as zero when both positions
			// coincide, which avoids a divide by zero.
			Vector2 pushPosition = obstacle.position - position;
			float projectionLength = pushPosition.magnitude;
			pushPosition = projectionLength > 0 ? pushPosition / projectionLength : pushPosition;
			Vector2 velocityDirection = myTargetPosition - position;
			velocityDirection = velocityDirection != Vector2.zero ? velocityDirection / velocityDirection.magnitude : velocityDirection;
			Vector2 invertedVelocityDirection = new Vector2(-velocityDirection.y, velocityDirection.x); // Direction perpendicular to the velocity
			// Flips the perpendicular so it points to the same side as the pushed obstacle, so it
			// is shoved sideways away from our path.
			if (Vector2.Dot(invertedVelocityDirection, pushPosition) < 0)
			{
				invertedVelocityDirection = -invertedVelocityDirection;
			}
			
			// With 1 the whole push goes sideways to our movement; the first term, along the line
			// between the two, then drops out.
			float pushIntensity = 1f; // Value in [0, 1]; 0 = totally to the left/right  1 = totally in the line of sight: push smallest amount  max_distance = smaller_radius + distance
			float pushVariable; // Value in [0, 1]; The closer obstacles are the more they push

			if (projectionLength <= ObstacleController.get.pushMinDistance)
			{
				pushVariable = 1;
			}
			else if (projectionLength <= ObstacleController.get.pushMaxDistance)
			{
				// Linear falloff between the two distances; with the defaults 0.55 and 1, a
				// distance of 0.775 gives (1 - 0.775) / 0.45 = 0.5.
				pushVariable = (ObstacleController.get.pushMaxDistance - projectionLength) / (ObstacleController.get.pushMaxDistance - ObstacleController.get.pushMinDistance);
			}
			else 
			{
				pushVariable = 0;
			}
			
			if (pushVariable > 0)
			{
				// Get push vector
				Vector2 offset = (1 - pushIntensity) * distance * pushPosition + pushIntensity * distance * invertedVelocityDirection;
				offset *= pushVariable;


				Vector2 dir = offset != Vector2.zero ? offset / offset.magnitude : offset; // Normalize offset vector
				Vector2 newPosition = obstacle.position + offset;
				// Only non-pushable obstacles are checked here; pushable ones may still be
				// overlapped by the new position.
				foreach (Obstacle obs in obstacles) // Make sure the obstacle doesn't push another obstacle by mistake ^_^
				{
					if (obs != obstacle && !obs.properties.pushable && obs.IsPointInside(newPosition))
					{
						newPosition = obs.GetEscapePoint(newPosition, -dir);
						break;
					}
				}
				
				if (navMesh != null)
				{
					// The pushed obstacle's lastNavNode is updated by reference, and the edge
					// lines of that node are then used for clipping.
					if (navMesh.IsPointOutside(Utilities.Vector2ToVector3(newPosition), ref obstacle.lastNavNode)) // Is the new position outside the NavMesh walkable area?
					{
						if (!navMesh.IsPointOutside(Utilities.Vector2ToVector3(obstacle.position), ref obstacle.lastNavNode)) // Are they still inside the NavMesh? ==> Only push them up to the NavMesh edge and move us back instead
						{
							Line[] lines = obstacle.lastNavNode.GetLines();
							bool hit = false;
							foreach (Line line in lines)
							{
								Vector2 intersectionPoint;
								hit = Line.LineIntersection(Utilities.Vector3ToVector2(line.start), Utilities.Vector3ToVector2(line.end), obstacle.position, newPosition, out intersectionPoint);
								if (hit)
								{
									newPosition = intersectionPoint;
									
									// When the push is clipped at the NavMesh edge, we step back
									// by the full offset instead, so the pair still moves apart.
									Vector2 newMyPos = position - offset;
									foreach (Obstacle obs in obstacles) // Make sure the obstacle doesn't push another obstacle by mistake ^_^
									{
										if (obs != this && !obs.properties.pushable && obs.IsPointInside(newMyPos))
										{
											newMyPos = obs.GetEscapePoint(newMyPos, -dir);
											break;
										}
									}
									
									position = newMyPos;

									break;
								}
							}
							// No edge of the node crossed the push segment, so the pushed obstacle
							// is left where it is.
							if (!hit)
							{
								newPosition = obstacle.position;
							}
						}
						else // They are already outside the NavMesh; don't push them any further
						{
							newPosition = obstacle.position;
						}
					}
				}
				
				// Assigning position moves the agent or the collider transform; the silhouette and
				// safe zone follow only at that obstacle's next Update.
				obstacle.position = newPosition;
			}
		}
	}
	#endregion
	#region NAVMESH FUNCTIONS
	/// <summary>
	/// Determines whether this instance is (partly) outside the NavMesh.
	/// </summary>
	/// <returns><c>true</c> if this instance is outside walk mesh; otherwise, <c>false</c>.</returns>
	public bool IsOutsideWalkMesh()
	{
		bool result = false;
		if (navMesh)
		{
			// Stops at the first safe zone corner outside the NavMesh; result is assigned before
			// i++, so every corner up to that one is tested.
			for (int i = 0; i < safeZone.Count && !result; result = navMesh.IsPointOutside(Utilities.Vector2ToVector3(safeZone[i]), ref lastNavNode), i++) {}
		}
		return result;
	}
	#endregion
	#region SAFEZONE FUNCTIONS
	/// <summary>
	/// Determines whether the specified point is inside this obstacle's safe zone.
	/// </summary>
	/// <returns><c>true</c> if the specified point is inside; otherwise, <c>false</c>.</returns>
	/// <param name="point">Point.</param>
	public bool IsPointInside(Vector2 point)
	{
		return safeZone != null ? safeZone.IsPointInside(point) : false;
	}

	/// <summary>
	/// Gets the squared distance between the point and its nearest side on the safe zone.
	/// </summary>
	/// <returns>The squared distance.</returns>
	/// <param name="point">Point.</param>
	public float SqrDistance(Vector2 point)
	{
		return safeZone != null ? safeZone.SqrDistance(point) : 0;
	}

	/// <summary>
	/// Determines whether this instance intersects the straight line between lineStart and line end.
	/// </summary>
	/// <returns><c>true</c> if it crosses the line; otherwise, <c>false</c>.</returns>
	/// <param name="lineStart">Line start.</param>
	/// <param name="lineEnd">Line end.</param>
	public bool LineCrosses(Vector2 lineStart, Vector2 lineEnd)
	{
		return safeZone != null ? safeZone.LineCrosses(lineStart, lineEnd) : false;
	}
	#endregion
	#region ESCAPES
	/// <summary>
	/// Gets the point from which the position can escape the obstacle.
	/// </summary>
	/// <returns>The escape point.</returns>
	/// <param name="position">Point.</param>
	/// <param name="rotation">Rotation.</param>
	public Vector3 GetEscapePoint(Vector3 position, Quaternion rotation)
	{
		return Utilities.Vector2ToVector3(GetEscapePoint(Utilities.Vector3ToVector2(position), Utilities.Vector3ToVector2(rotation * -Vector3.forward)));
	}

	/// <summary>
	/// Gets the point from which the position can escape the obstacle.
	/// </summary>
	/// <returns>The escape point.</returns>
	/// <param name="position">Position.</param>
	/// <param name="escapeDirection">Escape direction.</param>
	public Vector2 GetEscapePoint(Vector2 position, Vector2 escapeDirection)
	{
		Vector2 escapePoint;
		Vector2[] intersectionPoints; 
		// Casts a ray 1000 units long from the position; the first hit on the safe zone border
		// becomes the exit point.
		if (safeZone.LineIntersects(position, position + 1000 * escapeDirection, out intersectionPoints))
		{
			escapePoint = intersectionPoints[0] + 0.001f * escapeDirection; // Add a little offset to make sure the agent doesn't end up on the intersection line
		}
		else
		{
			escapePoint = position;
			Debug.LogWarning(string.Format("Could not escape from obstacle safe zone! Is the position {0} actually inside the safe zone?", position));
		}
		return escapePoint;
	}
	#endregion
	#region UPDATE FUNCTIONS
	public override string ToString()
	{
		return string.Format("{0}", collider.gameObject.name);
	}
	#region BOXCOLLIDER
	/// <summary>
	/// Updates obstacle position, rotation and so on.
	/// </summary>
	public void Update()
	{
		// Several agents can query the same obstacle in one frame; translating twice would shift
		// the polygons by the same offset again.
		if (lastFrame != Time.frameCount) // Only update once per frame
		{
			lastFrame = Time.frameCount;

			// boundsPoints is set only by UpdatePoints, so null means the polygons have not been
			// built yet.
			if (boundsPoints != null) // If this obstacle is already initialized
			{
				UpdateTranslation(); // Translation has to be updated first to make sure the rotation isn't done around the old position
				UpdateRotation(ref currentRotation, colliderTransform.eulerAngles.y);
			}
			else // If this obstacle is being initialized
			{
				currentRotation = colliderTransform.eulerAngles.y;
				if (collider != null)
				{
					Vector3 center = collider.center;
					Vector3 size = collider.size;
					Bounds bounds = new Bounds(center, size);
					UpdatePoints(bounds, colliderTransform);
				}
				else // If collider still isn't initialized
				{
					string agentName = agent != null ? "\"" + agent.name + "\"" : "the GameObject";
					Debug.LogWarning(string.Format(@"Please add a physics Collider component to {0} if you want to use it as an obstacle", agentName));
				}
			}

			// The next translation is measured from this position, so it must be stored after both
			// the init branch and the update branch.
			originalPosition = position; // Update the origin for next Update call
		}
	}
	
	private void UpdateTranslation()
	{
		Vector2 offset = position - originalPosition; // Distance moved
		silhouette.Translate(offset);
		safeZone.Translate(offset);
	}
	
	public void UpdateRotation(ref float currentRotation, float newRotation)
	{
		// The angle is current minus new, so Polygon.Rotate is expected to use the opposite sign
		// to Unity's Y rotation.
		float offset = Mathf.Deg2Rad * (currentRotation - newRotation); // Radians to rotate
		
		if (offset != 0)
		{
			silhouette.Rotate(offset, position);
			safeZone.Rotate(offset, position);
			// This assigns the ref argument, which from Update is the currentRotation field
			// itself.
			currentRotation = newRotation;
		}
	}
	
	/// <summary>
	/// Calculates points on the bounding box for the obstacle and creates the silhouette and safe zone.
	/// </summary>
	/// <param name="bounds">Bounds.</param>
	/// <param name="transform">Transform.</param>
	private void UpdatePoints(Bounds bounds, Transform transform)
	{
		// Corners 0-3 come from the min corner and 4-7 from the max corner; only their ground
		// projection is used further on.
		boundsPoints = new Vector3[8]; // All points on the Bounding box
		GetEndPoints(transform, bounds.min, bounds.max, ref boundsPoints, 0);
		GetEndPoints(transform, bounds.max, bounds.min, ref boundsPoints, 4);
		
		groundPoints = new Vector2[boundsPoints.Length];
		for (int i = 0; i < boundsPoints.Length; i++)
		{
			groundPoints[i] = Utilities.Vector3ToVector2(boundsPoints[i]);
		}
		
		// The hull of the eight projected corners gives the footprint, whatever the box's
		// rotation.
		silhouette = ConvexHull2D.GetHull(groundPoints); // Simple silhouette of the obstacle
		safeZone = Polygon.Enlarge(silhouette, colliderTransform, ObstacleController.get.agentSizeRadius); // The safe zone is the obstacle silhouette enlarged by an offset
	}
	
	private void GetEndPoints(Transform transform, Vector3 me, Vector3 other, ref Vector3[] points, int index)
	{
		points[index++] = transform.TransformPoint(me);
		// The other corners at this corner's height take x, z or both from the opposite corner.
		points[index++] = transform.TransformPoint(me + new Vector3(0, 0, other.z - me.z));
		points[index++] = transform.TransformPoint(me + new Vector3(other.x - me.x, 0, 0));
		points[index] = transform.TransformPoint(me + new Vector3(other.x - me.x, 0, other.z - me.z));
	}
	#endregion
	#endregion
	#region SAFE ZONE INTERSECTION FUNCTIONS
	/// <summary>
	/// Gets slice points by a line from the polygon's safe zone.
	/// </summary>
	/// <returns>Array of "pointLocation" (see Line.GetPointLocation) sorted points from the safe zone.</returns>
	/// <param name="lineStart">Line start.</param>
	/// <param name="lineEnd">Line end.</param>
	private AvoidancePath GetSlicePath(Polygon polygon, Vector2 lineStart, Vector2 lineEnd, int sliceStart, int sliceEnd, int sliceLength, PointLocation pointLocation)
	{
		// Capacity holds lineStart, the slice vertices and lineEnd.
		AvoidancePath closestSlicePoints = new AvoidancePath(2 + sliceLength);
		closestSlicePoints.Add(lineStart);
		
		// Walks the polygon clockwise when the slice lies on the left of the line, and
		// counter-clockwise otherwise.
		bool repeatClockwise = pointLocation == PointLocation.Left;
		int start;
		int end;
		
		if (repeatClockwise)
		{
			start = sliceStart;
			end = sliceEnd;
		}
		else
		{
			start = sliceEnd;
			end = sliceStart;
		}
		
		int next;
		for (; start != end; start = next)
		{
			next = repeatClockwise ? polygon.NextVertexIndex(start) : polygon.PrevVertexIndex(start);
			// Skips leading vertices that can't be seen from lineStart, keeping the first whose
			// next vertex turns to the slice side.
			if (Line.GetPointLocation(polygon[start], lineStart, polygon[next]) == pointLocation)
			{
				closestSlicePoints.Add(polygon[start]);
				break;
			}
		}
		
		if (start == end)
		{
			closestSlicePoints.Add(polygon[start]);
		}
		
		while (start != end)
		{
			start = repeatClockwise ? polygon.NextVertexIndex(start) : polygon.PrevVertexIndex(start);
			// Adds vertices while each one keeps the path turning to the same side toward lineEnd;
			// stops at the first vertex that can see lineEnd.
			if (Line.GetPointLocation(polygon[start], closestSlicePoints[closestSlicePoints.Count - 1], lineEnd) != pointLocation)
			{
				break;
			}
			closestSlicePoints.Add(polygon[start]);
		}
		
		closestSlicePoints.Add(lineEnd);
		
		return closestSlicePoints;
	}
	
	/// <summary>
	/// Gets the avoidance paths around the obstacle.
	/// </summary>
	/// <returns>Array of slices; sorted with lowest collision point index first.</returns>
	/// <param name="lineStart">Line start.</param>
	/// <param name="lineEnd">Line end.</param>
	private AvoidancePath[] GetAvoidancePaths(Vector2 lineStart, Vector2 lineEnd)
	{
		int intersectionCount = 0;
		int firstIntersectionStart = -1; // Start index for the safe zone line hit by lineStart -> lineEnd
		int firstSliceLength = 0;
		
		int i = 0;
		PointLocation pointLocation = PointLocation.On; // Variable for keeping track of whether the lineEnd is on left or right side of Line.GetPointLocation(silhouette[i], lineStart, lineEnd);
		// Assumes the line actually splits the convex safe zone; if every vertex lies on one side,
		// the loop below never ends.
		PointLocation firstPointLocation = Line.GetPointLocation(safeZone[i], lineStart, lineEnd); // Variable for keeping track of whether the lineEnd is initially on left or right side of Line.GetPointLocation(silhouette[i], lineStart, lineEnd);
		
		// Find both hit points of the safe zone around the obstacle
		while (intersectionCount < 2) // Safe zone is convex = 2 intersection points
		{
			i = safeZone.NextVertexIndex(i);
			pointLocation = Line.GetPointLocation(safeZone[i], lineStart, lineEnd);
			if (pointLocation != firstPointLocation)
			{
				intersectionCount++;
				
				if (intersectionCount == 1)
				{
					firstIntersectionStart = i;
					firstPointLocation = pointLocation;
				}
			}

			if (intersectionCount == 1)
			{
				firstSliceLength++;
			}
		}
		
		paths = new AvoidancePath[2];
		// First slice spans from the first side change up to the vertex before the second; the
		// second slice covers the rest of the ring.
		paths[0] = GetSlicePath(safeZone, lineStart, lineEnd, firstIntersectionStart, safeZone.PrevVertexIndex(i), firstSliceLength, firstPointLocation);
		paths[1] = GetSlicePath(safeZone, lineStart, lineEnd, i, safeZone.PrevVertexIndex(firstIntersectionStart), safeZone.Count - firstSliceLength, pointLocation);
		
		return paths;
	}
	#endregion
	#region AVOIDANCE FUNCTIONS
	/// <summary>
	/// Gets an avoidance point around the obstacle.
	/// </summary>
	/// <returns>The avoidance point.</returns>
	/// <param name="lineStart">Line start.</param>
	/// <param name="lineEnd">Line end.</param>
	public Vector2 GetAvoidancePoint(Vector2 lineStart, Vector2 lineEnd)
	{
		return GetAvoidancePath(lineStart, lineEnd)[0];
	}

	/// <summary>
	/// Gets the shortest avoidance path around the obstacle.
	/// </summary>
	/// <returns>The shortest avoidance path.</returns>
	/// <param name="lineStart">Line start.</param>
	/// <param name="lineEnd">Line end.</param>
	public AvoidancePath GetAvoidancePath(Vector2 lineStart, Vector2 lineEnd)
	{
		AvoidancePath path = new AvoidancePath();

		Vector2 originalLineEnd = lineEnd;

		bool isLineCornerPointInSafeZone = false;
		
		// An endpoint lying exactly on a corner would not count as crossing, so it is pushed out
		// 0.01 along the corner normal.
		for (int i = 0; i < safeZone.Count; i++) // Make sure the lines that doesn't hit the safe zone because of trailing lineEnd == safeZone.point is actually handled correctly
		{
			if (lineStart == safeZone[i])
			{
				lineStart += safeZone.GetVertexNormal(i) * 0.01f;
				isLineCornerPointInSafeZone = true;
			}

			if (lineEnd == safeZone[i])
			{
				lineEnd += safeZone.GetVertexNormal(i) * 0.01f;
				isLineCornerPointInSafeZone = true;
			}
		}

		// Once a corner endpoint is nudged outward and the line misses the zone, the target is
		// returned unchanged.
		if(isLineCornerPointInSafeZone && !safeZone.LineIntersects(lineStart, lineEnd))
		{
			path.Add(originalLineEnd);
		}
		else
		{
			AvoidancePath[] avoidancePaths = GetAvoidancePaths(lineStart, lineEnd); // Get both slices around the safe zone
			
			// Use 2nd slice if it is shorter than the first one
			if (avoidancePaths.Length > 1 && avoidancePaths[1].GetLength(collider, agent, ref lastNavNode) < avoidancePaths[0].GetLength(collider, agent, ref lastNavNode))
			{
				shortestPath = avoidancePaths[1];
			}
			else
			{
				shortestPath = avoidancePaths[0];
			}

			// Leading points equal to lineStart are dropped, so the first entry is the next
			// waypoint and GetAvoidancePoint relies on this.
			for (int i = 0; i < shortestPath.Count; i++)
			{
				if (shortestPath[i] != lineStart)
				{
					for (int j = i; j < shortestPath.Count; j++)
					{
						path.Add(shortestPath[j]);
					}
					break;
				}
			}
		}

		return path;
	}

	public bool ObstacleIntersects(Obstacle other)
	{
		bool intersects = false;
		// Tests only this safe zone's corners inside the other one, so crossing edges with no
		// contained corner are not reported.
		for (int i = 0; i < safeZone.Count && !intersects; intersects = other.IsPointInside(safeZone[i]), i++) {}

		return intersects;
	}
	#endregion
	#region RENDER
	public void DrawGizmo(bool error)
	{
		GizmoUtilities.DrawPolygon(silhouette, error ? Color.magenta : Color.blue);
		GizmoUtilities.DrawPolygon(safeZone, error ? Color.red : Color.cyan);
		
		if (paths != null)
		{
			for (int i = 0; i < paths.Length; i++)
			{
				GizmoUtilities.DrawPolyline(paths[i].GetPoints(), i == 0 ? Color.magenta : Color.green);
			}
		}
		
		if (shortestPath != null)
		{
			GizmoUtilities.DrawPolyline(shortestPath.GetPoints(), Color.yellow);
		}
	}
	#endregion
}

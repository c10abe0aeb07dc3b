using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A way around an obstacle: ground points (x = world x, y = world z) from the mover's position to
/// its target.
/// </summary>
public class AvoidancePath
{
	private List<Vector2> points;
	
	public AvoidancePath() : this(4) {}
	
	public AvoidancePath(int capacity)
	{
		points = new List<Vector2>(capacity);
	}
	
	public int Count
	{
		get
		{
			return points.Count;
		}
	}
	
	public Vector2 this[int index]
	{
		get
		{
			return points[index];
		}
	}
	
	public void Add(Vector2 point)
	{
		points.Add(point);
	}
	
	public Vector2[] GetPoints()
	{
		return points.ToArray();
	}
	
	/// <summary>
	/// Length of the path. A detour point off the walk mesh of the agent's scene (or of the loaded level
	/// for a scene obstacle) makes the path endless, so the other way round is taken.
	/// </summary>
	/// <param name="collider">The obstacle's collider; the points are tested at its height.</param>
	/// <param name="agent">The obstacle's agent, or null.</param>
	/// <param name="lastNode">The node last found, reused to speed up the search.</param>
	public float GetLength(BoxCollider collider, Agent agent, ref NavNode lastNode)
	{
		float length = 0;
		for (int i = 1; i < points.Count; i++)
		{
			length += (points[i] - points[i - 1]).magnitude;
		}
		
		string sceneName = agent != null ? agent.scene.ToString() : Application.loadedLevelName;
		if (PathFinder.get.HasMesh(sceneName))
		{
			NavMesh navMesh = PathFinder.get.GetMesh(sceneName);
			float height = collider.transform.position.y;
			// The first and last points are the mover and its target, not part of the detour
			for (int i = 1; i < points.Count - 1; i++)
			{
				if (navMesh.IsPointOutside(new Vector3(points[i].x, height, points[i].y), ref lastNode))
				{
					return Mathf.Infinity;
				}
			}
		}
		return length;
	}
}

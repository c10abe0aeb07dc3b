using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Walk mesh of one scene: convex polygons (nodes) over shared world-space vertices, each with an area
/// colour whose cost an agent's CostFactors set. Paths are searched with A* over the nodes that share
/// a side and pulled tight through those sides, so every waypoint stays on the mesh.
/// </summary>
public class NavMesh : MonoBehaviour
{
	public enum AreaColor
	{
		WHITE,
		RED,
		GREEN,
		BLUE,
		BLACK
	}
	
	/// <summary>
	/// One walkable polygon: indices into vertices around its border (either way round).
	/// </summary>
	[Serializable]
	public class Area
	{
		public int[] indices = new int[0];
		public AreaColor color;
	}
	
	public Scene scene;
	public Vector3[] vertices = new Vector3[0];
	public Area[] areas = new Area[0];
	
	private NavNode[] nodes;
	
	// The data the nodes were built from
	private Vector3[] builtVertices;
	private Area[] builtAreas;
	
	/// <summary>
	/// Builds the nodes from vertices and areas, and links the nodes that share a side.
	/// </summary>
	public void Init()
	{
		nodes = new NavNode[areas.Length];
		Dictionary<long, NavNode> openSides = new Dictionary<long, NavNode>();
		
		for (int i = 0; i < areas.Length; i++)
		{
			NavNode node = new NavNode(areas[i].indices, vertices, areas[i].color);
			nodes[i] = node;
			
			for (int j = 0; j < node.indices.Length; j++)
			{
				int a = node.indices[j];
				int b = node.indices[(j + 1) % node.indices.Length];
				long key = (long)Mathf.Min(a, b) * vertices.Length + Mathf.Max(a, b);
				NavNode other;
				if (openSides.TryGetValue(key, out other))
				{
					// Both rings are clockwise, so the other node runs this side from b to a
					node.neighbors.Add(other);
					node.portals.Add(new Line(vertices[a], vertices[b]));
					other.neighbors.Add(node);
					other.portals.Add(new Line(vertices[b], vertices[a]));
					openSides.Remove(key);
				}
				else
				{
					openSides[key] = node;
				}
			}
		}
		
		builtVertices = vertices;
		builtAreas = areas;
	}
	
	public NavNode GetNodeFromPosition(Vector3 position)
	{
		return GetNodeFromPosition(position, false);
	}
	
	/// <summary>
	/// The node under the position, or null where it isn't walkable.
	/// </summary>
	/// <param name="automaticGraphUpdate">Rebuild the nodes first when vertices or areas were replaced since they were built.</param>
	public NavNode GetNodeFromPosition(Vector3 position, bool automaticGraphUpdate)
	{
		if (nodes == null || (automaticGraphUpdate && (builtVertices != vertices || builtAreas != areas)))
		{
			Init();
		}
		
		foreach (NavNode node in nodes)
		{
			if (node.IsPointInside(position))
			{
				return node;
			}
		}
		return null;
	}
	
	/// <summary>
	/// True when the point is off the mesh. Otherwise lastNode becomes the node holding it; it is
	/// tried first, then its neighbours, then the whole mesh.
	/// </summary>
	public bool IsPointOutside(Vector3 point, ref NavNode lastNode)
	{
		if (lastNode != null)
		{
			if (lastNode.IsPointInside(point))
			{
				return false;
			}
			foreach (NavNode neighbor in lastNode.neighbors)
			{
				if (neighbor.IsPointInside(point))
				{
					lastNode = neighbor;
					return false;
				}
			}
		}
		
		NavNode node = GetNodeFromPosition(point);
		if (node != null)
		{
			lastNode = node;
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// The cheapest way from one point to another for an agent with these cost factors. A start off
	/// the mesh first steps onto it; a target off the mesh, or out of reach, is replaced by the nearest
	/// point that can be reached.
	/// </summary>
	public NavPath FindPath(Vector3 from, Vector3 to, CostFactors costs)
	{
		NavPath path = new NavPath(from, to, false);
		
		NavNode start = GetNodeFromPosition(from);
		if (start == null)
		{
			from = GetClosestPoint(from, nodes, out start);
			path.Add(from);
		}
		
		float cheapest = Mathf.Infinity;
		foreach (NavNode node in nodes)
		{
			cheapest = Mathf.Min(cheapest, node.GetCostFactor(costs));
		}
		cheapest = Mathf.Max(cheapest, 0);
		
		// A* over the nodes; each node is entered at the middle of the side it was reached through
		Dictionary<NavNode, float> cost = new Dictionary<NavNode, float>();
		Dictionary<NavNode, float> estimate = new Dictionary<NavNode, float>();
		Dictionary<NavNode, NavNode> cameFrom = new Dictionary<NavNode, NavNode>();
		Dictionary<NavNode, Vector3> entry = new Dictionary<NavNode, Vector3>();
		List<NavNode> open = new List<NavNode>();
		List<NavNode> closed = new List<NavNode>();
		
		NavNode goal = GetNodeFromPosition(to);
		cost[start] = 0;
		entry[start] = from;
		estimate[start] = Distance(from, to) * cheapest;
		open.Add(start);
		
		while (open.Count > 0)
		{
			NavNode current = open[0];
			foreach (NavNode node in open)
			{
				if (estimate[node] < estimate[current])
				{
					current = node;
				}
			}
			if (current == goal)
			{
				break;
			}
			open.Remove(current);
			closed.Add(current);
			
			for (int i = 0; i < current.neighbors.Count; i++)
			{
				NavNode next = current.neighbors[i];
				if (closed.Contains(next))
				{
					continue;
				}
				Vector3 middle = (current.portals[i].start + current.portals[i].end) / 2;
				float nextCost = cost[current] + Distance(entry[current], middle) * current.GetCostFactor(costs);
				if (!cost.ContainsKey(next) || nextCost < cost[next])
				{
					cost[next] = nextCost;
					estimate[next] = nextCost + Distance(middle, to) * cheapest;
					cameFrom[next] = current;
					entry[next] = middle;
					if (!open.Contains(next))
					{
						open.Add(next);
					}
				}
			}
		}
		
		if (goal == null || !cameFrom.ContainsKey(goal) && goal != start)
		{
			// Out of reach: walk to the nearest point of the nodes that can be reached
			to = GetClosestPoint(to, new List<NavNode>(cost.Keys).ToArray(), out goal);
		}
		
		// The sides crossed, from start to goal
		List<Line> portals = new List<Line>();
		for (NavNode node = goal; node != start; node = cameFrom[node])
		{
			NavNode previous = cameFrom[node];
			portals.Insert(0, previous.portals[previous.neighbors.IndexOf(node)]);
		}
		portals.Add(new Line(to, to));
		
		PullString(from, portals, path);
		return path;
	}
	
	/// <summary>
	/// Funnel through the crossed sides: the path turns only at corners of those sides.
	/// </summary>
	private void PullString(Vector3 from, List<Line> portals, NavPath path)
	{
		Vector3 apex = from;
		Vector3 left = from;
		Vector3 right = from;
		int leftIndex = -1;
		int rightIndex = -1;
		
		for (int i = 0; i < portals.Count; i++)
		{
			Vector3 newLeft = portals[i].start;
			Vector3 newRight = portals[i].end;
			
			if (Turn(apex, right, newRight) >= 0)
			{
				if (Same(apex, right) || Turn(apex, left, newRight) < 0)
				{
					right = newRight;
					rightIndex = i;
				}
				else
				{
					// The right side crossed the left one: turn at the left corner
					apex = left;
					AddPoint(path, from, apex);
					i = leftIndex;
					right = left = apex;
					rightIndex = leftIndex;
					continue;
				}
			}
			
			if (Turn(apex, left, newLeft) <= 0)
			{
				if (Same(apex, left) || Turn(apex, right, newLeft) > 0)
				{
					left = newLeft;
					leftIndex = i;
				}
				else
				{
					apex = right;
					AddPoint(path, from, apex);
					i = rightIndex;
					right = left = apex;
					leftIndex = rightIndex;
					continue;
				}
			}
		}
		// The target ends the path even when the walk is already there
		Vector3 target = portals[portals.Count - 1].end;
		if (path.Count == 0 || !Same(path[path.Count - 1], target))
		{
			path.Add(target);
		}
	}
	
	/// <summary>
	/// Adds a waypoint unless the walk is already there.
	/// </summary>
	private static void AddPoint(NavPath path, Vector3 from, Vector3 point)
	{
		if (!Same(path.Count > 0 ? path[path.Count - 1] : from, point))
		{
			path.Add(point);
		}
	}
	
	/// <summary>
	/// Positive when c lies left of the line from a through b, seen from above.
	/// </summary>
	private static float Turn(Vector3 a, Vector3 b, Vector3 c)
	{
		return Line.Cross(Utilities.Vector3ToVector2(b) - Utilities.Vector3ToVector2(a), Utilities.Vector3ToVector2(c) - Utilities.Vector3ToVector2(a));
	}
	
	private static bool Same(Vector3 a, Vector3 b)
	{
		return Utilities.Vector3ToVector2(a) == Utilities.Vector3ToVector2(b);
	}
	
	private static float Distance(Vector3 a, Vector3 b)
	{
		return (Utilities.Vector3ToVector2(b) - Utilities.Vector3ToVector2(a)).magnitude;
	}
	
	private static Vector3 GetClosestPoint(Vector3 point, NavNode[] candidates, out NavNode closest)
	{
		closest = null;
		Vector3 best = point;
		float bestDistance = Mathf.Infinity;
		foreach (NavNode node in candidates)
		{
			Vector3 candidate = node.ClosestPoint(point);
			float distance = Distance(candidate, point);
			if (distance < bestDistance)
			{
				bestDistance = distance;
				best = candidate;
				closest = node;
			}
		}
		return best;
	}
	
	public void Draw(float triangleScale)
	{
		if (nodes == null)
		{
			Init();
		}
		foreach (NavNode node in nodes)
		{
			node.Draw(triangleScale);
		}
	}
}

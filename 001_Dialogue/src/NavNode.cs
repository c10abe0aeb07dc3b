using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One convex polygon of a NavMesh: its corners clockwise seen from above, its area colour and the
/// nodes it shares a side with.
/// </summary>
public class NavNode
{
	public NavMesh.AreaColor color;
	public Vector3 center;
	
	/// <summary>
	/// Indices into the mesh's vertices, clockwise.
	/// </summary>
	public int[] indices;
	
	public List<NavNode> neighbors = new List<NavNode>();
	
	/// <summary>
	/// The side shared with the neighbour of the same index: start is on the left and end on the right
	/// of one who walks from this node into the neighbour.
	/// </summary>
	public List<Line> portals = new List<Line>();
	
	private Vector3[] corners;
	
	public NavNode(int[] indices, Vector3[] vertices, NavMesh.AreaColor color)
	{
		this.color = color;
		this.indices = (int[])indices.Clone();
		
		float area = 0;
		for (int i = 0; i < indices.Length; i++)
		{
			area += Line.Cross(Utilities.Vector3ToVector2(vertices[indices[i]]), Utilities.Vector3ToVector2(vertices[indices[(i + 1) % indices.Length]]));
		}
		if (area > 0) // Counter-clockwise
		{
			System.Array.Reverse(this.indices);
		}
		
		corners = new Vector3[this.indices.Length];
		center = Vector3.zero;
		for (int i = 0; i < corners.Length; i++)
		{
			corners[i] = vertices[this.indices[i]];
			center += corners[i] / corners.Length;
		}
	}
	
	/// <summary>
	/// The sides of the node, clockwise.
	/// </summary>
	public Line[] GetLines()
	{
		Line[] lines = new Line[corners.Length];
		for (int i = 0; i < corners.Length; i++)
		{
			lines[i] = new Line(corners[i], corners[(i + 1) % corners.Length]);
		}
		return lines;
	}
	
	/// <summary>
	/// True when the point lies inside or on the border, seen from above.
	/// </summary>
	public bool IsPointInside(Vector3 point)
	{
		Vector2 p = Utilities.Vector3ToVector2(point);
		for (int i = 0; i < corners.Length; i++)
		{
			Vector2 a = Utilities.Vector3ToVector2(corners[i]);
			if (Line.Cross(Utilities.Vector3ToVector2(corners[(i + 1) % corners.Length]) - a, p - a) > 1e-4f)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// The nearest point of the node seen from above; a point inside is returned as it is, one outside
	/// lands on the border at the border's height.
	/// </summary>
	public Vector3 ClosestPoint(Vector3 point)
	{
		if (IsPointInside(point))
		{
			return point;
		}
		Vector3 best = corners[0];
		float bestDistance = Mathf.Infinity;
		for (int i = 0; i < corners.Length; i++)
		{
			Vector3 a = corners[i];
			Vector3 b = corners[(i + 1) % corners.Length];
			Vector2 ab = Utilities.Vector3ToVector2(b) - Utilities.Vector3ToVector2(a);
			float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector2.Dot(Utilities.Vector3ToVector2(point) - Utilities.Vector3ToVector2(a), ab) / ab.sqrMagnitude) : 0;
			Vector3 candidate = a + (b - a) * t;
			float distance = (Utilities.Vector3ToVector2(candidate) - Utilities.Vector3ToVector2(point)).sqrMagnitude;
			if (distance < bestDistance)
			{
				bestDistance = distance;
				best = candidate;
			}
		}
		return best;
	}
	
	/// <summary>
	/// What crossing this node costs per metre for an agent with these factors (white areas cost 1).
	/// </summary>
	public float GetCostFactor(CostFactors costs)
	{
		if (costs == null)
		{
			return 1;
		}
		switch (color)
		{
			case NavMesh.AreaColor.RED: return costs.red;
			case NavMesh.AreaColor.GREEN: return costs.green;
			case NavMesh.AreaColor.BLUE: return costs.blue;
			case NavMesh.AreaColor.BLACK: return costs.black;
			default: return 1;
		}
	}
	
	public void Draw(float scale)
	{
		Color drawColor = color == NavMesh.AreaColor.RED ? Color.red : color == NavMesh.AreaColor.GREEN ? Color.green : color == NavMesh.AreaColor.BLUE ? Color.blue : color == NavMesh.AreaColor.BLACK ? Color.black : Color.white;
		for (int i = 0; i < corners.Length; i++)
		{
			Vector3 a = center + (corners[i] - center) * scale;
			Vector3 b = center + (corners[(i + 1) % corners.Length] - center) * scale;
			GizmoUtilities.DrawLine(a, b, drawColor);
		}
	}
}

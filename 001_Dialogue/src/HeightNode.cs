using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One triangle of a HeightMesh: gives the ground height under a point.
/// </summary>
public class HeightNode
{
	public Vector3[] corners;
	public List<HeightNode> neighbors = new List<HeightNode>();
	
	public HeightNode(Vector3 a, Vector3 b, Vector3 c)
	{
		corners = new Vector3[] { a, b, c };
	}
	
	/// <summary>
	/// True when the point lies inside or on the border, seen from above.
	/// </summary>
	public bool IsPointInside(Vector3 point)
	{
		Vector2 p = Utilities.Vector3ToVector2(point);
		bool left = false;
		bool right = false;
		for (int i = 0; i < 3; i++)
		{
			Vector2 a = Utilities.Vector3ToVector2(corners[i]);
			Vector2 b = Utilities.Vector3ToVector2(corners[(i + 1) % 3]);
			float side = Line.Cross(b - a, p - a);
			left |= side > 1e-4f;
			right |= side < -1e-4f;
		}
		return !(left && right);
	}
	
	/// <summary>
	/// True when the point lies in this node or one of its neighbours; node becomes the one holding it.
	/// </summary>
	public bool IsPointInsideNeighbor(Vector3 point, ref HeightNode node)
	{
		if (IsPointInside(point))
		{
			node = this;
			return true;
		}
		foreach (HeightNode neighbor in neighbors)
		{
			if (neighbor.IsPointInside(point))
			{
				node = neighbor;
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Height of the triangle's plane above the point (x and z of the point).
	/// </summary>
	public float GetHeight(Vector3 point)
	{
		Vector3 normal = Vector3.Cross(corners[1] - corners[0], corners[2] - corners[0]);
		return corners[0].y - (normal.x * (point.x - corners[0].x) + normal.z * (point.z - corners[0].z)) / normal.y;
	}
	
	/// <summary>
	/// Squared distance from the point to the triangle, seen from above.
	/// </summary>
	public float SqrDistance(Vector3 point)
	{
		if (IsPointInside(point))
		{
			return 0;
		}
		Vector2 p = Utilities.Vector3ToVector2(point);
		float best = Mathf.Infinity;
		for (int i = 0; i < 3; i++)
		{
			Vector2 a = Utilities.Vector3ToVector2(corners[i]);
			Vector2 ab = Utilities.Vector3ToVector2(corners[(i + 1) % 3]) - a;
			float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude) : 0;
			best = Mathf.Min(best, (a + t * ab - p).sqrMagnitude);
		}
		return best;
	}
	
	/// <summary>
	/// Distance along the ray to where it meets the triangle (either face), if it does.
	/// </summary>
	public bool Raycast(Ray ray, out float distance)
	{
		distance = 0;
		Vector3 edge1 = corners[1] - corners[0];
		Vector3 edge2 = corners[2] - corners[0];
		Vector3 p = Vector3.Cross(ray.direction, edge2);
		float determinant = Vector3.Dot(edge1, p);
		if (Mathf.Abs(determinant) < 1e-8f)
		{
			return false; // The ray runs along the triangle's plane
		}
		Vector3 t = ray.origin - corners[0];
		float u = Vector3.Dot(t, p) / determinant;
		if (u < 0 || u > 1)
		{
			return false;
		}
		Vector3 q = Vector3.Cross(t, edge1);
		float v = Vector3.Dot(ray.direction, q) / determinant;
		if (v < 0 || u + v > 1)
		{
			return false;
		}
		distance = Vector3.Dot(edge2, q) / determinant;
		return distance >= 0;
	}
}

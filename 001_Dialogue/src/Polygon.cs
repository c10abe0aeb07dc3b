using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A convex ring of points in the ground plane (x = world x, y = world z). The ring is kept clockwise
/// seen from above, so NextVertexIndex walks clockwise and the inside lies right of every edge.
/// </summary>
public class Polygon
{
	private Vector2[] points;
	
	public Polygon(Vector2[] points)
	{
		this.points = (Vector2[])points.Clone();
		
		// A positive area means the ring runs counter-clockwise
		float area = 0;
		for (int i = 0; i < this.points.Length; i++)
		{
			area += Line.Cross(this.points[i], this.points[NextVertexIndex(i)]);
		}
		if (area > 0)
		{
			System.Array.Reverse(this.points);
		}
	}
	
	public int Count
	{
		get
		{
			return points.Length;
		}
	}
	
	public Vector2 this[int index]
	{
		get
		{
			return points[index];
		}
	}
	
	public int NextVertexIndex(int index)
	{
		return (index + 1) % points.Length;
	}
	
	public int PrevVertexIndex(int index)
	{
		return (index + points.Length - 1) % points.Length;
	}
	
	public Vector2[] ToArray()
	{
		return (Vector2[])points.Clone();
	}
	
	/// <summary>
	/// Returns a copy whose edges lie radius further out. The ring is already in world ground space, so
	/// the transform of the outlined object adds nothing.
	/// </summary>
	public static Polygon Enlarge(Polygon polygon, Transform transform, float radius)
	{
		Vector2[] result = new Vector2[polygon.Count];
		for (int i = 0; i < polygon.Count; i++)
		{
			// Moving the corner along its bisector by radius / cos(half turn) moves both edges by radius
			Vector2 normal = polygon.GetVertexNormal(i);
			result[i] = polygon[i] + normal * (radius / Vector2.Dot(normal, polygon.GetEdgeNormal(i)));
		}
		return new Polygon(result);
	}
	
	public void Translate(Vector2 offset)
	{
		for (int i = 0; i < points.Length; i++)
		{
			points[i] += offset;
		}
	}
	
	/// <summary>
	/// Rotates counter-clockwise seen from above, the opposite sense of a positive Unity Y rotation.
	/// </summary>
	public void Rotate(float radians, Vector2 pivot)
	{
		float cos = (float)System.Math.Cos(radians);
		float sin = (float)System.Math.Sin(radians);
		for (int i = 0; i < points.Length; i++)
		{
			Vector2 d = points[i] - pivot;
			points[i] = pivot + new Vector2(d.x * cos - d.y * sin, d.x * sin + d.y * cos);
		}
	}
	
	/// <summary>
	/// True when the point lies strictly inside; the border counts as outside.
	/// </summary>
	public bool IsPointInside(Vector2 point)
	{
		for (int i = 0; i < points.Length; i++)
		{
			if (Line.GetPointLocation(point, points[i], points[NextVertexIndex(i)]) != PointLocation.Right)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Squared distance from the point to the nearest side.
	/// </summary>
	public float SqrDistance(Vector2 point)
	{
		float best = Mathf.Infinity;
		for (int i = 0; i < points.Length; i++)
		{
			Vector2 a = points[i];
			Vector2 ab = points[NextVertexIndex(i)] - a;
			float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector2.Dot(point - a, ab) / ab.sqrMagnitude) : 0;
			best = Mathf.Min(best, (a + t * ab - point).sqrMagnitude);
		}
		return best;
	}
	
	/// <summary>
	/// True when the segment runs through the inside for some length; touching a corner or sliding
	/// along a side does not count.
	/// </summary>
	public bool LineCrosses(Vector2 lineStart, Vector2 lineEnd)
	{
		Vector2 direction = lineEnd - lineStart;
		float enter = 0;
		float leave = 1;
		for (int i = 0; i < points.Length; i++)
		{
			Vector2 normal = GetEdgeNormal(i);
			float distance = Vector2.Dot(normal, lineStart - points[i]); // > 0: outside this side
			float approach = Vector2.Dot(normal, direction);
			if (Mathf.Abs(approach) < 1e-9f)
			{
				if (distance >= -1e-6f)
				{
					return false;
				}
			}
			else if (approach < 0)
			{
				enter = Mathf.Max(enter, -distance / approach);
			}
			else
			{
				leave = Mathf.Min(leave, -distance / approach);
			}
		}
		return (leave - enter) * direction.magnitude > 1e-5f;
	}
	
	public bool LineIntersects(Vector2 lineStart, Vector2 lineEnd)
	{
		Vector2[] hits;
		return LineIntersects(lineStart, lineEnd, out hits);
	}
	
	/// <summary>
	/// Hits of the segment on the sides, nearest to lineStart first; a hit on a corner is listed once.
	/// </summary>
	public bool LineIntersects(Vector2 lineStart, Vector2 lineEnd, out Vector2[] hits)
	{
		List<Vector2> found = new List<Vector2>();
		for (int i = 0; i < points.Length; i++)
		{
			Vector2 hit;
			if (Line.LineIntersection(lineStart, lineEnd, points[i], points[NextVertexIndex(i)], out hit))
			{
				found.Add(hit);
			}
		}
		found.Sort((a, b) => (a - lineStart).sqrMagnitude.CompareTo((b - lineStart).sqrMagnitude));
		for (int i = found.Count - 1; i > 0; i--)
		{
			if (found[i] == found[i - 1])
			{
				found.RemoveAt(i);
			}
		}
		hits = found.ToArray();
		return hits.Length > 0;
	}
	
	/// <summary>
	/// Outward unit normal at a corner: the mean of its two sides' normals.
	/// </summary>
	public Vector2 GetVertexNormal(int index)
	{
		Vector2 sum = GetEdgeNormal(PrevVertexIndex(index)) + GetEdgeNormal(index);
		return sum / sum.magnitude;
	}
	
	/// <summary>
	/// Outward unit normal of the side from index to the next corner (its left, as the ring is clockwise).
	/// </summary>
	private Vector2 GetEdgeNormal(int index)
	{
		Vector2 side = points[NextVertexIndex(index)] - points[index];
		Vector2 normal = new Vector2(-side.y, side.x);
		return normal / normal.magnitude;
	}
}

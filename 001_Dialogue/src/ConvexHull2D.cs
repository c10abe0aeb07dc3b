using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Convex hull of points in the ground plane (monotone chain).
/// </summary>
public static class ConvexHull2D
{
	/// <summary>
	/// The smallest convex polygon holding all the points, without repeated or collinear corners.
	/// </summary>
	public static Polygon GetHull(Vector2[] points)
	{
		List<Vector2> sorted = new List<Vector2>(points);
		sorted.Sort((a, b) => a.x != b.x ? a.x.CompareTo(b.x) : a.y.CompareTo(b.y));
		
		List<Vector2> hull = new List<Vector2>();
		// Lower chain left to right, then upper chain right to left
		for (int pass = 0; pass < 2; pass++)
		{
			int chainStart = hull.Count;
			for (int i = 0; i < sorted.Count; i++)
			{
				Vector2 p = sorted[pass == 0 ? i : sorted.Count - 1 - i];
				while (hull.Count >= chainStart + 2 && Line.Cross(hull[hull.Count - 1] - hull[hull.Count - 2], p - hull[hull.Count - 2]) <= 0)
				{
					hull.RemoveAt(hull.Count - 1);
				}
				if (hull.Count == chainStart || hull[hull.Count - 1] != p)
				{
					hull.Add(p);
				}
			}
			// The chain's last point starts the other chain
			hull.RemoveAt(hull.Count - 1);
		}
		return new Polygon(hull.ToArray());
	}
}

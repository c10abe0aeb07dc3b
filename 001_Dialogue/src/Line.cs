using UnityEngine;

/// <summary>
/// A segment between two points. The static helpers work in the ground plane, where a Vector2's x is
/// the world x and its y the world z.
/// </summary>
public class Line
{
	public Vector3 start;
	public Vector3 end;
	
	public Line(Vector3 start, Vector3 end)
	{
		this.start = start;
		this.end = end;
	}
	
	/// <summary>
	/// Z of the cross product a x b: positive when b turns left of a.
	/// </summary>
	public static float Cross(Vector2 a, Vector2 b)
	{
		return a.x * b.y - a.y * b.x;
	}
	
	/// <summary>
	/// Intersects the segments a0-a1 and b0-b1, end points included. Parallel segments never hit.
	/// </summary>
	public static bool LineIntersection(Vector2 a0, Vector2 a1, Vector2 b0, Vector2 b1, out Vector2 hit)
	{
		hit = Vector2.zero;
		Vector2 a = a1 - a0;
		Vector2 b = b1 - b0;
		float denominator = Cross(a, b);
		if (denominator == 0)
		{
			return false;
		}
		
		Vector2 c = b0 - a0;
		float t = Cross(c, b) / denominator; // Fraction along a
		float u = Cross(c, a) / denominator; // Fraction along b
		const float e = 1e-6f;
		if (t < -e || t > 1 + e || u < -e || u > 1 + e)
		{
			return false;
		}
		
		hit = a0 + t * a;
		return true;
	}
	
	/// <summary>
	/// Tells on which side of the directed line lineStart -> lineEnd the point lies.
	/// </summary>
	public static PointLocation GetPointLocation(Vector2 point, Vector2 lineStart, Vector2 lineEnd)
	{
		float side = Cross(lineEnd - lineStart, point - lineStart);
		return side > 0 ? PointLocation.Left : (side < 0 ? PointLocation.Right : PointLocation.On);
	}
}

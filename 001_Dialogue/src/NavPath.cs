using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The waypoints of a walk, in order, without the point the walk starts from; the last one is the
/// target.
/// </summary>
public class NavPath : IStorable
{
	private List<Vector3> points = new List<Vector3>();
	
	public NavPath(Vector3 from, Vector3 to) : this(from, to, true) {}
	
	/// <summary>
	/// A straight path holds the target alone; otherwise the path starts empty for the NavMesh to fill.
	/// </summary>
	public NavPath(Vector3 from, Vector3 to, bool straight)
	{
		if (straight)
		{
			points.Add(to);
		}
	}
	
	public Vector3 this[int index]
	{
		get
		{
			return points[index];
		}
	}
	
	public int Count
	{
		get
		{
			return points.Count;
		}
	}
	
	public void Add(Vector3 point)
	{
		points.Add(point);
	}
	
	/// <summary>
	/// Length of the walk from start through every waypoint.
	/// </summary>
	public float GetTravelDistance(Vector3 start)
	{
		float distance = 0;
		foreach (Vector3 point in points)
		{
			distance += (point - start).magnitude;
			start = point;
		}
		return distance;
	}
	
	public void Draw(Color color)
	{
		for (int i = 1; i < points.Count; i++)
		{
			GizmoUtilities.DrawLine(points[i - 1], points[i], color);
		}
	}
	
	#region IStorable members
	public string storageID { get { return GetType().ToString(); } }
	public Hashtable storageData {
		get {
			Hashtable hs = new Hashtable();
			hs["count"] = points.Count;
			for (int i = 0; i < points.Count; i++) hs[i.ToString()] = points[i];
			return hs;
		}
		set {
			points.Clear();
			int count = (int)value["count"];
			for (int i = 0; i < count; i++) points.Add((Vector3)value[i.ToString()]);
		}
	}
	
	public Hashtable storageDataDefaults {
		get {
			Hashtable hs = new Hashtable();
			hs["count"] = 0;
			return hs;
		}
	}
	#endregion
}

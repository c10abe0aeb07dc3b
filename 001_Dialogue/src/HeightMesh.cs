using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ground heights of one scene: triangles over world-space vertices (three indices a triangle, as in a
/// Unity mesh). Puppets stand on it and mouse rays find the ground point on it.
/// </summary>
public class HeightMesh : MonoBehaviour
{
	public Scene scene;
	public Vector3[] vertices = new Vector3[0];
	public int[] triangles = new int[0];
	
	private HeightNode[] nodes;
	
	/// <summary>
	/// Builds a node a triangle and links the triangles that share a side.
	/// </summary>
	public void Init()
	{
		nodes = new HeightNode[triangles.Length / 3];
		Dictionary<long, HeightNode> openSides = new Dictionary<long, HeightNode>();
		for (int i = 0; i < nodes.Length; i++)
		{
			nodes[i] = new HeightNode(vertices[triangles[3 * i]], vertices[triangles[3 * i + 1]], vertices[triangles[3 * i + 2]]);
			for (int j = 0; j < 3; j++)
			{
				int a = triangles[3 * i + j];
				int b = triangles[3 * i + (j + 1) % 3];
				long key = (long)Mathf.Min(a, b) * vertices.Length + Mathf.Max(a, b);
				HeightNode other;
				if (openSides.TryGetValue(key, out other))
				{
					nodes[i].neighbors.Add(other);
					other.neighbors.Add(nodes[i]);
				}
				else
				{
					openSides[key] = nodes[i];
				}
			}
		}
	}
	
	/// <summary>
	/// The nearest point where the ray meets the mesh.
	/// </summary>
	public bool GetPointFromRay(Ray ray, out Vector3 point)
	{
		if (nodes == null)
		{
			Init();
		}
		point = Vector3.zero;
		float nearest = Mathf.Infinity;
		foreach (HeightNode node in nodes)
		{
			float distance;
			if (node.Raycast(ray, out distance) && distance < nearest)
			{
				nearest = distance;
			}
		}
		if (nearest == Mathf.Infinity)
		{
			return false;
		}
		point = ray.origin + ray.direction * nearest;
		return true;
	}
	
	/// <summary>
	/// The triangle under the position; off the mesh, the nearest one, whose plane then goes on past its
	/// border. Null only for an empty mesh.
	/// </summary>
	public HeightNode GetNodeFromPosition(Vector3 position)
	{
		if (nodes == null)
		{
			Init();
		}
		HeightNode best = null;
		float bestDistance = Mathf.Infinity;
		foreach (HeightNode node in nodes)
		{
			float distance = node.SqrDistance(position);
			if (distance < bestDistance)
			{
				bestDistance = distance;
				best = node;
				if (distance == 0)
				{
					break;
				}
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
		foreach (HeightNode node in nodes)
		{
			Vector3 center = (node.corners[0] + node.corners[1] + node.corners[2]) / 3;
			for (int i = 0; i < 3; i++)
			{
				GizmoUtilities.DrawLine(center + (node.corners[i] - center) * triangleScale, center + (node.corners[(i + 1) % 3] - center) * triangleScale, Color.yellow);
			}
		}
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Small helpers shared by the framework: strings, arrays, the ground plane, meshes and transforms.
/// </summary>
public static class Utilities
{
	#region Strings

	/// <summary>
	/// The text without leading and trailing white space; null gives an empty string.
	/// </summary>
	public static string Trim(string text)
	{
		return text == null ? string.Empty : text.Trim();
	}

	/// <summary>
	/// Trims the text and joins every run of white space inside it into one space.
	/// </summary>
	public static string Prune(string text)
	{
		return Regex.Replace(Trim(text), @"\s+", " ");
	}

	/// <summary>
	/// Adds 1 to the number the name ends with, or appends 1: "Idle" gives "Idle1", "Idle1" gives "Idle2".
	/// </summary>
	public static string IncrementName(string name)
	{
		Match m = Regex.Match(name, @"^(?<name>.*?)(?<number>\d+)$");
		if (m.Success)
			return m.Groups["name"].Value + (long.Parse(m.Groups["number"].Value) + 1);
		return name + "1";
	}

	#endregion

	#region Collections

	/// <summary>
	/// True when no element sorts before the one ahead of it.
	/// </summary>
	public static bool IsSorted<T>(this IList<T> list, IComparer<T> comparer)
	{
		for (int i = 1; i < list.Count; i++)
			if (comparer.Compare(list[i - 1], list[i]) > 0)
				return false;
		return true;
	}

	/// <summary>
	/// Removes the item from the stack, keeping the order of the others.
	/// </summary>
	public static void Remove<T>(T item, ref Stack<T> stack)
	{
		List<T> items = new List<T>(stack);
		items.Remove(item);
		items.Reverse();
		stack = new Stack<T>(items);
	}

	/// <summary>
	/// Removes the null entries of the array.
	/// </summary>
	public static void TrimArray<T>(ref T[] array)
	{
		List<T> items = new List<T>();
		foreach (T item in array)
			if (item != null && !(item is UnityEngine.Object && !(item as UnityEngine.Object)))
				items.Add(item);
		array = items.ToArray();
	}

	#endregion

	#region Platform

	public static bool isWebPlayer
	{
		get { return GameController.isWebPlayer; }
	}

	/// <summary>
	/// The user id the web page hands the player in its address ("userid=..."); empty when there is none.
	/// </summary>
	public static string ReadUserId()
	{
		return ReadUrlParameter("userid");
	}

	/// <summary>
	/// The product id the web page hands the player in its address ("productid=..."); empty when there is none.
	/// </summary>
	public static string ReadProductId()
	{
		return ReadUrlParameter("productid");
	}

	private static string ReadUrlParameter(string name)
	{
		Match m = Regex.Match(Application.absoluteURL ?? string.Empty, @"[?&]" + name + @"=(?<value>[^&#]*)", RegexOptions.IgnoreCase);
		return m.Success ? Uri.UnescapeDataString(m.Groups["value"].Value) : string.Empty;
	}

	#endregion

	#region Geometry

	/// <summary>
	/// The ground plane point (x, z) of a position.
	/// </summary>
	public static Vector2 Vector3ToVector2(Vector3 v)
	{
		return new Vector2(v.x, v.z);
	}

	/// <summary>
	/// The position on the ground (y = 0) of a ground plane point.
	/// </summary>
	public static Vector3 Vector2ToVector3(Vector2 v)
	{
		return new Vector3(v.x, 0, v.y);
	}

	/// <summary>
	/// The direction on the ground of a rotation about the up axis, in radians: (sin r, 0, cos r).
	/// </summary>
	public static Vector3 RadToVector3(float rad)
	{
		return new Vector3((float)Math.Sin(rad), 0, (float)Math.Cos(rad));
	}

	public static Vector3 Multiply(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}

	/// <summary>
	/// The rect made smaller by dx on the left and right and dy at the top and bottom.
	/// </summary>
	public static Rect Shrink(Rect rect, float dx, float dy)
	{
		return new Rect(rect.x + dx, rect.y + dy, rect.width - 2 * dx, rect.height - 2 * dy);
	}

	/// <summary>
	/// Turns from towards to by at most maxRadians; done tells whether to was reached.
	/// </summary>
	public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxRadians, out bool done)
	{
		// q and -q are the same rotation; the shorter way is taken.
		float dot = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w;
		float sign = dot < 0 ? -1f : 1f;
		float half = (float)Math.Acos(Math.Min(1f, dot * sign));
		done = 2f * half <= maxRadians;
		if (done) return to;
		// Spherical interpolation by the part of the angle that may be turned.
		float t = maxRadians / (2f * half);
		float sin = (float)Math.Sin(half);
		float a = (float)Math.Sin((1f - t) * half) / sin;
		float b = sign * (float)Math.Sin(t * half) / sin;
		return new Quaternion(a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
	}

	#endregion

	#region Meshes and transforms

	/// <summary>
	/// The bounds, in world space, of every mesh under the object; empty at its position when it has none.
	/// </summary>
	public static Bounds GetMeshBounds(GameObject go)
	{
		bool found = false;
		Bounds bounds = new Bounds(go.transform.position, Vector3.zero);
		foreach (MeshFilter filter in go.GetComponentsInChildren(typeof(MeshFilter)))
		{
			if (filter.sharedMesh == null) continue;
			Bounds local = filter.sharedMesh.bounds;
			Bounds world = new Bounds(filter.transform.TransformPoint(local.center), Multiply(local.size, filter.transform.localScale));
			if (found) bounds.Encapsulate(world); else bounds = world;
			found = true;
		}
		return bounds;
	}

	/// <summary>
	/// The mesh under the object with the largest bounds, or null.
	/// </summary>
	public static Mesh GetLargestMesh(GameObject go)
	{
		Mesh largest = null;
		foreach (MeshFilter filter in go.GetComponentsInChildren(typeof(MeshFilter)))
			if (filter.sharedMesh != null && (largest == null || filter.sharedMesh.bounds.size.sqrMagnitude > largest.bounds.size.sqrMagnitude))
				largest = filter.sharedMesh;
		return largest;
	}

	/// <summary>
	/// The bounds of every renderer under the object; empty at its position when it has none.
	/// </summary>
	public static Bounds GetRendererBounds(GameObject go)
	{
		bool found = false;
		Bounds bounds = new Bounds(go.transform.position, Vector3.zero);
		foreach (Renderer renderer in go.GetComponentsInChildren(typeof(Renderer)))
		{
			if (found) bounds.Encapsulate(renderer.bounds); else bounds = renderer.bounds;
			found = true;
		}
		return bounds;
	}

	/// <summary>
	/// Puts the transform and every transform under it (inactive ones too, if asked) on the layer.
	/// </summary>
	public static void SetLayerRecursively(Transform root, int layer, bool includeInactive)
	{
		foreach (Transform t in root.GetComponentsInChildren(typeof(Transform), includeInactive))
			t.gameObject.layer = layer;
	}

	/// <summary>
	/// The transform with that name, the root itself or any under it; null when there is none.
	/// </summary>
	public static Transform FindTransformByName(Transform root, string name)
	{
		foreach (Transform t in root.GetComponentsInChildren(typeof(Transform), true))
			if (t.name == name)
				return t;
		return null;
	}

	/// <summary>
	/// True when the object is one of the others or lies under one of them.
	/// </summary>
	public static bool isDescendentOf(this GameObject go, GameObject[] others)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			foreach (GameObject other in others)
				if (other != null && t.gameObject == other)
					return true;
		return false;
	}

	#endregion
}

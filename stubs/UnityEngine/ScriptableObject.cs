// Part of the stand-in for the Unity engine: a data object that is not attached to a GameObject.
namespace UnityEngine
{
	/// <summary>A data object outside the scene.</summary>
	public class ScriptableObject : Object
	{
	}
}

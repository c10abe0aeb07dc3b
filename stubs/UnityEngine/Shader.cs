// Part of the stand-in for the Unity engine: a shader, known by name.
namespace UnityEngine
{
	/// <summary>A shader, known by name.</summary>
	public class Shader : Object
	{
	}
}

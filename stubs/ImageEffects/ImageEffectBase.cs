// Stand-in for the base script of Unity's standard image effects: a post-processing behaviour that
// draws the frame through a material made from its shader. Nothing is drawn; the material keeps
// what the effect sets.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	/// <summary>The shader the effect's material is made from.</summary>
	public Shader shader;

	Material _material;

	/// <summary>An effect without a shader turns itself off.</summary>
	protected virtual void Start()
	{
		if (shader == null)
		{
			Debug.LogWarning(string.Format("{0} has no shader and is disabled", GetType()));
			enabled = false;
		}
	}

	/// <summary>The effect's own material, made on first use and named after the shader.</summary>
	protected Material material
	{
		get
		{
			if (_material == null)
			{
				_material = new Material();
				_material.name = shader.name;
			}
			return _material;
		}
	}
}

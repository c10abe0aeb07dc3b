/*
 * Animates the offset and tiling of each material on a MeshRenderer that has the named texture
 * property. Offset gets a steady scroll plus a sine wave, and tiling gets a sine wave, both added
 * to values captured in Start. Start disables the component when no renderer or no matching
 * material is found, so Update only runs with materialData filled.
 */
using UnityEngine;
using System.Collections;

public class ScrollingTexture : MonoBehaviour 
{
	public Transform target;
	public string textureName = "_MainTex";
	public Vector2 scrollSpeed = Vector2.zero;
	public Vector2 sinusRange = Vector2.zero;
	public Vector2 waveTime = new Vector2(10,10);
	public Vector2 tilingSinusRange = Vector2.zero;
	public Vector2 tilingWaveTime =  new Vector2(10,10);
	
	private MaterialData[] materialData;
	private MeshRenderer meshRenderer;

	void Start() 
	{
		var target = this.target ? this.target : base.transform;
		meshRenderer = target.GetComponent( typeof( MeshRenderer ) ) as MeshRenderer;
		if (meshRenderer)
		{
			// Reading materials gives this renderer its own copies. The sharedMaterials read below
			// then returns those copies, so offset and scale changes stay on this object.
			meshRenderer.materials = meshRenderer.materials;
			var materials = new System.Collections.ArrayList();
			foreach(var material in meshRenderer.sharedMaterials)
			{
				if (material.HasProperty(textureName))
				{
                    // Repeat keeps the texture tiling once the offset leaves 0..1. This changes
                    // the texture itself, for every material that uses it.
                    // A material without a texture there has no wrap mode to set, yet still scrolls.
                    if (material.GetTexture(textureName) != null)
                        material.GetTexture(textureName).wrapMode = TextureWrapMode.Repeat;
                    // The starting offset and scale are captured once and used as the baseline
                    // every frame.
                    materials.Add(new MaterialData(material, material.GetTextureOffset(textureName), material.GetTextureScale(textureName)));
				}
			}
			if(materials.Count > 0)
			{
				materialData = new MaterialData[materials.Count];
				for (var i = 0; i < materials.Count; i++)
					materialData[i] = materials[i] as MaterialData;
			}
			else
			{
				Debug.LogWarning("No materials with property " + textureName + " found", this);
			}
		}	
		else Debug.LogError("No MeshRenderer attached", this);
		
		if (materialData == null)
			enabled = false;
	}


	void Update() 
	{
		foreach (var data in materialData)
		{
			// Tiling uses no scroll and a scale of 1, so only its sine wave applies. The offset
			// change is then multiplied by the current tiling. For example, a scrollSpeed.x of
			// 0.1, tiling 2 and Time.time 3 add 0.6.
			var resultTilingX = data.initialTiling.x + ComputePlacement(0, tilingSinusRange.x, tilingWaveTime.x, 1);
			var resultTilingY = data.initialTiling.y + ComputePlacement(0, tilingSinusRange.y, tilingWaveTime.y, 1);
			var resultX = data.initialOffset.x + ComputePlacement(scrollSpeed.x, sinusRange.x, waveTime.x, resultTilingX);
			var resultY = data.initialOffset.y + ComputePlacement(scrollSpeed.y, sinusRange.y, waveTime.y, resultTilingY);
			
			data.material.SetTextureOffset(textureName, new Vector2(resultX, resultY));
			data.material.SetTextureScale(textureName, new Vector2(resultTilingX, resultTilingY));
		}
	}
	
	/// <summary>
	/// waveTime is the sine period in seconds. For example, sinusRange 0.5, waveTime 10 and
	/// Time.time 2.5 give 0.5 × sin(π/2) = 0.5 before scaling.
	/// </summary>
	private float ComputePlacement(float scrollSpeed, float sinusRange, float waveTime, float scale)
	{
		float scroll = scrollSpeed * Time.time;
		float sinus = sinusRange * Mathf.Sin(2 * Mathf.PI * Time.time / waveTime);
		return (scroll + sinus) * scale;
	}
	
	/// <summary>
	/// Holds a material together with its offset and tiling as they were at Start.
	/// </summary>
	public class MaterialData
	{
		public Material material;
		public Vector2 initialOffset;
		public Vector2 initialTiling;
		
		public MaterialData( Material material, Vector2 initialOffset, Vector2 initialTiling)
		{
			this.material = material;
			this.initialOffset = initialOffset;
			this.initialTiling = initialTiling;
		}
	}
}

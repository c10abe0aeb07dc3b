/*
 * Plays a grid of texture tiles as a flipbook by moving the named texture's offset each frame.
 * Start gives the renderer its own material copies and sets each texture to Repeat wrap, or
 * disables the component if no MeshRenderer exists. Update turns Time.time into a frame index for
 * the chosen mode, then turns that index into an offset.
 */
using UnityEngine;

public class AnimatedTexture : MonoBehaviour
{
	public string 			textureName 	= "_MainTex";
	public Vector2 			tiles 			= new Vector2(1, 1);
	public float 			framesPerSec 	= 30.0f;
	public AnimationMode	animationMode;
	
    private MeshRenderer meshRenderer;
	
	public enum AnimationMode
	{
		FORWARD, BACKWARD, PINGPONG
	}
	
	void Start()
    {
        meshRenderer = GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		if (meshRenderer)
		{
			meshRenderer.materials = meshRenderer.materials; // cache new materials
			foreach (Material m in meshRenderer.sharedMaterials)
			{
				if (m.HasProperty(textureName))
					m.GetTexture(textureName).wrapMode = TextureWrapMode.Repeat;
				else
					Debug.LogWarning(m.name +" doesn't have a texture property named "+ textureName);
			}
		}
		else
		{
			Debug.LogError("No MeshRenderer attached", this);
			enabled = false;
		}
	}
	
	void Update()
	{
		float totalFrames = tiles.x * tiles.y;
		foreach (Material m in meshRenderer.sharedMaterials)
		{
			// Calculate current frame
			float animFrame = 0;
			switch (animationMode)
			{
			case AnimationMode.FORWARD:
				animFrame = Mathf.Floor(framesPerSec * Time.time)%totalFrames;
				break;
			case AnimationMode.BACKWARD:
				animFrame = Mathf.Floor(-framesPerSec * Time.time)%totalFrames;
				break;
			case AnimationMode.PINGPONG:
				float frac1 = ((framesPerSec / totalFrames) * Time.time) % 1;
				float frac2 = ((framesPerSec / totalFrames) * Time.time) % 2;
				// In the first half of each two-cycle period, floor(frac2) is 0 and frac equals
				// frac1, rising from 0 to 1; in the second half, frac2 is 1+frac1, so frac becomes
				// 1-frac1 and falls.
				float frac = frac2 - (frac1 * Mathf.Floor(frac2) * 2);
				animFrame = Mathf.Floor(frac * totalFrames);
				break;
			default:
				Debug.LogError("Unknown AnimationMode ["+ animationMode +"] in AnimatedTexture", this);
				break;
			}
			//Calculate the offset
			float offset_x = animFrame%tiles.x/tiles.x;
			// Rows count from the top: with 4x2 tiles, frame 6 gives x = 6%4/4 = 0.5 and y =
			// 1-ceil(7/4)/2 = 0, while frame 0 gives y = 0.5.
			float offset_y = 1 - Mathf.Ceil((animFrame+1)/tiles.x)/tiles.y;
			m.SetTextureOffset(textureName, new Vector2(offset_x, offset_y));
		}
	}
}

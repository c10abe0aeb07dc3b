// Stand-in for the helper of Unity's standard image effects that draws a distortion (twirl, vortex)
// of the frame. Nothing is drawn: the distortion's parameters are set on the material as four-float
// shader properties, and the frame is blitted through it.
using UnityEngine;

public static class ImageEffects
{
	/// <summary>
	/// Distorts source into destination: angle in degrees, center and radius as fractions of the screen.
	/// </summary>
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
		material.SetColor("_CenterRadius", new Color(center.x, center.y, radius.x, radius.y));
		material.SetColor("_Angle", new Color(angle * Mathf.Deg2Rad, 0, 0, 0));
		Graphics.Blit(source, destination, material);
	}
}

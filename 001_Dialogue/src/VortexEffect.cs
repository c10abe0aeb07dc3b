/*
 * Runs the same distortion render as the twirl effect on every frame, with a larger default radius
 * and the same angle and center. It also runs in edit mode.
 */
using UnityEngine;
 
[AddComponentMenu("Image Effects/Vortex")]
[ExecuteInEditMode]
public class VortexEffect : ImageEffectBase
{
    public Vector2 radius = new Vector2(0.4F, 0.4F);
    public float angle = 50F;
    public Vector2 center = new Vector2(0.5F, 0.5F);
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
    }
}

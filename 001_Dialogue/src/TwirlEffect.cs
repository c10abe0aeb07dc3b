/*
 * Distorts each rendered frame by angle around center, limited by radius, using the base class
 * material. The effect also runs in edit mode.
 */
using UnityEngine;
 
[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Twirl")]
public class TwirlEffect : ImageEffectBase
{
    public Vector2 radius = new Vector2(0.3F, 0.3F);
    public float angle = 50F;
    public Vector2 center = new Vector2(0.5F, 0.5F);

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
    }
}

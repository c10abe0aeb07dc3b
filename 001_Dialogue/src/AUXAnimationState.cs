/*
 * Holds one animation's playback settings as plain public fields (wrap mode, speed, normalized
 * time, layer, clip, blend mode and the transforms it is mixed on) and can format them as one line
 * for logs.
 */
using UnityEngine;

public class AUXAnimationState
{
	public WrapMode wrapMode;
	public float speed;
	public float normalizedTime;
	public int layer;
	public AnimationClip clip;
	public AnimationBlendMode blendMode;
	public Transform[] mixingTransforms;
	
	/// <summary>
	/// Passes an empty mixing array, so ToString can loop over mixingTransforms with no separate
	/// case.
	/// </summary>
	public AUXAnimationState(
		WrapMode wrapMode,
		float speed,
		float normalizedTime,
		int layer,
		AnimationClip clip,
		AnimationBlendMode blendMode) : this(wrapMode, speed, normalizedTime, layer, clip, blendMode, new Transform[0])
	{
	}
	
	public AUXAnimationState(
		WrapMode wrapMode,
		float speed,
		float normalizedTime,
		int layer,
		AnimationClip clip,
		AnimationBlendMode blendMode,
		Transform[] mixingTransforms)
	{
		this.wrapMode = wrapMode;
		this.speed = speed;
		this.normalizedTime = normalizedTime;
		this.layer = layer;
		this.clip = clip;
		this.blendMode = blendMode;
		this.mixingTransforms = mixingTransforms;
	}
	
	public override string ToString()
	{
		string thisToString = string.Empty;
		
		thisToString += string.Format("wrapMode: {0}, speed: {1}, normalizedTime: {2}, layer: {3}, clip: {4}, blendMode: {5}",
			wrapMode,
			speed,
			normalizedTime,
			layer,
			clip != null ? clip.name : "null",
			blendMode);
		
		thisToString += " mixingTransforms: [ ";
		
		// Expects a non-null array; each name is followed by a space, e.g. two transforms Hip and
		// Spine give "[ Hip Spine ]".
		foreach (Transform transform in mixingTransforms)
		{
			thisToString += transform.name + " ";
		}
		
		thisToString += "]";
		
		return thisToString;
	}
}

using UnityEngine;
using System.Collections;

public class ColorAnimator : MonoBehaviour
{
	public Transform 	target;
	public bool 		isUnityLight;
	public Color[] 		colors 					= new Color[0];
	public string 		shaderColorName			= "_Color";
	private Material[]	cachedMaterials;
	private Transform	t_target;
	
	// These parameters are used to determine the time between colour changing sequences
	public float 		timeBetweenSequences	= 5f;
	public float		randomSequenceTimeModifier = 0f;
	// These parameters are used to determine the number of colour changes of each sequence
	public int			numberOfEffects			= 3;
	public int			randomEffectsNumberModifier	= 0;
	// These parameters are used to determine the time span between colour changing effects
	public float		timeBetweenEffects		= 3f;
	public float		randomEffectsTimeModifier	= 0f;
	// Time for lerp between two colours in a colour changing effects
	public float		lerpTime				= 1f;
	public float		randomLerpModifier		= 0f;
	// Time for hold on held colour in a colour changing effect
	public float		holdTime				= .1f;
	public float		randomHoldTimeModifier	= .01f;
	public SelectionMode	mode;
	
	// This enum describes how the colours should be selected from the colour array
	public enum SelectionMode
	{
		FROM_FIRST, // A colour is selected randomly from the entire colour array, then the lerp switches to a random colour from the first element of the array, and then back
		RANDOM,     // The next colour (which is transient between the current colour and the next random colour) is randomly selected from the entire array, and then faded into it
		SEQUENCE    // The next colour is the next colour in the colour array, which is lerped towards
	}
	
	void Start()
	{
		if (target)
		{
			t_target = target.transform;
			MeshRenderer meshRenderer = t_target.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			if (meshRenderer)
			{
				// Gives this renderer its own material instances so that colour changes do not
				// reach other objects that share the material.
				meshRenderer.materials = meshRenderer.materials; // cache new materials
				cachedMaterials = meshRenderer.sharedMaterials;
			}
			else
				Debug.LogError("No MeshRenderer attached", this);
		}
		else
			Debug.LogError("No target attached", this);
		
		StartCoroutine(Run());
	}
	
	IEnumerator Run()
	{
		int colorIndex = 0;
		int previousColorIndex = 0;
		while (true)
		{
			yield return new WaitForSeconds(GetRandomValue(timeBetweenSequences, randomSequenceTimeModifier));
			// At least one effect runs per sequence. Random.Range with int bounds excludes the
			// upper bound, so for example a modifier of 2 adds -2 to 1.
			int nrOfEffects = (int)Mathf.Clamp(numberOfEffects + Random.Range(-randomEffectsNumberModifier, randomEffectsNumberModifier), 1, Mathf.Infinity);
			int currentEffect = 1;
			while (currentEffect <= nrOfEffects)
			{
				previousColorIndex = colorIndex;
				switch(mode)
				{
				case SelectionMode.FROM_FIRST:
					// Never picks index 0, because index 0 is the colour that FROM_FIRST returns
					// to.
					colorIndex = Random.Range(1, colors.Length);
					break;
				case SelectionMode.RANDOM:
					// The step is 1 to length-2, so the new index always differs from the previous
					// one when there are at least 3 colours.
					colorIndex = (int)Mathf.Repeat(previousColorIndex + Random.Range(1, colors.Length - 1), colors.Length);
					break;
				case SelectionMode.SEQUENCE:
					colorIndex = (int)Mathf.Repeat(previousColorIndex + 1, colors.Length);
					break;
				}
				float lerp = GetRandomValue(lerpTime, randomLerpModifier);
				yield return StartCoroutine(LerpColor(colors[previousColorIndex], colors[colorIndex], lerp));
				switch(mode)
				{
				case SelectionMode.FROM_FIRST:
					yield return new WaitForSeconds(GetRandomValue(holdTime, randomHoldTimeModifier));
					yield return StartCoroutine(LerpColor(colors[colorIndex], colors[previousColorIndex], lerp));
					// FROM_FIRST fades back to the starting colour, so the next effect starts from
					// the same index.
					colorIndex = previousColorIndex;
					break;
				case SelectionMode.RANDOM:
					break;
				case SelectionMode.SEQUENCE:
					break;
				}
				if (currentEffect < nrOfEffects)
					yield return new WaitForSeconds(GetRandomValue(timeBetweenEffects, randomEffectsTimeModifier));
				currentEffect++;
			}
		}
	}
	
	IEnumerator LerpColor(Color from, Color to, float time)
	{
		float startTime = Time.time;
		float lerp = 0;
		while (lerp < 1)
		{
			// A time of zero or less jumps straight to the target colour in a single frame.
			lerp = (time > 0) ? Mathf.Clamp01((Time.time - startTime) / time) : 1;
			
			Color color = new Color(
				Mathf.Clamp01(Mathf.Lerp(from.r, to.r, lerp)),
				Mathf.Clamp01(Mathf.Lerp(from.g, to.g, lerp)), 
				Mathf.Clamp01(Mathf.Lerp(from.b, to.b, lerp)),
				1
				);
			
			if (!isUnityLight)
			{
				foreach (Material material in cachedMaterials)
					material.SetColor(shaderColorName, color);
			}
			else
				light.color = color;
			yield return 0;
		}
	}
		
	void OnValidate()
	{
		// Keeps at least two colours so that the index arithmetic in Run has something to move
		// between.
		if (colors.Length < 2)
			colors = new Color[2];
	}
	
	float GetRandomValue(float value, float randomValue)
	{
		// Clamped so that waits and fade times never go below zero.
		return Mathf.Clamp(value + Random.Range(-randomValue, randomValue), 0f, Mathf.Infinity);
	}
}

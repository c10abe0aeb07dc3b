/*
 * Plays ambient loops and randomly picked one-shot sounds around this object, at a loudness set by
 * the audio listener's 2D distance from it. Start initializes every clip on this GameObject and
 * then starts three coroutines that share two fields. ListenerDistance sets targetVolume from the
 * distance, and UpdateVolume moves currentVolume toward it and applies it to the clips.
 * PlayRandomSounds plays only while targetVolume is non-zero. Ambient loops start when the
 * listener comes inside the outer radius, and all clips pause once the volume has faded to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundZone : MonoBehaviour
{
	/// <summary>
	/// NONE is outside radiusMinVolume, OUTER the fade ring between the radii, INNER within
	/// radiusMaxVolume.
	/// </summary>
	enum ZoneType {
		INNER, OUTER,
		NONE
	}
	
	/// <summary>
	/// Beyond this distance the zone is silent; OnValidate keeps it at least radiusMaxVolume.
	/// </summary>
	public float radiusMinVolume = 5.0f;
	public float radiusMaxVolume = 2.0f;

	public ConstantSoundClip[] ambientSounds;
	public RandomSoundClip[] randomSounds;
	
    float currentVolume;
	float targetVolume;
	
	/// <summary>
	/// Static, so the context-menu toggle changes gizmo drawing for every SoundZone at once.
	/// </summary>
	static bool drawGizmos = false;
	
	void Start()
	{
		InitSounds(ambientSounds, randomSounds);
		StartCoroutine("ListenerDistance");
		StartCoroutine("UpdateVolume");		
		StartCoroutine("PlayRandomSounds");
	}
	
	IEnumerator ListenerDistance()
	{
		yield return 0;
		
		ZoneType oldZone = ZoneType.NONE;
		// The zone's position is read once, so moving the zone after it starts does not change the
		// distances.
		Vector2 myPosition = Utilities.Vector3ToVector2(transform.position);
		float sqrRadiusMinVolume = radiusMinVolume * radiusMinVolume;
		float sqrRadiusMaxVolume = radiusMaxVolume * radiusMaxVolume;
		// fadeConstant2 - fadeConstant1 * d equals (radiusMinVolume - d) / (radiusMinVolume -
		// radiusMaxVolume), which falls from 1 at the inner radius to 0 at the outer. Example:
		// radii 5 and 2 at distance 3.5 give 1.5 / 3 = 0.5. Equal radii make these constants
		// infinite, but then the ring branch below cannot be reached.
		float fadeConstant1 = 1.0f / (radiusMinVolume - radiusMaxVolume);
		float fadeConstant2 = fadeConstant1 * radiusMinVolume;
		// Each zone draws its own poll interval of 0.25 to 0.5 s, so zones started together spread
		// their checks.
		float sleepTime = Random.Range(0.25f, 0.5f);

		while (true) {
			Vector2 listenerVector = AudioController.get.listenerPosition - myPosition;
			float sqrDistance = listenerVector.sqrMagnitude;

			// Squared distances avoid a square root on each poll; the root is taken only inside
			// the fade ring.
			if (sqrDistance > sqrRadiusMinVolume) {
				if (oldZone != ZoneType.NONE) {
					targetVolume = 0.0f;
					oldZone = ZoneType.NONE;
				}
			} else if (sqrDistance <= sqrRadiusMaxVolume) {
				if (oldZone != ZoneType.INNER) {
					targetVolume = 1.0f;
					if (oldZone == ZoneType.NONE) {
						// Ambient loops are started only when coming from NONE, which also resumes
						// them after UpdateVolume paused them at zero volume.
						TogglePlay(true, ambientSounds);
					}
					oldZone = ZoneType.INNER;
				}
			} else {
				targetVolume = fadeConstant2 - fadeConstant1 * listenerVector.magnitude;
				if (oldZone == ZoneType.NONE) {
					TogglePlay(true, ambientSounds);
				}
				oldZone = ZoneType.OUTER;
			}

		    yield return new WaitForSeconds(sleepTime);
		}
	}

    IEnumerator UpdateVolume()
    {
        yield return 0;
		
        float sleepTime = Random.Range(0.05f, 0.07f);
        float timeElapsed = 0.0f;
        float oldEnvironmentalVolume = AudioController.get.environmentalVolume;

        while (true) {
			// Each step moves a growing share of the remaining gap, because timeElapsed
			// accumulates. With a 0.06 s step, the first step covers 6% of the gap and the second
			// 12% of what remains. This continues until the gap is at most 0.05, then the volume
			// snaps to the target and the accumulator resets.
			if (targetVolume != currentVolume) {
				float difference = targetVolume - currentVolume;				
				if (Mathf.Abs(difference) > 0.05f) {
					timeElapsed += sleepTime;
		            currentVolume += difference * (timeElapsed / 1.0f);
				} else {
					timeElapsed = 0.0f;
					currentVolume = targetVolume;
				}
	            // The snap above makes an exact zero reachable, and at zero every clip is paused
	            // instead of playing silently.
	            if (currentVolume == 0.0f) {
	                TogglePlay(false, ambientSounds, randomSounds);
	            } else {
	                SetVolume(currentVolume, ambientSounds, randomSounds);
	            }
			} else if (oldEnvironmentalVolume != AudioController.get.environmentalVolume) {
				SetVolume(currentVolume, ambientSounds, randomSounds);
				oldEnvironmentalVolume = AudioController.get.environmentalVolume;
			}
         	
            yield return new WaitForSeconds(sleepTime);
        }
    }
    
    IEnumerator PlayRandomSounds()
    {
		yield return 0;
		
        // With no random sounds this coroutine ends at once.
        if (randomSounds != null && randomSounds.Length > 0)
        {
            RandomPicker randomPicker = new RandomPicker(randomSounds);
            // A pick of -1 ends the loop for good.
            int pick = randomPicker.Pick();

            while (pick != -1)
            {
				// Waits frame by frame while the zone is silent, so the pause below only starts
				// once the listener is in range.
				while (targetVolume == 0.0f)
                {
					yield return 0;
				}
				
				RandomSoundClip sound = randomSounds[pick];
				
                float waitTime = sound.CalculateWaitTime();
                yield return new WaitForSeconds(waitTime);

                // Rechecked after the pause, because the listener may have left meanwhile; a
                // skipped sound still moves on to the next pick.
                if (targetVolume != 0.0f)
                {
                    sound.Play();
                    // Waits for the clip's length, which is 0 when the source has no clip.
                    yield return new WaitForSeconds(sound.duration);
                    sound.Stop();
                }
            
                pick = randomPicker.Pick();
            }
        }
    }
	
	/// <summary>
	/// Null arrays are skipped, so either list may be left unset in the inspector; the same holds
	/// for the helpers below.
	/// </summary>
	private void TogglePlay(bool play, params SoundClip[][] clipArrays)
	{
		foreach (SoundClip[] clipArray in clipArrays)
		{
			if (clipArray == null)
			{
				continue;
			}
			
			foreach (SoundClip clip in clipArray)
			{
				clip.TogglePlay(play);
			}
		}
	}
	
    private void SetVolume(float volume, params SoundClip[][] clipArrays)
    {
        foreach (SoundClip[] clipArray in clipArrays)
        {
			if (clipArray == null)
			{
				continue;
			}
			
            foreach (SoundClip clip in clipArray)
            {
                // Zone volume times environmental volume, which SoundClip.SetVolume scales again
                // by the clip's own volume; e.g. 0.5 × 0.8 × 1.0 = 0.4.
                clip.SetVolume(volume * AudioController.get.environmentalVolume);
            }
        }
    }

    private void InitSounds(params SoundClip[][] clipArrays)
    {
        foreach (SoundClip[] clipArray in clipArrays)
        {
			if (clipArray == null)
			{
				continue;
			}
			
            foreach (SoundClip clip in clipArray)
            {
                clip.Init(this.gameObject);
            }
        }
    }
	
    private float CalcProbabilitySum(RandomSoundClip[] sounds)
    {
        float sum = 0;

        if (sounds != null)
        {
            foreach (RandomSoundClip sound in sounds)
            {
                sum += sound.probability;
            }
        }

        return sum;
    }
	
    #region Editor

    void OnValidate()
    {
        // Raises the silent radius to the full-volume radius when it is smaller, so the fade ring
        // in ListenerDistance runs outward from the inner radius.
        radiusMinVolume = Mathf.Max(radiusMinVolume, radiusMaxVolume);
        radiusMaxVolume = Mathf.Max(0, radiusMaxVolume);

        ValidateSounds(ambientSounds, randomSounds);
    }

    private void ValidateSounds(params SoundClip[][] clipArrays)
    {
        foreach (SoundClip[] clipArray in clipArrays)
        {
			if (clipArray == null)
			{
				continue;
			}
			
            foreach (SoundClip clip in clipArray)
            {
                clip.Validate();
            }
        }
    }

	
    [ContextMenu("Toggle draw")]
    private void ToggleDraw()
    {
		drawGizmos = !drawGizmos;
    }

    /// <summary>
    /// With drawing toggled on, the spheres show for every zone at all times; with it off, only for
    /// selected zones.
    /// </summary>
    void OnDrawGizmos()
    {
		if (drawGizmos) DrawGizmos();
    }

    void OnDrawGizmosSelected()
    {
		if (!drawGizmos) DrawGizmos();
    }

    void DrawGizmos()
    {
        // White marks where the zone goes silent, blue where it reaches full volume.
        GizmoUtilities.DrawWireSphere(transform.position, radiusMinVolume, Color.white);
        GizmoUtilities.DrawWireSphere(transform.position, radiusMaxVolume, Color.blue);
    }

    #endregion
}

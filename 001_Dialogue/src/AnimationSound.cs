/*
 * Plays a sound on this GameObject when an animation is requested, using a table from animation
 * name to sound clip name. Init must run first to fill the table. After that, each Play looks up
 * the animation and lazily creates a single looping clip wrapper. Play then starts the mapped
 * sound, keeps it if it is already playing, or stops or fades the current sound when the mapped
 * clip name is empty. The FadeOut coroutine works on that same wrapper, and is cancelled by name
 * whenever a sound is requested again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationSound : MonoBehaviour
{
	
	/// <summary>
	/// One table entry; an empty clipName marks an animation that silences the current sound
	/// instead of starting one.
	/// </summary>
	[Serializable]
	public class AnimationSoundPair
	{
		public string animation;
		public string clipName;
	}
	
    /// <summary>
    /// Null until Init runs, which makes Play log an error and do nothing.
    /// </summary>
    Dictionary<string, string> soundTable;
	/// <summary>
	/// Created by the first Play that needs a sound and reused afterwards, so this component plays
	/// one of its sounds at a time.
	/// </summary>
	ConstantSoundClip clip;
	
    public void Init(AnimationSoundPair[] animationSounds)
    {
        if (this.gameObject != null) {
	        if (animationSounds != null)
	        {
	            soundTable = new Dictionary<string, string>(animationSounds.Length);
	            
	            foreach (AnimationSoundPair pair in animationSounds)
	            {
	                // The first pair for an animation wins; later pairs with the same animation
	                // are logged and skipped.
	                if (!soundTable.ContainsKey(pair.animation))
	                {
						Debug.Log("Setting sound table " + pair.animation + " = " + pair.clipName, gameObject);
						soundTable[pair.animation] = pair.clipName;
	                }
	                else
	                {
	                    Debug.LogWarning("Duplicate animation sound detected (animation: " + pair.animation + ", clip name: " + pair.clipName + ")", gameObject);
	                }
	            }
	        }
        } else {
        	Debug.LogError("AnimationSound component must be attached to a GameObject");
        }
    }
	
	public void Play(string animationName, bool loop)
    {
		// A zero blend time means an empty-clip entry stops the current sound at once instead of
		// fading it.
		Play(animationName, 0.0f, loop);
	}
	
    public void Play(string animationName, float blendTime, bool loop)
    {
        if (soundTable != null)
        {
            if (soundTable.ContainsKey(animationName))
            {
                string clipToPlay = soundTable[animationName];
                if (clipToPlay != string.Empty)
                {
                    bool alreadyPlaying;

                    if (clip == null)
                    {
                        clip = new ConstantSoundClip();
                        clip.Init(gameObject);
                        alreadyPlaying = false;
						Debug.Log("Clip initialized");
                    }
                    else
                    {
                        // Counts as already playing only when the wrapper is audible and holds the
                        // same clip name, so a repeated request does not restart the sound from
                        // its beginning.
                        alreadyPlaying = clip.isPlaying ? clipToPlay == clip.clipName : false;
                    }

                    if (!alreadyPlaying)
                    {
						// Cancels any fade still running from an earlier silence request and
						// restores full volume; a fade left running would keep lowering the new
						// sound and then stop it.
						StopCoroutine("FadeOut");
						clip.SetVolume(1.0f);                        
						clip.ToggleLoop(loop);
                        Debug.Log("Playing sound " + clipToPlay + " for animation " + animationName + " (" + gameObject.name + ")", gameObject);
                        clip.Play(clipToPlay);
                    }
                    else
                    {
                        // A fade of this same sound is cancelled, as it is requested again.
                        StopCoroutine("FadeOut");
                        clip.SetVolume(1.0f);
                        Debug.Log("Sound already playing " + clipToPlay + " for animation " + animationName + " (" + gameObject.name + ")", gameObject);
                    }
                }
                else
                {
                    if (clip != null)
                    {
						// Any other blend time fades the current sound out over that many seconds,
						// restarting a fade that is already running.
						if (blendTime == 0)
						{
	                        Debug.Log("Stopping current sound, animation " + animationName + " (" + gameObject.name + ")", gameObject);
	                        Stop();
						}
						else
						{
							Debug.Log("Fading out current sound, animation " + animationName + " (" + gameObject.name + ")", gameObject);
							StopCoroutine("FadeOut");
							StartCoroutine("FadeOut", blendTime);
						}
                    }
                }
            }
            else
            {
                Debug.Log("No sound assigned for animation " + animationName + ", ignoring (" + gameObject.name + ")", gameObject);
            }
        }
        else
        {
            Debug.LogError("Unable to play animation sound because the sound table has not initialized. Remember to call Init()", gameObject);
        }
    }
	
	/// <summary>
	/// Uses real time, so the fade still advances when the game's time scale is zero. Example:
	/// duration 2 s, after 0.5 s the volume is Lerp(1, 0, 0.25) = 0.75. Lerp clamps its factor, so
	/// the last pass, at or past the duration, sets 0 before the clip stops.
	/// </summary>
	IEnumerator FadeOut(float duration)
	{
		Debug.Log("fade duration " + duration);
		float startTime = Time.realtimeSinceStartup;
		float startVolume = 1.0f;
		float targetVolume = 0.0f;
		float elapsedTime;
		
		do
		{
			elapsedTime = Time.realtimeSinceStartup - startTime;
			// A non-positive duration sets silence at once instead of dividing by it; SetVolume
			// also scales the value by the clip's own volume.
			clip.SetVolume(duration > 0 ? Mathf.Lerp(startVolume, targetVolume, elapsedTime / duration) : targetVolume);
			yield return 0;
		}
		while (duration > elapsedTime);
		clip.Stop();
	}
	
	public void Stop()
	{
		if (clip != null)
		{
			clip.Stop();
		}
	}
}

/*
 * Wraps one AudioSource that AudioController.get.AddAudio creates for a GameObject, together with
 * a clip name and a base volume. Init must run before anything is heard. Until then every control
 * method does nothing, and isPlaying and duration report false and 0. SetVolume multiplies its
 * argument by the base volume, while Init and Validate write the base volume alone. Play(string)
 * stops the source, swaps its clip by name through AssetController and starts it, whereas Play()
 * and TogglePlay leave a playing source untouched.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundClip
{
    /// <summary>
    /// Resolved to an AudioClip by AssetController when SetClipName runs with a source present.
    /// </summary>
    public string clipName = string.Empty;
	/// <summary>
	/// Kept in 0..1 by Validate; SetVolume multiplies by it, e.g. base 0.5 and SetVolume(0.6) give
	/// 0.3.
	/// </summary>
	public float volume = 1.0f;
	[HideInInspector]
	protected AudioSource audio;
    
    public bool isPlaying
    {
        get
        {
			return audio != null ? audio.isPlaying : false;
        }
    }
    
    public float duration
    {
    	get
    	{
    		return audio != null && audio.clip != null ? audio.clip.length : 0;
    	}
    }
	
	private GameObject _gameObject;
	
	public GameObject gameObject {
        get {
            return _gameObject;
        }
    }

    public virtual void Init(GameObject gameObject)
    {
        if (gameObject == null)
        {
            Debug.LogWarning("Unable to instantiate audio source when the GameObject is null");
        }
        else
        {				
			audio = AudioController.get.AddAudio(this, gameObject);
			PropagateVolume();
        }
		// Stored even when null, so gameObject reflects the last Init call.
		_gameObject = gameObject;
    }
	
	public void SetClipName(string newClipName)
	{
		clipName = newClipName;
		if (this.audio != null)
		{
			this.audio.clip = AssetController.get.GetAudioClipByName(this.clipName);
		}
	}
	
	public void SetVolume(float volume)
	{
		if (audio != null) audio.volume = this.volume * volume;
	}

    public void Play()
    {
        TogglePlay(true);
    }
	
	/// <summary>
	/// Play the sound without a layer wrapper.
	/// </summary>	
	public void Play(string clipName) 
	{
		if (this.audio != null)
		{
			this.audio.Stop();
			this.SetClipName(clipName);
			// The source was already stopped above, so an empty name leaves it silent instead of
			// replaying the previous clip.
			if (clipName != string.Empty)
			{
				this.audio.Play();
			}
		}
	}	
    
    public virtual void TogglePlay(bool play)
    {
        if (audio != null)
        {
            if (play)
            {
				// Skips a source that is already playing, so the sound is not restarted.
				if (!isPlaying) audio.Play();
            }
            else
            {
                audio.Pause();
            }
        }     
    }
	
	public void ToggleLoop(bool loop)
	{
        if (audio != null)
        {
			audio.loop = loop;
        }
	}

	public void Stop()
	{
		if (audio != null)
		{
			audio.Stop();
		}
	}

    public virtual void Validate()
    {
        volume = Mathf.Clamp01(volume);

        PropagateVolume(); // Propagate the volume change to the attached source, if it exists
    }

    private void PropagateVolume()
    {
        if (audio != null)
        {
            audio.volume = volume;
        }
    }
	
	public override string ToString()
	{
		return clipName;
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton for the framework's sounds: makes the sources of SoundClips, plays and stops
/// sounds by name, and scales every source it made by the master volume (which LevelLoader fades on
/// each level load). Sound zones read the listener's ground position and the environmental volume.
/// </summary>
public class AudioController : MonoBehaviour
{
	private static AudioController instance = null;
	
	public static AudioController get
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(AudioController)) as AudioController;
				if (instance == null)
				{
					instance = new GameObject("AudioController").AddComponent(typeof(AudioController)) as AudioController;
				}
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Extra factor of ambient sound zones.
	/// </summary>
	public float environmentalVolume = 1f;
	
	/// <summary>
	/// Ground position (x, z) of the scene's AudioListener, updated every frame.
	/// </summary>
	public Vector2 listenerPosition = Vector2.zero;
	
	private float _masterVolume = 1f;
	
	// The sources made here, the volume their owners last gave them, and the volume set here
	private List<AudioSource> sources = new List<AudioSource>();
	private List<float> ownVolumes = new List<float>();
	private List<float> appliedVolumes = new List<float>();
	
	// Sources of PlaySound, by sound name
	private Dictionary<string, AudioSource> namedSources = new Dictionary<string, AudioSource>();
	
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			enabled = false;
		}
	}
	
	public float masterVolume
	{
		get
		{
			return _masterVolume;
		}
		set
		{
			_masterVolume = Mathf.Clamp01(value);
			ApplyVolumes();
		}
	}
	
	/// <summary>
	/// Makes a source on the owner for the clip's sound, not yet playing.
	/// </summary>
	public AudioSource AddAudio(SoundClip clip, GameObject owner)
	{
		AudioSource source = owner.AddComponent(typeof(AudioSource)) as AudioSource;
		source.playOnAwake = false;
		source.clip = GetClip(clip.clipName);
		source.volume = clip.volume;
		Register(source);
		return source;
	}
	
	/// <summary>
	/// Plays the sound of that name from the start.
	/// </summary>
	public void PlaySound(string name)
	{
		AudioSource source;
		if (!namedSources.TryGetValue(name, out source) || source == null)
		{
			AudioClip clip = GetClip(name);
			if (clip == null)
			{
				return;
			}
			source = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			source.playOnAwake = false;
			source.clip = clip;
			namedSources[name] = source;
			Register(source);
		}
		source.Stop();
		source.Play();
	}
	
	/// <summary>
	/// Stops the sound of that name, if PlaySound started it.
	/// </summary>
	public void StopSound(string name)
	{
		AudioSource source;
		if (namedSources.TryGetValue(name, out source) && source != null)
		{
			source.Stop();
		}
	}
	
	void LateUpdate()
	{
		AudioListener listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
		if (listener != null)
		{
			listenerPosition = new Vector2(listener.transform.position.x, listener.transform.position.z);
		}
		ApplyVolumes();
	}
	
	private AudioClip GetClip(string name)
	{
		if (name == string.Empty)
		{
			return null;
		}
		if (!AssetController.get.HasAudioClip(name))
		{
			Debug.LogWarning(string.Format("No audio clip named \"{0}\"", name));
			return null;
		}
		return AssetController.get.GetAudioClipByName(name);
	}
	
	private void Register(AudioSource source)
	{
		sources.Add(source);
		ownVolumes.Add(source.volume);
		appliedVolumes.Add(-1);
		ApplyVolumes();
	}
	
	/// <summary>
	/// Sets each source to its owner's volume times the master volume. A volume other than the one set
	/// here was set by the owner since (e.g. SoundClip.SetVolume) and becomes its own volume.
	/// </summary>
	private void ApplyVolumes()
	{
		for (int i = sources.Count - 1; i >= 0; i--)
		{
			if (sources[i] == null)
			{
				sources.RemoveAt(i);
				ownVolumes.RemoveAt(i);
				appliedVolumes.RemoveAt(i);
				continue;
			}
			if (sources[i].volume != appliedVolumes[i])
			{
				ownVolumes[i] = sources[i].volume;
			}
			appliedVolumes[i] = ownVolumes[i] * _masterVolume;
			sources[i].volume = appliedVolumes[i];
		}
	}
}

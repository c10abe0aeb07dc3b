using UnityEngine;

/// <summary>
/// Persistent singleton that plays voice clips by id, one at a time or as a sequence: localized
/// clips from Resources/Voice/&lt;language&gt;/&lt;id&gt;, the others from Resources/Voice/&lt;id&gt;.
/// </summary>
public class VoiceController : MonoBehaviour
{
	private static VoiceController instance = null;
	
	public static VoiceController get
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(VoiceController)) as VoiceController;
				if (instance == null)
				{
					instance = new GameObject("VoiceController").AddComponent(typeof(VoiceController)) as VoiceController;
				}
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
	
	private AudioSource source;
	
	// The sequence playing, and the index of its clip that plays now
	private string[] sequence;
	private bool sequenceLocalized;
	private int current = -1;
	
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			enabled = false;
		}
	}
	
	/// <summary>
	/// Makes sure the controller and its source exist before the first voice is asked for.
	/// </summary>
	public void Touch()
	{
		if (source == null)
		{
			source = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			source.playOnAwake = false;
		}
	}
	
	/// <summary>
	/// Plays one voice clip, stopping whatever voice played.
	/// </summary>
	public void Play(string id, bool localize)
	{
		PlaySequence(localize, new string[] { id });
	}
	
	/// <summary>
	/// Plays the clips one after the other, stopping whatever voice played.
	/// </summary>
	public void PlaySequence(bool localize, params string[] ids)
	{
		Stop();
		sequence = ids;
		sequenceLocalized = localize;
		PlayNext();
	}
	
	public void Stop()
	{
		Touch();
		source.Stop();
		sequence = null;
		current = -1;
	}
	
	/// <summary>
	/// True while one of these ids plays (as part of any sequence), localized or not as asked.
	/// </summary>
	public bool IsAlreadyPlayingOneOfAudioIds(bool localize, string[] ids)
	{
		if (sequence == null || sequenceLocalized != localize)
		{
			return false;
		}
		foreach (string id in ids)
		{
			if (id == sequence[current])
			{
				return true;
			}
		}
		return false;
	}
	
	void Update()
	{
		if (sequence != null && !source.isPlaying)
		{
			PlayNext();
		}
	}
	
	/// <summary>
	/// Starts the next clip of the sequence that can be found; the sequence ends after its last one.
	/// </summary>
	private void PlayNext()
	{
		Touch();
		while (sequence != null && ++current < sequence.Length)
		{
			string path = sequenceLocalized ? "Voice/" + LocalizationController.currentVoiceLanguage + "/" + sequence[current] : "Voice/" + sequence[current];
			AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
			if (clip != null)
			{
				source.clip = clip;
				source.Play();
				return;
			}
			Debug.LogWarning(string.Format("No voice clip at {0}", path));
		}
		sequence = null;
		current = -1;
	}
}

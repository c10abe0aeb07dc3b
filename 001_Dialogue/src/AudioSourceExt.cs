/*
 * Adds an AudioSource at Awake, set up from this component's inspector fields, then scales its
 * volume by the global master volume every frame.
 */
using UnityEngine;

public class AudioSourceExt : MonoBehaviour
{
    public AudioClip audioClip;
    public bool playOnAwake = true;
    public bool loop = false;
    public float volume = 1.0f;
    public float pitch = 1.0f;
	public float minVolume = 0.0f;
	public float maxVolume = 1.0f;
	public float rolloffFactor = 1.0f;

    protected AudioSource source;

    void Awake()
    {
        source = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        source.clip = audioClip;
        source.playOnAwake = playOnAwake;
        source.loop = loop;
        source.volume = volume;
        source.pitch = pitch;
        // The source was enabled before it had its clip, so it starts here.
        if (playOnAwake) source.Play();
    }

    void Update()
    {
        // Overwrites the source volume each frame, so volume changes made directly on the
        // AudioSource do not last; e.g. master 0.5 and volume 0.8 give 0.4.
        source.volume = AudioController.get.masterVolume * volume;
    }
}

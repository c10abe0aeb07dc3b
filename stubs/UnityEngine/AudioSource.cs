// Part of the stand-in for the Unity engine: a sound source (Unity's AudioSource); it keeps what plays, nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;

		/// <summary>The clips started with PlayOneShot, in order (the stand-in's record of what was heard).</summary>
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		bool playing;
		float startedAt;	// unscaled time when the clip (re)started at position 0
		float pausedAt = -1f;	// clip position where Pause left it, or -1

		/// <summary>Seconds into the clip (advances with unscaled time, times the pitch).</summary>
		public float time
		{
			get
			{
				if (pausedAt >= 0) return pausedAt;
				return playing ? (Time.realtimeSinceStartup - startedAt) * System.Math.Abs(pitch) : 0f;
			}
		}

		/// <summary>True from Play until Stop, Pause, or the end of a clip that does not loop.</summary>
		public bool isPlaying
		{
			get
			{
				if (playing && !loop && pausedAt < 0 && (clip == null || time >= clip.length)) playing = false;
				return playing && pausedAt < 0;
			}
		}

		public void Play()
		{
			float resume = pausedAt >= 0 ? pausedAt : 0f;
			pausedAt = -1f;
			playing = true;
			startedAt = Time.realtimeSinceStartup - (pitch != 0 ? resume / System.Math.Abs(pitch) : 0f);
		}

		public void Stop() { playing = false; pausedAt = -1f; }

		public void Pause()
		{
			if (isPlaying) pausedAt = time;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null) oneShots.Add(clip);
		}
	}
}

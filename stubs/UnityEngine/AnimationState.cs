// Part of the stand-in for the Unity engine: the playing state of one clip of an Animation (Unity's AnimationState).
namespace UnityEngine
{
	public class AnimationState
	{
		public readonly string name;
		public readonly AnimationClip clip;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode = AnimationBlendMode.Blend;

		bool on;
		float timeAtStart;
		float startedAt;	// Time.time when time was last set or the state enabled

		internal AnimationState(string name, AnimationClip clip, WrapMode wrapMode)
		{
			this.name = name;
			this.clip = clip;
			this.wrapMode = wrapMode;
		}

		public float length { get { return clip != null ? clip.length : 0f; } }

		/// <summary>Seconds into the clip; it advances with the game time times speed while the state is enabled.</summary>
		public float time
		{
			get { return on ? timeAtStart + (Time.time - startedAt) * speed : timeAtStart; }
			set { timeAtStart = value; startedAt = Time.time; }
		}

		/// <summary>Whether the state plays; a Once/Default clip disables itself (and rewinds) at its end.</summary>
		public bool enabled
		{
			get
			{
				if (on && (wrapMode == WrapMode.Once || wrapMode == WrapMode.Default) && (speed >= 0 ? time >= length : time <= 0))
				{
					on = false;
					timeAtStart = 0f;
				}
				return on;
			}
			set
			{
				if (value == on) return;
				timeAtStart = time;
				startedAt = Time.time;
				on = value;
			}
		}
	}
}

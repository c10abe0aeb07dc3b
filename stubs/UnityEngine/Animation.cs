// Part of the stand-in for the Unity engine: an animation player (Unity's Animation); it keeps which states play, nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		/// <summary>The default clip.</summary>
		public AnimationClip clip;
		public AnimationClip[] animations = new AnimationClip[0];
		public WrapMode wrapMode;

		List<AnimationState> states;

		List<AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new List<AnimationState>();
					if (animations != null)
						foreach (AnimationClip c in animations)
							if (c != null) AddClip(c, c.name);
					if (clip != null && this[clip.name] == null) AddClip(clip, clip.name);
				}
				return states;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in States)
					if (s.name == name) return s;
				return null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			States.Add(new AnimationState(newName, clip, wrapMode));
		}
		public void RemoveClip(string clipName)
		{
			AnimationState s = this[clipName];
			if (s != null) states.Remove(s);
		}
		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>Plays the state and stops the others of its layer; a playing state does not rewind.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in States)
				if (s != state && s.layer == state.layer) Stop(s);
			state.enabled = true;
			return true;
		}

		/// <summary>As Play: nothing moves, so the fade ends at once.</summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) Stop(s);
		}

		void Stop(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}
	}
}

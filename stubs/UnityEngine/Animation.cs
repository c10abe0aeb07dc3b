// Part of the stand-in for the Unity engine: an animation player (Unity's Animation); it keeps which states play, nothing moves.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class Animation : Behaviour, IEnumerable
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

		public IEnumerator GetEnumerator() { return States.GetEnumerator(); }
		public int GetClipCount() { return States.Count; }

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

		/// <summary>True while any state plays.</summary>
		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States)
					if (s.enabled) return true;
				return false;
			}
		}
		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return clip != null && Play(clip.name, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		/// <summary>Plays the state at full weight and stops the others (of its layer); a playing state does not rewind.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			StopOthers(state, mode);
			state.weight = 1f;
			state.enabled = true;
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
		/// <summary>As Play: nothing moves, so the fade ends at once.</summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
		/// <summary>Plays the state at the target weight beside the others.</summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState state = this[animation];
			if (state == null) return;
			state.weight = targetWeight;
			state.enabled = true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States) Stop(s);
		}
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

		void StopOthers(AnimationState state, PlayMode mode)
		{
			foreach (AnimationState s in States)
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) Stop(s);
		}
	}
}

using UnityEngine;

/// <summary>
/// Drives the Animation of a puppet: sets its clips up from the agent's rig, plays and blends
/// them, and lip-syncs speech, which lasts as long as reading the text takes.
/// </summary>
[AddComponentMenu("Agents/Animation Controller")]
public class AnimationController : MonoBehaviour
{
	/// <summary>
	/// Seconds of speech per character of text, and the shortest speech.
	/// </summary>
	public float secondsPerCharacter = 0.06f;
	public float minimumSpeechTime = 1f;

	protected RigInformation rig;
	protected Animation _animation;
	protected string mouthAnimation = string.Empty;

	protected bool speaking;
	protected float speechEndTime;
	protected Callback doneSpeaking;

	public new Animation animation
	{
		get
		{
			if (_animation == null)
			{
				_animation = GetComponent<Animation>();
				if (_animation == null) _animation = gameObject.AddComponent(typeof(Animation)) as Animation;
			}
			return _animation;
		}
	}

	/// <summary>
	/// Adds the rig's body animations, and its facial ones if it has them, with their wrap mode,
	/// speed, layer and blend mode.
	/// </summary>
	public void Init(RigInformation rig)
	{
		this.rig = rig;
		if (rig == null) return;
		AddCollection(rig.bodyAnimations);
		if (rig.hasFacial)
		{
			AddCollection(rig.facialAnimations.headAnimations);
			AddCollection(rig.facialAnimations.eyesAnimations);
			AddCollection(rig.facialAnimations.eyelidAnimations);
			AddCollection(rig.facialAnimations.faceAnimations);
			AddCollection(rig.facialAnimations.mouthAnimations);
			foreach (AnimationClip clip in rig.facialAnimations.mouthAnimations.animations)
				if (clip) { mouthAnimation = clip.name; break; }
		}
	}

	protected void AddCollection(AnimationCollection collection)
	{
		foreach (AnimationClip clip in collection.animations)
		{
			if (!clip) continue;
			animation.AddClip(clip, clip.name);
			AnimationState state = animation[clip.name];
			state.wrapMode = collection.wrapMode;
			state.speed = collection.speed;
			state.layer = (int)collection.layer;
			state.blendMode = collection.blendMode;
		}
	}

	/// <summary>
	/// Sets the animation to loop, or to the rig's wrap mode; false when there is no such animation.
	/// </summary>
	protected bool SetLoop(string name, bool loop)
	{
		AnimationState state = animation[name];
		if (state == null)
		{
			Debug.LogWarning(string.Format("{0} has no animation named {1}", this.name, name));
			return false;
		}
		state.wrapMode = loop ? WrapMode.Loop : (rig != null ? rig.bodyAnimations.wrapMode : WrapMode.ClampForever);
		return true;
	}

	public void Play(string name, bool loop)
	{
		if (SetLoop(name, loop)) animation.Play(name);
	}

	/// <summary>
	/// Fades the animation in over blendTime seconds while the others of its layer fade out.
	/// </summary>
	public void Blend(string name, float blendTime, bool loop)
	{
		if (SetLoop(name, loop)) animation.CrossFade(name, blendTime);
	}

	/// <summary>
	/// Plays the animation from the given time, in seconds.
	/// </summary>
	public void PlayAt(string name, bool loop, float time)
	{
		if (SetLoop(name, loop))
		{
			animation.Play(name);
			animation[name].time = time;
		}
	}

	public bool IsPlaying(string name)
	{
		return animation.IsPlaying(name);
	}

	public AnimationClip GetClip(string name)
	{
		return animation.GetClip(name);
	}

	public void Speak(string text) { Speak(text, null); }

	/// <summary>
	/// Moves the mouth for as long as the text takes to say, then calls done.
	/// </summary>
	public void Speak(string text, Callback done)
	{
		speaking = true;
		doneSpeaking = done;
		speechEndTime = Time.time + Mathf.Max(minimumSpeechTime, (text ?? string.Empty).Length * secondsPerCharacter);
		if (mouthAnimation != string.Empty) Play(mouthAnimation, true);
	}

	/// <summary>
	/// Ends the speech at once, without the done callback.
	/// </summary>
	public void StopSpeaking()
	{
		speaking = false;
		doneSpeaking = null;
		if (mouthAnimation != string.Empty) animation.Stop(mouthAnimation);
	}

	void Update()
	{
		if (speaking && Time.time >= speechEndTime)
		{
			Callback done = doneSpeaking;
			StopSpeaking();
			if (done != null) done();
		}
	}
}

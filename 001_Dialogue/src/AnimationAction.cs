using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// Plays an animation, or a container of animations, on the agent. When it waits, it finishes
/// once the clip has played (its length divided by the rig's body speed).
/// </summary>
public class AnimationAction : AgentAction {

	public AnimationAction() : this(string.Empty, false, false, false, 0) {}

	/// <summary>
	/// Name of the animation or of the container to play.
	/// </summary>
	public string animationName = string.Empty;
	public bool loop;
	public bool waitForAnimation;
	public bool blend;
	public float blendTime;

	/// <summary>
	/// Seconds to wait and seconds waited so far.
	/// </summary>
	protected float duration, timePassed;

	public AnimationAction(string animationName, bool loop, bool waitForAnimation, bool blend, float blendTime) {
		this.animationName = animationName;
		this.loop = loop;
		this.waitForAnimation = waitForAnimation;
		this.blend = blend;
		this.blendTime = blendTime;
	}

	public override void Init(Agent agent) {
		base.Init(agent);

		duration = 0;
		timePassed = 0;
		AgentTemplate template = agent.template;
		if (template && template.HasContainer(animationName)) {
			agent.PlayContainer(animationName);
		} else {
			if (blend) agent.BlendAnimation(animationName, blendTime, loop);
			else agent.PlayAnimation(animationName, loop);

			// Only a plain animation has a known length to wait for.
			if (waitForAnimation && template && template.HasAnimation(animationName)) {
				RigInformation rig = TemplateController.get.GetRigInformation(template.rigID);
				duration = template.GetAnimation(animationName).length / (rig ? rig.bodyAnimations.speed : 1f);
			}
		}
	}

	public override void Execute(Agent agent) {
		base.Execute(agent);

		timePassed += Time.deltaTime;
		if (timePassed >= duration) isDone = true;
	}

	public override string ToString() {
		return string.Format(GetType().ToString() + ": animationName {0}, loop {1}, waitForAnimation {2}, blend {3}, blendTime {4}", animationName, loop, waitForAnimation, blend, blendTime);
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["animationName"] = animationName;
			hs["loop"] = loop;
			hs["waitForAnimation"] = waitForAnimation;
			hs["blend"] = blend;
			hs["blendTime"] = blendTime;
			hs["duration"] = duration;
			hs["timePassed"] = timePassed;
			return hs;
		}
		set {
			base.storageData = value;
			animationName = (string)value["animationName"];
			loop = (bool)value["loop"];
			waitForAnimation = (bool)value["waitForAnimation"];
			blend = (bool)value["blend"];
			blendTime = (float)value["blendTime"];
			duration = (float)value["duration"];
			timePassed = (float)value["timePassed"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["animationName"] = string.Empty;
			hs["loop"] = false;
			hs["waitForAnimation"] = false;
			hs["blend"] = false;
			hs["blendTime"] = 0f;
			hs["duration"] = 0f;
			hs["timePassed"] = 0f;
			return hs;
		}
	}
	#endregion
}

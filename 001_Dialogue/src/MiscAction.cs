/*
 * Runs a small task chosen by the Type enum against every object that carries a given tag;
 * START_ANIMATION is the only task with an effect. The work happens in Init and the action
 * finishes on its first Execute. The type, the tag and the string argument round-trip through the
 * Hashtable storage.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This action is used for smaller tasks.
/// </summary>
public class MiscAction : AgentAction {
	public enum Type { NONE, START_ANIMATION }

	public MiscAction() : this(Type.NONE, string.Empty, string.Empty) {}

	public Type type;
	public string targetTag = string.Empty;
	public string string1 = string.Empty;

	public MiscAction(Type type, string targetTag, string string1) {
		this.type = type;
		this.targetTag = targetTag;
		this.string1 = string1;
	}

	public override void Init(Agent agent) {
		base.Init(agent);

		GameObject[] gameObjects = new GameObject[] {};
		// With an empty tag the array stays empty, so START_ANIMATION affects nothing and logs
		// nothing.
		if (targetTag != string.Empty) gameObjects = GameObject.FindGameObjectsWithTag(targetTag);

		switch (type) {
			case Type.NONE:
				break;
			case Type.START_ANIMATION:
				foreach(GameObject go in gameObjects) {
					Animation animation = go.GetComponent<Animation>();
					if (animation) {
						// string1 names the clip to play; when it is empty, the component's
						// default clip plays.
						if (string1 != string.Empty) animation.Play(string1);
						else animation.Play();
					} else Debug.LogWarning(string.Format("GameObject ({0}) didn't have an animation component", go.name));
				}
				break;
			default:
				Debug.LogWarning(string.Format("type ({0}) not implemented", type.ToString()));
				break;
		}

	}
	public override void Execute(Agent agent) {
		base.Execute(agent);

		isDone = true;
	}
	public override void Done(Agent agent) {
		base.Done(agent);
	}
	public override string ToString() {
		return string.Format(GetType().ToString() + ": Type: {0}, Tag: {1}", type.ToString(), targetTag);
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			// The type is stored under the key actionType, so saved data and defaults must use
			// that key rather than type.
			hs["actionType"] = type;
			hs["targetTag"] = targetTag;
			hs["string1"] = string1;
			return hs;
		}
		set {
			base.storageData = value;
			type = (Type)(int)value["actionType"];
			targetTag = (string)value["targetTag"];
			string1 = (string)value["string1"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["actionType"] = Type.NONE;
			hs["targetTag"] = string.Empty;
			hs["string1"] = string.Empty;
			return hs;
		}
	}
	#endregion
}

using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// Plays, stops or clears the particle systems of the objects with a tag; bValue includes their children.
/// With saveEffect the effect is stored with InfoController and applied again whenever its level is
/// loaded; in another level it waits for that level.
/// </summary>
public class ParticleAction : AgentAction, IHasAtomicEffect {
	public enum ActionType { PLAY, STOP, CLEAR }

	public ParticleAction() : this(ActionType.PLAY, string.Empty, Scene.None, false, true) {}

	public ActionType type;
	/// <summary>
	/// Tag of the objects to act on.
	/// </summary>
	public string tag = string.Empty;
	/// <summary>
	/// The level the objects are in; None means the level that is loaded.
	/// </summary>
	public Scene scene;

	/// <summary>
	/// Whether the particle systems under the objects are included.
	/// </summary>
	public bool bValue;
	/// <summary>
	/// Whether the effect is stored and applied again on a level load.
	/// </summary>
	public bool saveEffect;

	public ParticleAction(ActionType type, string tag, Scene scene, bool bValue, bool saveEffect) {
		this.type = type;
		this.tag = tag;
		this.scene = scene;
		this.bValue = bValue;
		this.saveEffect = saveEffect;
	}

	public override void Init(Agent agent) {
		base.Init(agent);

		string level = scene == Scene.None ? Application.loadedLevelName : scene.ToString();
		if (level == Application.loadedLevelName) ApplyEffect();
		// Only with saveEffect is the state stored; a later one on the same objects replaces it.
		if (saveEffect) InfoController.get.RegisterEffect(this, level, (InfoController.TypeDataPair pair) => pair.type == GetType() && (string)pair.data["tag"] == tag);
		isDone = true;
	}

	/// <summary>
	/// Acts on every object with the tag in the loaded level.
	/// </summary>
	public void ApplyEffect() {
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag)) {
			ParticleSystem particles = go.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
			if (particles == null) continue;
			if (type == ActionType.PLAY) particles.Play(bValue);
			else if (type == ActionType.STOP) particles.Stop(bValue);
			else particles.Clear(bValue);
		}
	}

	public override string ToString() {
		return string.Format(GetType().ToString() + ": type {0}, tag {1}, scene {2}, bValue {3}, saveEffect {4}", type, tag, scene, bValue, saveEffect);
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["actionType"] = type;
			hs["tag"] = tag;
			hs["scene"] = scene;
			hs["bValue"] = bValue;
			hs["saveEffect"] = saveEffect;
			return hs;
		}
		set {
			base.storageData = value;
			type = (ActionType)(int)value["actionType"];
			tag = (string)value["tag"];
			scene = (Scene)(int)value["scene"];
			bValue = (bool)value["bValue"];
			saveEffect = (bool)value["saveEffect"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["actionType"] = ActionType.PLAY;
			hs["tag"] = string.Empty;
			hs["scene"] = Scene.None;
			hs["bValue"] = false;
			hs["saveEffect"] = true;
			return hs;
		}
	}
	#endregion
}

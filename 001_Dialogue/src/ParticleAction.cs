using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// Plays, stops or clears the particle systems of the objects with a tag; bValue includes their children.
/// Only with saveEffect is the effect stored and applied again on a level load.
/// </summary>
public class ParticleAction : ManipulateObjectAction {
	public enum ActionType { PLAY, STOP, CLEAR }

	public ParticleAction() : this(ActionType.PLAY, string.Empty, Scene.None, false, true) {}

	public ActionType type;

	/// <summary>
	/// Whether the particle systems under the objects are included.
	/// </summary>
	public bool bValue;
	/// <summary>
	/// Whether the effect is stored and applied again on a level load.
	/// </summary>
	public bool saveEffect;

	public ParticleAction(ActionType type, string tag, Scene scene, bool bValue, bool saveEffect) : base(tag, scene) {
		this.type = type;
		this.bValue = bValue;
		this.saveEffect = saveEffect;
	}

	protected override bool storesEffect { get { return saveEffect; } }

	protected override void Apply(GameObject go) {
		ParticleSystem particles = go.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		if (particles == null) return;
		if (type == ActionType.PLAY) particles.Play(bValue);
		else if (type == ActionType.STOP) particles.Stop(bValue);
		else particles.Clear(bValue);
	}

	public override string ToString() {
		return string.Format(GetType().ToString() + ": type {0}, tag {1}, scene {2}, bValue {3}, saveEffect {4}", type, tag, scene, bValue, saveEffect);
	}


	#region IStorable members
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["actionType"] = type;
			hs["bValue"] = bValue;
			hs["saveEffect"] = saveEffect;
			return hs;
		}
		set {
			base.storageData = value;
			type = (ActionType)(int)value["actionType"];
			bValue = (bool)value["bValue"];
			saveEffect = (bool)value["saveEffect"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["actionType"] = ActionType.PLAY;
			hs["bValue"] = false;
			hs["saveEffect"] = true;
			return hs;
		}
	}
	#endregion
}

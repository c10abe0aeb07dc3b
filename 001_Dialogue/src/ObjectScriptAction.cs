using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// Enables or disables the scripts (MonoBehaviours) of the objects with a tag. The effect is stored with InfoController, so it
/// is applied again whenever its level is loaded; in another level it waits for that level.
/// </summary>
public class ObjectScriptAction : AgentAction, IHasAtomicEffect {
	public enum ActionType { ENABLE, DISABLE }

	public ObjectScriptAction() : this(ActionType.ENABLE, string.Empty, Scene.None) {}

	public ActionType type;
	/// <summary>
	/// Tag of the objects to act on.
	/// </summary>
	public string tag = string.Empty;
	/// <summary>
	/// The level the objects are in; None means the level that is loaded.
	/// </summary>
	public Scene scene;

	public ObjectScriptAction(ActionType type, string tag, Scene scene) {
		this.type = type;
		this.tag = tag;
		this.scene = scene;

	}

	public override void Init(Agent agent) {
		base.Init(agent);

		string level = scene == Scene.None ? Application.loadedLevelName : scene.ToString();
		if (level == Application.loadedLevelName) ApplyEffect();
		// A later effect on the same objects replaces the stored one.
		InfoController.get.RegisterEffect(this, level, (InfoController.TypeDataPair pair) => pair.type == GetType() && (string)pair.data["tag"] == tag);
		isDone = true;
	}

	/// <summary>
	/// Acts on every object with the tag in the loaded level.
	/// </summary>
	public void ApplyEffect() {
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag)) {
			foreach (MonoBehaviour script in go.GetComponents(typeof(MonoBehaviour)))
				script.enabled = type == ActionType.ENABLE;
		}
	}

	public override string ToString() {
		return string.Format(GetType().ToString() + ": type {0}, tag {1}, scene {2}", type, tag, scene);
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["actionType"] = type;
			hs["tag"] = tag;
			hs["scene"] = scene;

			return hs;
		}
		set {
			base.storageData = value;
			type = (ActionType)(int)value["actionType"];
			tag = (string)value["tag"];
			scene = (Scene)(int)value["scene"];

		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["actionType"] = ActionType.ENABLE;
			hs["tag"] = string.Empty;
			hs["scene"] = Scene.None;
			return hs;
		}
	}
	#endregion
}

using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// Shows or hides the objects with a tag by turning their renderers on or off. The effect is stored with InfoController, so it
/// is applied again whenever its level is loaded; in another level it waits for that level.
/// </summary>
public class ObjectVisibilityAction : AgentAction, IHasAtomicEffect {
	public enum ActionType { SHOW, HIDE }

	public ObjectVisibilityAction() : this(ActionType.SHOW, string.Empty, Scene.None) {}

	public ActionType type;
	/// <summary>
	/// Tag of the objects to act on.
	/// </summary>
	public string tag = string.Empty;
	/// <summary>
	/// The level the objects are in; None means the level that is loaded.
	/// </summary>
	public Scene scene;

	public ObjectVisibilityAction(ActionType type, string tag, Scene scene) {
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
			foreach (Renderer renderer in go.GetComponentsInChildren(typeof(Renderer)))
				renderer.enabled = type == ActionType.SHOW;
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
			hs["actionType"] = ActionType.SHOW;
			hs["tag"] = string.Empty;
			hs["scene"] = Scene.None;
			return hs;
		}
	}
	#endregion
}

using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// Moves the objects with a tag to a position, in the world or relative to their parent. The effect is stored with InfoController, so it
/// is applied again whenever its level is loaded; in another level it waits for that level.
/// </summary>
public class ObjectMoveAction : AgentAction, IHasAtomicEffect {
	public enum ActionType { SET_POSITION, SET_LOCAL_POSITION }

	public ObjectMoveAction() : this(ActionType.SET_POSITION, string.Empty, Vector3.zero, Scene.None) {}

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
	/// The position to move them to.
	/// </summary>
	public Vector3 position;

	public ObjectMoveAction(ActionType type, string tag, Vector3 position, Scene scene) {
		this.type = type;
		this.tag = tag;
		this.scene = scene;
		this.position = position;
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
			if (type == ActionType.SET_POSITION) go.transform.position = position;
			else go.transform.localPosition = position;
		}
	}

	public override string ToString() {
		return string.Format(GetType().ToString() + ": type {0}, tag {1}, scene {2}, position {3}", type, tag, scene, position);
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["actionType"] = type;
			hs["tag"] = tag;
			hs["scene"] = scene;
			hs["position"] = position;
			return hs;
		}
		set {
			base.storageData = value;
			type = (ActionType)(int)value["actionType"];
			tag = (string)value["tag"];
			scene = (Scene)(int)value["scene"];
			position = (Vector3)value["position"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["actionType"] = ActionType.SET_POSITION;
			hs["tag"] = string.Empty;
			hs["scene"] = Scene.None;
			hs["position"] = Vector3.zero;
			return hs;
		}
	}
	#endregion
}

using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// Base for actions that act on the scene objects with a tag; subclasses choose what happens to them. The effect is
/// stored with InfoController, so it is applied again whenever its level is loaded; in another level it waits for that level.
/// </summary>
public abstract class ManipulateObjectAction : AgentAction, IHasAtomicEffect {
	/// <summary>
	/// Tag of the objects to act on.
	/// </summary>
	public string tag = string.Empty;
	/// <summary>
	/// The level the objects are in; None means the level that is loaded.
	/// </summary>
	public Scene scene;

	protected ManipulateObjectAction(string tag, Scene scene) {
		this.tag = tag;
		this.scene = scene;
	}

	/// <summary>
	/// Whether the effect is stored and applied again on a level load.
	/// </summary>
	protected virtual bool storesEffect { get { return true; } }

	public override void Init(Agent agent) {
		base.Init(agent);

		string level = scene == Scene.None ? Application.loadedLevelName : scene.ToString();
		if (level == Application.loadedLevelName) ApplyEffect();
		// A later effect on the same objects replaces the stored one.
		if (storesEffect) InfoController.get.RegisterEffect(this, level, (InfoController.TypeDataPair pair) => pair.type == GetType() && (string)pair.data["tag"] == tag);
		isDone = true;
	}

	/// <summary>
	/// Acts on every object with the tag in the loaded level.
	/// </summary>
	public void ApplyEffect() {
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
			Apply(go);
	}

	protected abstract void Apply(GameObject go);


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["tag"] = tag;
			hs["scene"] = scene;
			return hs;
		}
		set {
			base.storageData = value;
			tag = (string)value["tag"];
			scene = (Scene)(int)value["scene"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["tag"] = string.Empty;
			hs["scene"] = Scene.None;
			return hs;
		}
	}
	#endregion
}

/*
 * Turns on or off every MonoBehaviour on each object passed to Apply, and adds the chosen action
 * type to the base class's storage data and defaults.
 */
using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// Enables or disables the scripts (MonoBehaviours) of the objects with a tag.
/// </summary>
public class ObjectScriptAction : ManipulateObjectAction {
	public enum ActionType { ENABLE, DISABLE }

	public ObjectScriptAction() : this(ActionType.ENABLE, string.Empty, Scene.None) {}

	public ActionType type;

	public ObjectScriptAction(ActionType type, string tag, Scene scene) : base(tag, scene) {
		this.type = type;
	}

	protected override void Apply(GameObject go) {
		// GetComponents looks at the object itself only, not its children, and the flag is true
		// only for ENABLE.
		foreach (MonoBehaviour script in go.GetComponents(typeof(MonoBehaviour)))
			script.enabled = type == ActionType.ENABLE;
	}

	public override string ToString() {
		return string.Format(GetType().ToString() + ": type {0}, tag {1}, scene {2}", type, tag, scene);
	}


	#region IStorable members
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["actionType"] = type;
			return hs;
		}
		set {
			base.storageData = value;
			type = (ActionType)(int)value["actionType"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			// Matches the parameterless constructor, which also starts as ENABLE.
			hs["actionType"] = ActionType.ENABLE;
			return hs;
		}
	}
	#endregion
}

/*
 * Moves each object passed to Apply to one stored position, set either in world space or relative
 * to its parent, and adds the action type and position to the base class's storage Hashtable and
 * its defaults.
 */
using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// Moves the objects with a tag to a position, in the world or relative to their parent.
/// </summary>
public class ObjectMoveAction : ManipulateObjectAction {
	public enum ActionType { SET_POSITION, SET_LOCAL_POSITION }

	public ObjectMoveAction() : this(ActionType.SET_POSITION, string.Empty, Vector3.zero, Scene.None) {}

	public ActionType type;

	/// <summary>
	/// The position to move them to.
	/// </summary>
	public Vector3 position;

	public ObjectMoveAction(ActionType type, string tag, Vector3 position, Scene scene) : base(tag, scene) {
		this.type = type;
		this.position = position;
	}

	protected override void Apply(GameObject go) {
		// Any type other than SET_POSITION writes localPosition; for an object without a parent
		// that lands on the same world point.
		if (type == ActionType.SET_POSITION) go.transform.position = position;
		else go.transform.localPosition = position;
	}

	public override string ToString() {
		return string.Format(GetType().ToString() + ": type {0}, tag {1}, scene {2}, position {3}", type, tag, scene, position);
	}


	#region IStorable members
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["actionType"] = type;
			hs["position"] = position;
			return hs;
		}
		set {
			base.storageData = value;
			// The value is unboxed as int and then cast to ActionType: 0 is SET_POSITION and 1 is
			// SET_LOCAL_POSITION.
			type = (ActionType)(int)value["actionType"];
			position = (Vector3)value["position"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["actionType"] = ActionType.SET_POSITION;
			hs["position"] = Vector3.zero;
			return hs;
		}
	}
	#endregion
}

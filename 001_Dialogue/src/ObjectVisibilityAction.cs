/*
 * Shows or hides each object passed to Apply by setting the enabled flag of its renderers, and
 * adds the action type to the base class's storage data and defaults.
 */
using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// Shows or hides the objects with a tag by turning their renderers on or off.
/// </summary>
public class ObjectVisibilityAction : ManipulateObjectAction {
	public enum ActionType { SHOW, HIDE }

	public ObjectVisibilityAction() : this(ActionType.SHOW, string.Empty, Scene.None) {}

	public ActionType type;

	public ObjectVisibilityAction(ActionType type, string tag, Scene scene) : base(tag, scene) {
		this.type = type;
	}

	protected override void Apply(GameObject go) {
		// GetComponentsInChildren covers the object and its active descendants, so a whole
		// hierarchy turns visible or hidden together; the renderers stay attached and only stop
		// drawing.
		foreach (Renderer renderer in go.GetComponentsInChildren(typeof(Renderer)))
			renderer.enabled = type == ActionType.SHOW;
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
			hs["actionType"] = ActionType.SHOW;
			return hs;
		}
	}
	#endregion
}

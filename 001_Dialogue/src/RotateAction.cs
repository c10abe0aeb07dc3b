/*
 * Turns an agent once, in Init, in one of three ways chosen by RotationType: to an angle, toward a
 * fixed point or toward the first object found with a tag, and then finishes. All four settings
 * are saved and restored through the Hashtable storage members.
 */
using UnityEngine;
using System.Collections;
using GameLibrary.Data;

public class RotateAction : AgentAction {

	public RotateAction() : this(RotationType.SET_ROTATION, 0, Vector3.zero, string.Empty) {}

	public RotationType type;
	public float rotation;
	public Vector3 point = Vector3.zero;
	public string objectTag = string.Empty;

	public RotateAction(RotationType type, float rotation, Vector3 point, string objectTag) {
		this.type = type;
		this.rotation = rotation;
		this.point = point;
		this.objectTag = objectTag;
	}

	public override void Init(Agent agent) {
		base.Init(agent);

		switch (type) {
			case RotationType.SET_ROTATION:
				// LookAt takes a point, so the vector that Utilities.RadToVector3 builds from the
				// rotation value is added to the agent's position.
				agent.LookAt(agent.position + Utilities.RadToVector3(rotation));
				break;
			case RotationType.LOOK_AT_POINT:
				agent.LookAt(point);
				break;
			case RotationType.LOOK_AT_OBJECT:
				GameObject go = GameObject.FindWithTag(objectTag);
				// A missing tagged object leaves the rotation unchanged and warns only in the
				// editor; the action still finishes.
				if (go != null) {
					agent.LookAt(go.transform.position);
				} else {
					if (Application.isEditor) Debug.LogWarning(string.Format("Rotate couldn't find and object with tag {0}", objectTag), agent);
				}
				break;
			default:
				Debug.LogWarning(string.Format("Rotation type {0} not handled", type), agent);
				break;
		}

		// Set after the switch for every type, unhandled ones included, so the action finishes
		// whether or not it turned the agent.
		isDone = true;
	}

	public override string ToString() {
		return string.Format(GetType().ToString() + ": type {0}, rotation {1}, point {2}, tag {3}", type, rotation, point, objectTag);
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["type"] = type;
			hs["rotation"] = rotation;
			hs["point"] = point;
			hs["objectTag"] = objectTag;
			return hs;
		}
		set {
			base.storageData = value;
			type = (RotationType)(int)value["type"];
			rotation = (float)value["rotation"];
			point = (Vector3)value["point"];
			objectTag = (string)value["objectTag"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["type"] = RotationType.SET_ROTATION;
			hs["rotation"] = 0f;
			hs["point"] = Vector3.zero;
			hs["objectTag"] = string.Empty;
			return hs;
		}
	}
	#endregion
}

public class RotateAction_Storage
{
	public RotateAction_Storage ()
	{
	}
}

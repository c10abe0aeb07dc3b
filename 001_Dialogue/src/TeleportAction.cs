/*
 * Moves an agent instantly to a stored position in Init and finishes there, with no path,
 * animation or obstacle handling; the position is saved and restored through the Hashtable
 * storage.
 */
using UnityEngine;
using System.Collections;
using GameLibrary.Data;

public class TeleportAction : AgentAction {

	public TeleportAction() : this(Vector3.zero) { }
	
	public TeleportAction(Vector3 position) {
		this.position = position;
	}
	
	/// <summary>
	/// New position of the agent.
	/// </summary>
	public Vector3 position = Vector3.zero;
	
	

	public override void Init(Agent agent) {
		base.Init(agent);
		
		// Direct assignment skips the frame-by-frame movement that MoveAction performs, so no walk
		// or idle animation is queued.
		agent.position = position;
		
		isDone = true;
	}
	
	
	public override string ToString() {
		return string.Format(GetType().ToString() + ": position {0}", position);
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["position"] = position;
			return hs;
		}
		set {
			base.storageData = value;
			position = (Vector3)value["position"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["position"] = Vector3.zero;
			return hs;
		}
	}
	#endregion
}

public class TeleportAction_Storage
{
	public TeleportAction_Storage ()
	{
	}
}

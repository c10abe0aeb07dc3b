using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// This action is used by the HistoryNode for notification actions.
/// It can alter the timeScale, so the game can be frozen when necessary.
/// </summary>
public class TimeScaleAction : AgentAction {

	public TimeScaleAction() : this(1) { }
	
	public TimeScaleAction(float timeScale) {
		this.timeScale = timeScale;
	}
	
	public float timeScale = 1;
	
	
	public override void Init(Agent agent) {
		base.Init(agent);

		// A value of 0 pauses deltaTime-based motion until another action sets it back, for
		// example to 1.
		Time.timeScale = timeScale;
		
		// The change stays after the action ends; Done does not undo it.
		isDone = true;
	}
	
	public override void Done(Agent agent) {
		base.Done(agent);
	}
	
	public override string ToString() {
		return string.Format(GetType().ToString() + ": timeScale: {0}", timeScale);
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["timeScale"] = timeScale;
			return hs;
		}
		set {
			base.storageData = value;
			timeScale = (float)value["timeScale"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["timeScale"] = 1f;
			return hs;
		}
	}
	#endregion
}

public class TimeScaleAction_Storage
{
	public TimeScaleAction_Storage ()
	{
	}
}

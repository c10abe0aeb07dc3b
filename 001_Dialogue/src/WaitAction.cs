using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// Holds the agent's queue for a given time, in seconds of game time.
/// </summary>
public class WaitAction : AgentAction {

	public WaitAction() : this(0) {}

	/// <summary>
	/// Seconds to wait; zero finishes on the first Execute.
	/// </summary>
	public float time;

	/// <summary>
	/// Seconds waited so far.
	/// </summary>
	protected float timePassed;

	public WaitAction(float time) {
		this.time = time;
	}

	public override void Execute(Agent agent) {
		base.Execute(agent);

		timePassed += Time.deltaTime;
		if (timePassed >= time) isDone = true;
	}

	public override string ToString() {
		return string.Format(GetType().ToString() + ": time {0}", time);
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["time"] = time;
			hs["timePassed"] = timePassed;
			return hs;
		}
		set {
			base.storageData = value;
			time = (float)value["time"];
			timePassed = (float)value["timePassed"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["time"] = 0f;
			hs["timePassed"] = 0f;
			return hs;
		}
	}
	#endregion
}

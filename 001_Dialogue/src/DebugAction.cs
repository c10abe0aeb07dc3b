/*
 * Traces an action's life cycle: the constructor, Init, Execute and Done each log the ID with
 * their stage name, but only when running in the editor. The action completes on its first
 * Execute, and only the ID is stored.
 */
using UnityEngine;
using System.Collections;
using GameLibrary.Data;

public class DebugAction : AgentAction {

	public DebugAction() : this(string.Empty) { }

	/// <summary>
	/// Used to print the ID in a debug log upon init, execute and done.
	/// </summary>
	public string ID = string.Empty;

	public DebugAction(string ID) {
		this.ID = ID;
	
		if (Application.isEditor) Debug.Log(ID + " Instantiated");
	}

	public override void Init(Agent agent) {
		base.Init(agent);

		if (Application.isEditor) Debug.Log(ID + " Initialized");
	}
	public override void Execute(Agent agent) {
		base.Execute(agent);

		if (Application.isEditor) Debug.Log(ID + " Executed");

		// Set after the Executed log, so that line is written before the action counts as
		// finished.
		isDone = true;
	}
	public override void Done(Agent agent) {
		base.Done(agent);

		if (Application.isEditor) Debug.Log(ID + " Destroyed");
	}
	public override string ToString() {
		return string.Format("DbugAction: ID: {0}", ID);
	}


	#region IStorable members
	public override string storageID {
		get { return GetType().ToString(); }
	}
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["ID"] = ID;
			return hs;
		}
		set {
			base.storageData = value;
			ID = (string)value["ID"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["ID"] = string.Empty;
			return hs;
		}
	}
	#endregion
}

public class WaitAction_Storage
{
	public WaitAction_Storage ()
	{
	}
}

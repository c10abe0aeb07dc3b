/*
 * Wraps a Callback delegate as an agent action: Execute invokes it when it is set and marks the
 * action done on that first call. The storage members write only base data, because a delegate
 * cannot go into the Hashtable.
 */
using UnityEngine;
using System.Collections;
using GameLibrary.Data;

public class CallbackAction : AgentAction {

	public Callback callback;

	public CallbackAction() : this(null) { }

	public CallbackAction(Callback callback) {
		this.callback = callback;
	}

	public override void Init(Agent agent) {
		base.Init(agent);
	}
	public override void Execute(Agent agent) {
		base.Execute(agent);

		if (callback != null) callback();

		isDone = true;
	}
	public override void Done(Agent agent) {
		base.Done(agent);
	}
	public override string ToString() {
		return string.Format("Callback: ");
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			// The delegate is not written, so a restored action has a null callback and only
			// completes.
			Debug.LogWarning(string.Format("This action cannot be saved"));
			return hs;
		}
		set {
			base.storageData = value;
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			return hs;
		}
	}
	#endregion
}

public class CallbackAction_Storage
{
	public CallbackAction_Storage ()
	{
	}
}

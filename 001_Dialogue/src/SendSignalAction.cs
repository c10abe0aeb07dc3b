using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// This action is used to send a signal to other agents.
/// Any agent can contain a state that is checked against the signal,
/// if the agent contains the sent signal as a state, it will execute the state
/// at the point where it is as last in its queue. 
/// So: The SendSignalAction must be the last queued action for the agent.
/// </summary>
public class SendSignalAction : AgentAction {

	public SendSignalAction() : this(string.Empty) {}
	public SendSignalAction(string signal) : this(signal, false) {}

	/// <summary>
	/// State that gets checked against all active agents.
	/// </summary>
	public string signal = string.Empty;
	/// <summary>
	/// If true, no only a signal will be sent, but also the signal state will be activated,
	/// running the state actions of that specific signal state belonging with the agent.
	/// </summary>
	public bool activateState;

	public SendSignalAction(string signal, bool activateState) {
		this.signal = signal;
		this.activateState = activateState;
	}

	public override void Init(Agent agent) {
		base.Init(agent);

        // A leading "#" makes the rest of the name a variable; "#sig" sends the value of "sig".
        if (signal.StartsWith("#")) {
            if (InfoController.get.HasVariable(signal.Remove(0, 1))) {
                // Overwriting signal keeps the resolved name, so later runs and the saved data
                // hold the value, not the variable name.
                signal = InfoController.get.GetVariable<string>(signal.Remove(0, 1));
            } else {
                // An unknown variable only logs a warning, and the literal text, including the
                // "#", is still sent.
                Debug.LogWarning(string.Format("{0} not found in variable table", signal.Remove(0, 1)));
            }
        }
		
		string prefix = string.Empty;
		// State signals carry the "s_" prefix, matching the state names checked by HasState.
		if (activateState)
			prefix = "s_";

		GameController.get.SendSignal(prefix + signal);
				
		// check if this object has that state, and activate that state if we gotta wait for it...
		if (activateState && agent.HasState(prefix + signal)) {
			isDone = false;
		} else {
			isDone = true;
		}
	}

	public override string ToString() {
		return string.Format(GetType().ToString() + ": signal {0}, activateState {1}", signal, activateState);
	}

	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["signal"] = signal;
			hs["activateState"] = activateState;
			return hs;
		}
		set {
			base.storageData = value;
			signal = (string)value["signal"];
			activateState = (bool)value["activateState"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["signal"] = string.Empty;
			hs["activateState"] = false;
			return hs;
		}
	}
	#endregion
}

public class SendSignalAction_Storage
{
	public SendSignalAction_Storage ()
	{
	}
}

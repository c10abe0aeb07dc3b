/*
 * Starts a conversation with a ConversationAgent found by GameObject name, first walking the
 * acting agent to the talk position if needed. Execute finds that agent; when the acting agent is
 * 0.5 units or more away, it queues a MoveAction and leaves itself unfinished so a later Execute
 * checks again. Once close enough, the agent snaps into place, faces its partner and starts the
 * talk.
 */
using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// This action is used to start conversations.
/// </summary>
public class StartConversationAction : AgentAction, IStorable {

	public StartConversationAction() { }
	public StartConversationAction(string agentName) : this(agentName, false) { }

	public string agentName = string.Empty;
	public bool run;

	public StartConversationAction(string agentName, bool run) {
		this.agentName = agentName;
		this.run = run;
	}

	public override void Execute(Agent agent) {
		base.Execute(agent);

		// Find conversation agent
		ConversationAgent ca = null;
		foreach (ConversationAgent a in Object.FindObjectsOfType(typeof(ConversationAgent))) {
			// There is no break, so when several objects share the name, the last one found is
			// used.
			if (a.gameObject.name == agentName) ca = a;
		}

		if (ca != null) {
			if (ca.inScene) {
				// Check if player is at talkPoint
				Vector3 target = ca.GetTalkPosition();

				// Being within 0.5 units counts as arrived; the position is then snapped exactly
				// onto the talk point.
				if ((agent.position - target).magnitude < 0.5f) {
					agent.position = target;
					agent.LookAt(ca.position);
					ca.StartConversation();

					// player anim
					Player.get.PlayTalkAnimation();

					// still? (completes this action now, and leaves the HistoryNode
					// so any follow up conversation can be blocking
					if (!agent.HasState("s_" + ca.startConversationState))
						isDone = true;

				} else {
					// run chooses FAST over NORMAL movement; isDone stays false here, so the
					// action waits for the walk and tries again.
					agent.AddAction(new MoveAction(target, run ? MovementType.FAST : MovementType.NORMAL), true);
				}
			} else {
				// An agent outside the current scene, or a name with no match, ends the action at
				// once with a warning rather than leaving it waiting.
				isDone = true;
				Debug.LogWarning(string.Format("{0} isn't in this scene {1} (is in {2})", agentName, Application.loadedLevelName, ca.scene.ToString()));
			}
		} else {
			isDone = true;
			Debug.LogWarning(string.Format("No conversationAgent named {0} found", agentName));
		}

	}
	public override void Done(Agent agent) {
		base.Done(agent);
	}
	public override string ToString() {
		return string.Format(GetType().ToString() + ": AgentName: {0}", agentName);
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["agentName"] = agentName;
			hs["run"] = run;
			return hs;
		}
		set {
			base.storageData = value;
			agentName = (string)value["agentName"];
			run = (bool)value["run"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["agentName"] = string.Empty;
			hs["run"] = false;
			return hs;
		}
	}
	#endregion
}

public class StartConversationAction_Storage
{
	public StartConversationAction_Storage ()
	{
	}
}

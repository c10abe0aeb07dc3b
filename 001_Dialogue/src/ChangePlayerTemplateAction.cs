/*
 * Switches the player's template to a stored TemplateID as soon as the action is initialised and
 * finishes in Init, so Execute has nothing left to do; the ID is saved and restored through the
 * Hashtable storage members.
 */
using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// This action is used to change the player from one state to another,
/// for example from normal to invisble.
/// </summary>
public class ChangePlayerTemplateAction : AgentAction {
	public ChangePlayerTemplateAction() : this(TemplateID.None) { }

	public TemplateID templateID;

	public ChangePlayerTemplateAction(TemplateID templateID) {
		this.templateID = templateID;
	}

	public override void Init(Agent agent) {
		base.Init(agent);
		
		// Writes straight to the Player singleton, not to the agent passed in, so the change
		// applies to the player whichever agent runs the action.
		Player.get.templateID = templateID;
		
		isDone = true;
	}
	public override string ToString() {
		return string.Format("ChangePlayerTemplateID: templateID {0}", templateID.ToString());
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["templateID"] = templateID;
			return hs;
		}
		set {
			base.storageData = value;
			templateID = (TemplateID)(int)value["templateID"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["templateID"] = TemplateID.None;
			return hs;
		}
	}
	#endregion
}

public class ChangePlayerTemplateAction_Storage
{
	public ChangePlayerTemplateAction_Storage ()
	{
	}
}

using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/*
    This action is mainly used by the HistoryNode, but not limited to it.

    The action can be setup to 'freeze' (pause) the timeMultiplier depending on if
    the notification is being used for pasive or active messages.
*/
public class NotificationAction : AgentAction {
	public NotificationAction() : this(string.Empty, false) { }

	/// <summary>
	/// Defines whether the timeMultiplier should be set to 0 (paused).
	/// </summary>
	public bool freezeTime;
    /// <summary>
    /// The ID
    /// </summary>
	public string notificationID = string.Empty;
    
    /// <summary>
    /// freezeTime is forwarded to Notification.Pause, which controls whether time stops while the
    /// notification shows.
    /// </summary>
    public NotificationAction(string notificationID, bool freezeTime) {
        this.notificationID = notificationID;
        this.freezeTime = freezeTime;
    }

    public override void Init(Agent agent) {
        base.Init(agent);

        // notificationID and "OK" are keys into the localisation table, not display text.
        GUIController.get.ShowNotification(
            Local.STR[notificationID], // the text
            Notification.Button(Local.STR["OK"]), // show a ok button
            Notification.Pause(freezeTime) // freeze the time
        );

		// The action completes as soon as the notification is shown; it does not wait for the OK
		// button.
		isDone = true;
    }

	public override string ToString()  {
		return string.Format(GetType().ToString() + ": NotificationID: {0}, FreezeTime: {1}", notificationID, freezeTime);
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["notificationID"] = notificationID;
			hs["freezeTime"] = freezeTime;
			return hs;
		}
		set {
			base.storageData = value;
			notificationID = (string)value["notificationID"];
			freezeTime = (bool)value["freezeTime"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["notificationID"] = string.Empty;
			hs["freezeTime"] = false;
			return hs;
		}
	}
	#endregion
}

public class NotificationAction_Storage
{
	public NotificationAction_Storage ()
	{
	}
}

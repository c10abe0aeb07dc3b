/*
 * Creates a NotificationAction that shows the notification with the given ID, optionally freezing
 * time, and puts that ID in its detailed label.
 */
using UnityEngine;

[AddComponentMenu("Agents/Actions/Manipulate Game/Notification")]
public class NotificationActionComponent : AgentActionComponent
{
    public bool freezeTime;
    public string notificationID = string.Empty;

    public override AgentAction GetAction()
    {
        return new NotificationAction(notificationID, freezeTime);
    }

    public override string GetLabel(bool adv)
    {
        return adv ? "Show notification:" + notificationID : "Notification";
    }
}

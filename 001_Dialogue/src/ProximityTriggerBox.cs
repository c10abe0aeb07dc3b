/*
 * A click trigger that fires at once when the player is within range of the collider bounds.
 * Otherwise it queues a walk to a point near the collider, followed by firing. OnValidate forces
 * the CLICK trigger type whenever the component is edited.
 */
using UnityEngine;

[AddComponentMenu("Wiring/Proximity Trigger Box")]
public class ProximityTriggerBox : TriggerBox {
    public float range = 1.5f;

    public void OnValidate() {
        triggerType = AREA_TRIGGER_TYPE.CLICK;
    }

    public bool inRange {
        get {
            return (collider.ClosestPointOnBounds(Player.get.realPosition) - Player.get.realPosition).magnitude <= range;
        }
    }

    /// <summary>
    /// Steps range units from the closest bounds point back toward the player. For example, with
    /// the centre at x=0, the closest point at x=1, the player at x=5 and range 1.5, the result is
    /// x=2.5.
    /// </summary>
    protected Vector3 accessPoint {
        get {
            Vector3 direction = transform.TransformPoint(collider.center) - Player.get.realPosition;
            Vector3 closestPoint = collider.ClosestPointOnBounds(Player.get.realPosition);
            return closestPoint - direction.normalized * range;
        }
    }

    /// <summary>
    /// Returns true whenever canFire holds, even when only the walk was queued. The queue is
    /// cleared so that earlier actions do not run first.
    /// </summary>
    public override bool Click() {
        if (canFire) {
            if (inRange) {
                Fire();
            } else {
                Player.get.ClearQueue();
                Player.get.AddAction(new MoveAction(accessPoint));
                Player.get.AddAction(new CallbackAction(new Callback(Fire)));
            }
            return true;
        }
        return false;
    }
}

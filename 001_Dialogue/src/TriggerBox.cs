using UnityEngine;

/// <summary>
/// A box in the scene that sends a signal when it fires, as when it is clicked. It sits on the
/// clickable layer (11) and needs a BoxCollider.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Wiring/Trigger Box")]
public class TriggerBox : MonoBehaviour, IClickable
{
	public AREA_TRIGGER_TYPE triggerType = AREA_TRIGGER_TYPE.CLICK;

	// Signal sent through GameController when the box fires.
	public string signal = string.Empty;

	// Whether the box may fire.
	public bool canFire = true;

	public MouseCursor _cursor;

	public MouseCursor cursor { get { return _cursor; } }

	public new BoxCollider collider
	{
		get { return GetComponent(typeof(BoxCollider)) as BoxCollider; }
	}

	protected virtual void Awake()
	{
		gameObject.layer = 11;
	}

	public virtual bool Click()
	{
		if (canFire)
		{
			Fire();
			return true;
		}
		return false;
	}

	public void Fire()
	{
		if (signal != string.Empty)
			GameController.get.SendSignal(signal);
	}
}

/*
 * Stores a timeline state's starting position and rotation. It writes its position into the ref
 * parameter with zero execution time, and for gizmos it passes its values to the Timeline on the
 * same GameObject to draw.
 */
using UnityEngine;

// These components set the position of a timeline

public class TimelineInitComponent : TimelineComponent
{
	public  Vector3 position         = Vector3.zero;
	public  bool	forcePosition    = true;
	public  float   rotation         = 0f;
	public  bool	forceRotation    = false;
	public  bool	snapToRotation   = false;
	
	public override float GetExecutionTime(ref Vector3 position)
	{
		position = this.position;
		return 0;
	}
	
	public override string GetLabel(bool adv)
	{
		return adv ? position.ToString() : "Setup";
	}
	
	public override void DrawGizmo(ref Vector3 position)
	{
		position = this.position;
		Timeline t = GetComponent(typeof(Timeline)) as Timeline;
		if (t != null)
			t.DrawPreview(position, rotation, forcePosition, forceRotation);
		else
			Debug.LogError("This TimelineInitComponent isn't attached to a timeline, this shouldn't hapen");
	}

    protected override void OnValidate()
    {
		base.OnValidate();
		// Wraps rotation, in radians, into [0, 2π); for example, 7 becomes about 0.717.
		rotation = Mathf.Repeat(rotation, (2*Mathf.PI));
    }
}

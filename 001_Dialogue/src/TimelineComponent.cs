using UnityEngine;

public abstract class TimelineComponent : MonoBehaviour
{
	/// <summary>
	/// The state is the state of the parent timeline that this action is attached to.
	/// </summary>
	[HideInInspector]
	public  string  state       = string.Empty;
			
	/// <summary>
	/// Dirtiness is judged against a global counter: a component is dirty while its own number is
	/// below dirtyNr, so one increment marks every component dirty at once.
	/// </summary>
	[System.NonSerialized]
	private int		myDirtyNr	= 0;	// is the TimelineComponent dirty or not, i.e does is it need to be saved (recreated at runtime)? Set to 0 in the constructor to aboid dirtyNr == 0 initially
    // TimelineComponents are dirty if "NonSerialized" is missing on any fields/properties in the specializations, which can be included due to stupid mistakes or straight C&P-ing
    public  bool isDirty	// Checks if dirtyNr is bigger than this (might be faster to check < dirtyNr - 1 here then set myDirtyNr = dirtyNr from the set .. but this works
    {
        get { return myDirtyNr < dirtyNr; }
        // Setting true stores dirtyNr - 1, which is below the counter; setting false stores
        // dirtyNr, which is equal to it. Example: if dirtyNr is 5, true stores 4 and false stores
        // 5.
        set { myDirtyNr = value ? dirtyNr - 1 : dirtyNr; }
    }
	[HideInInspector]
	public  bool	error = false;	// this is used for the editor gui (editing timelines)
    private static int	dirtyNr = 0;	// globalt dirty counter, this is incremented when a TimelineComponent is added or removed, to trigger a serialization of the timeline it exists in

    public static void SetAllDirty()
    {
        ++dirtyNr;
        // When the counter would reach int.MaxValue it wraps to 1, so stored numbers above 1 then
        // read as clean until the counter catches up.
        if (dirtyNr == int.MaxValue) {
			dirtyNr = 1; // not that it realy matters..
            Debug.LogWarning("DirtyNr has wrapped around, please restart Unity");
        }
    }

	protected TimelineComponent() {}

	/// <summary>
	/// Gets the execution (until completion) time (in ms) for this component, but the time should be a maximum.
	/// 
	/// This method also has the side effect of calculating the position for a position initializing action
	/// </summary>
	public abstract float  GetExecutionTime(ref Vector3 position);
	
	/// <summary>
	/// Gets the label of this component. This method is abstract, and is overridden in specializations.
	/// </summary>
	public abstract string GetLabel(bool adv);
	
	/// <summary>
	/// Gizmo! This method is overridden in the PositionInitComponents, and isn't very useful elsewhere...
	/// </summary>
	public virtual void    DrawGizmo(ref Vector3 position) {}
	
	/// <summary>
	/// Unity message. This is called when a timeline component is removed in the editor gui.
	/// </summary>
	public virtual void OnDeleted()
	{}

	/// <summary>
	/// Unity message. Called when an inspector value is changed, and marks all components dirty.
	/// </summary>
	protected virtual void OnValidate()
	{
		// Any inspector edit marks every timeline component dirty, not only this one.
		SetAllDirty();
	}
	
	/// <summary>
	/// Checks for errors in this component, which will draw a red background color in the timeline editor.
	/// 
	/// The verbose parameter is used to print errors (on the context menu only) in the console, which is useful for timelines attached to level objects where you don't have access to the editor gui (this might be removed in favour of error descriptions in the editor, though, which is a better solution).
	/// </summary>
	protected virtual void CheckForErrors(bool verbose)
	{
		if (error && verbose)
			Debug.Log("No error checking implemented for this component");
	}

	/// <summary>
	/// The printErros button for the context menu connected to CheckForErrors above.
	/// </summary>
	[ContextMenu("Print Error")]
	protected void PrintErrors()
	{
		CheckForErrors(true);
	}
}

using UnityEngine;
using System;
using System.Collections;

public abstract class Timeline : MonoBehaviour
{
	/// <summary>
	/// Constructor. cachedTimelines must be set to null since the component is undestroyable, this will make the timelines array get updated.
	/// </summary>
	protected Timeline()
	{
		// Clearing the static cache forces the timelines property to search the scene again on its
		// next read.
		cachedTimelines = null; // This is reset since an undestroyable component is destroyed on match start and recreated on match end
		// Some actions are marked as dirty when they are created/deleted, to ensure that only changed actions are saved. However, on match start & end all timelines are created and destroyed once, which means that all actions are marked dirty. To reset this dirty state, we use the SetAllDirty method here, as this is only only triggered when a timeline (any timeline) is created or destroyed.
		TimelineComponent.SetAllDirty();
	}
	
	private static Timeline[] cachedTimelines = null;
	public static Timeline[] timelines
	{
		get {
			// The cache is rebuilt when it is empty or when any entry has been destroyed, since a
			// destroyed Unity object compares equal to null.
			bool shouldUpdateCache = false;
			if (cachedTimelines == null)
				shouldUpdateCache = true;		
			else
				foreach (Timeline t in cachedTimelines)
					if (t == null)
					{
						shouldUpdateCache = true;
						break;
					}
			if (shouldUpdateCache)
			{
				cachedTimelines = FindObjectsOfType(typeof(Timeline)) as Timeline[];
				// Sorting through the property rather than the field is fine here because the
				// cache was just filled and has no null entries.
				Array.Sort(timelines, new TimelineNameComparer());
			}
			return cachedTimelines;
		}
	}
	
	public class TimelineNameComparer : IComparer
	{
		int IComparer.Compare(System.Object x, System.Object y) 
		{
			if (x is Timeline && y is Timeline)
			{
				// First sort by state (the state of whichever timeline is currently timelined gets prioritized)
				Timeline t1 = x as Timeline;
				Timeline t2 = y as Timeline;
				// A timeline whose currentState names one of its own states sorts ahead of one
				// that does not.
				bool t1HasCurrentState = t1.HasState(t1.currentState);
				bool t2HasCurrentState = t2.HasState(t2.currentState);
				if (t1HasCurrentState && !t2HasCurrentState)
					return -1;
				else if (!t1HasCurrentState && t2HasCurrentState)
					return 1;
				else
				{
					// Then alphabetically (the HashCode is used to make sure that two timelines doesn't switch places if there's a name conflict)
					if (t1.name.ToLower() == t2.name.ToLower())
						return new CaseInsensitiveComparer().Compare(t1.GetHashCode(), t2.GetHashCode());
					else
						return new CaseInsensitiveComparer().Compare(t1.name, t2.name);
				}
			}
			else
			{
				Debug.LogError("Object x and/or y isn't a timeline!");
				return 0;
			}
		}
	}
	
	/// <summary>
	/// The states in the current (hopefully complex enough) Eternity state machine
	/// 
	/// The states are created and destroyed by AddState and DeleteState, and these two methods should be used exclusively to avoid errors.
	/// </summary>
	[HideInInspector] // Make this accessable in the custom LevelBuilder, but not in the standard inspector
	public  TimelineState[]  states         = new TimelineState[0];
	[NonSerialized, HideInInspector]
	public  bool             drawInstantaneousComponents  = true;
	[NonSerialized, HideInInspector] // This is the current state of the timeline, and resets when the scene starts (it's set in MissionController and updated when a timeline is signalled)
	public  string           currentState= string.Empty;

	/// <summary>
	/// Send a signal (used to change the state of a timeline, and nothing else (this is used and supposed to be used when triggering global timelines)).
	/// </summary>
	public  virtual void Signal(string signal)
	{
		// Signals naming an unknown state are ignored without any message.
		if(HasState(signal))
			ChangeState(signal);
	}
	
	/// <summary>
	/// The ChangeState abstract method is used to change the state of a timeline, and could entail other actions depending on the type of timeline.
	/// </summary>
	protected abstract void ChangeState(string state);
	
	/// <summary>
	/// Adds a state, which is done when the "+" button in the inspector is pressed.
	/// </summary>
	public void AddState(string name)
	{
		if (!HasState(name))
		{
			// Create a new empty state at the end
			Array.Resize(ref states, states.Length+1);
			states[states.Length - 1] = new TimelineState(name);
			// Make it contain an init component at the start (since the init component can't exist outside states it has to be created here)
			TimelineInitComponent tic = gameObject.AddComponent(typeof(TimelineInitComponent)) as TimelineInitComponent;
			// Every new state starts with an init component at index 0; TimelineState never
			// deletes or moves that first action.
			tic.position = transform.position; // The init component should be placed where the timeline is placed by default, since that's most likely what the level designer is expecting to be set by default
			states[states.Length - 1].AddAction(tic, null);
		}
		else
			Debug.Log(gameObject.name +" already contains a state named "+ name, this);
	}

	/// <summary>
	/// Deletes a state, which is done when the "-" button in the inspector is pressed.
	/// </summary>
	public void DeleteState(string name)
	{
		if (HasState(name))
		{
			// Delete all actions in this state and any references to it
			for (int i=0; i<states.Length; i++)
				if (states[i].name == name)
				{
					// Actions are destroyed before the slot is nulled, and TrimArray then removes
					// the null entries.
					foreach (TimelineComponent a in states[i].actions)
						DestroyImmediate(a);
					states[i] = null;
				}
			Utilities.TrimArray(ref states);
			// Tell all dirty checking components that they need to recheck their dirty status
			TimelineComponent.SetAllDirty();
		}
		else
			Debug.Log(gameObject.name +" doesn't contain a state named "+ name, this);
	}

	/// <summary>
	/// Get a named state.
	/// </summary>
	public TimelineState GetState(string name)
	{
		TimelineState r = null;
		foreach (TimelineState s in states)
			if (s.name == name)
			{
				r = s;
				break;
			}
		// Returns null when no state has that name; callers check HasState first.
		return r;
	}

	/// <summary>
	/// Checks if there is a state with the specified name.
	/// </summary>
	public  bool HasState(string name)
	{
		foreach (TimelineState s in states)
			if (s.name == name)
				return true;
		return false;
	}
	
	/// <summary>
	/// Called when the scene view is showing. Does nothing in this base class, other than drawActionGizmos.
	/// </summary>
	public virtual void OnDrawGizmos()
	{
		DrawActionGizmos();
	}

	/// <summary>
	/// Called when the current state is clicked in TimelineSettings, or when the timeline is selected in the scene view. This draws the position and rotation of each component in the current state, to give an idea of the logical position and rotation of the timeline.
	/// </summary>
	public  void DrawActionGizmos()
	{
		if(HasState(currentState))
		{
			Vector3 position = Vector3.zero;
			// Each init component overwrites position in turn, so the gizmos build on the position
			// left by the previous action.
			foreach (TimelineComponent a in GetState(currentState).actions)
				a.DrawGizmo(ref position);
		}
	}
	
	/// <summary>
	/// Draws the gizmo used in the initial actions (init actions define the position and rotation of a timeline). This method is overridden in subclasses when the built-in doll isn't flexible enough.
	/// 
	/// In the base class this method just draws the built-in doll, with a marker of the position, and lines through the doll of the forward and right vectors.
	/// </summary>
	public virtual void DrawPreview(Vector3 position, float rotation, bool forcePosition, bool forceRotation)
	{
		GizmoUtilities.DrawSphere(position, .2f, Color.magenta);
		if (forcePosition)
			GizmoUtilities.DrawWireSphere(position, .2f, Color.black);

		if (forceRotation)
			GizmoUtilities.DrawLine(position, position+Utilities.RadToVector3(rotation), Color.magenta);
	}
}

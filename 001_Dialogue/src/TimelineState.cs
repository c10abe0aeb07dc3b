using System;
using UnityEngine;

[Serializable]
public class TimelineState
{
	/// <summary>
	/// The name of the state, used to identify it.
	/// </summary>
	public string name = string.Empty;
	
	/// <summary>
	/// Constructor. This creates an empty state with the given name.
	/// </summary>
	public TimelineState(string name)
	{
		this.name = name;
		// Starts with no actions; Timeline.AddState puts the init component in first.
		actions = new TimelineComponent[0];
	}
	
	/// <summary>
	/// The timeline components in the state.
	/// </summary>
	public TimelineComponent[] actions;
		
	/// <summary>
	/// Adds an action to the end of the timeline, or if insertAfter != null, after the specified action.
	/// </summary>
	public void AddAction(TimelineComponent action, TimelineComponent insertAfter)
	{
		// This seems to simply add the new (null) action at the end, shift all components and assign the new action in the correct place, could be improved
		Array.Resize<TimelineComponent>(ref actions, actions.Length + 1);
        if (insertAfter != null)
        {
            // Walks from the end, shifting each action one slot right until the slot just after
            // insertAfter is reached.
            for (int i = actions.Length - 1; i > 0; i--)
                if (actions[i - 1] == insertAfter)
                {
                    actions[i] = action;
					action.state = name;
		            TimelineComponent.SetAllDirty();
                    return;
                }
                else
                    actions[i] = actions[i - 1];
            Debug.LogError(string.Format("Couldn't find action ({0}) in state {1}. Inserting at end instead", action, name));
            // Everything has shifted right: shift it back and place the action at the end.
            Array.Copy(actions, 1, actions, 0, actions.Length - 1);
            actions[actions.Length - 1] = action;
            action.state = name;
            TimelineComponent.SetAllDirty();
        }
        else
        {
            // If no insertion index is specified, append it to the end
            actions[actions.Length - 1] = action;
            action.state = name;
            TimelineComponent.SetAllDirty();
        }
    }

	/// <summary>
	/// Deletes an action, and returns the next or previous action in the sequence (or itself (the latter shouldn't happen...)).
	/// </summary>
    public TimelineComponent DeleteAction(TimelineComponent action)
    {
        for (int i = 0; i < actions.Length; i++)
            if (actions[i] == action)
            {
                // not allowed to remove first action
                if (i != 0)
                {
                    action.OnDeleted();
                    actions[i] = null;
                    Utilities.TrimArray(ref actions);
                    MonoBehaviour.DestroyImmediate(action);
		            TimelineComponent.SetAllDirty();
                }
                // return next or previous if exists
                if (actions.Length > i)
                    return actions[i];
                else    // or last
                    return actions[i - 1];
            }
        Debug.LogError(string.Format("Action ({0}) not found in state {1}", action, name));
        return action;
    }
	
	/// <summary>
	/// Two methods to move an action one step left/right in the timeline. Can't move into index 0, or beyond end.
	/// </summary>
	public void ShiftLeft(TimelineComponent action)
	{
		int i = Array.IndexOf<TimelineComponent>(this.actions, action);
		// i must be at least 2, so nothing can move into slot 0 and the action is never -1 (not
		// found).
		if (i > 1) // can't move into index 0
		{
			TimelineComponent temp = actions[i - 1];
			actions[i - 1] = action;
			actions[i] = temp;
		}
		TimelineComponent.SetAllDirty();
	}
	
	public void ShiftRight(TimelineComponent action)
	{
		int i = Array.IndexOf<TimelineComponent>(this.actions, action);
		if (i < actions.Length - 1 && actions[i + 1] != null) // can't move beyond end of array
			if (i > 0)
			{
				TimelineComponent temp = actions[i + 1];
				actions[i + 1] = action;
				actions[i] = temp;
			}
		TimelineComponent.SetAllDirty();
	}
	
	public bool HasAction(TimelineComponent action)
	{
		bool hasAction = false;
		foreach (TimelineComponent a in actions)
			if (a == action)
			{
				hasAction = true;
				break;
			}
		return hasAction;
	}	
}

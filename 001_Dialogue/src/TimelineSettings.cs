using UnityEngine;
using System;
using System.Collections;

public class TimelineSettings : ScriptableObject
{
	/// <summary>
	/// Simple constructor setting all bool and int properties to their default values.
	/// </summary>
	public TimelineSettings()
	{
		stateWidth       = 150;
		actionWidth      = 150;
		updateContinuously = false;
		showAllTimelines = true;
		showAdvanced     = true;
	}
	
	#region Custom matSkin GUIStyles
	public GUIStyle greyBackground;
	public GUIStyle button;
	public GUIStyle buttonLeft;
	public GUIStyle buttonMid;
	public GUIStyle buttonRight;
	public GUIStyle buttonLeftSelected;
	public GUIStyle buttonRightSelected;
	public GUIStyle sliderThumb;
	public GUIStyle sliderHorizontal;
	public GUIStyle blueBar;
	public GUIStyle violetBar;
	public GUIStyle redBar;
	public GUIStyle greyBar;
	public GUIStyle blueBarSelected;
	public GUIStyle violetBarSelected;
	public GUIStyle redBarSelected;
	public GUIStyle rightText;	
	public GUIStyle clickableLabel;
	public GUIStyle clickableLabelSelected;
	
	#endregion
	
	#region Additional textures
	/// <summary>
	/// Used in the new scroll bars.
	/// </summary>
	public Texture eyeTexture;
	/// <summary>
	/// Also used in the new scroll bars.
	/// </summary>
	public Texture zoomTexture;
	/// <summary>
	/// Used to toggle lock state for all instantaneous components in a level.
	/// </summary>
	public Texture lockedTexture;
	/// <summary>
	/// Used to toggle lock state for all instantaneous components in a level.
	/// </summary>
	public Texture unlockedTexture;
	public Texture tick;
	public Texture cross;
	#endregion
	
	/// <summary>
	/// The length of an atomic state (in pixels).
	/// </summary>
	public int stateWidth;
	/// <summary>
	/// The length of an atomic component (in pixels).
	/// </summary>
	public int actionWidth;
	/// <summary>
	/// Show time instead of indices in the timeline editor.
	/// </summary>
	public bool showTime;
	public bool updateContinuously;
	/// <summary>
	/// Show all timelines on a level in the timeline editor, or just one at a time (the selected one).
	/// </summary>
	public bool showAllTimelines;
	/// <summary>
	/// Advanced action display (toggled in the timeline editor).
	/// </summary>
	public bool showAdvanced;
		
	public ActionButton[] actionButtons = new ActionButton[0];
	
	public string[] lockedStates = new string[0];
	
	public void LockState(string state)
	{
		if (!IsStateLocked(state))
		{
			string[] oldArray = lockedStates;
			// Grows the array by one, copies the old entries and appends the new state; a name
			// already present is not added twice.
			lockedStates = new string[oldArray.Length + 1];
			oldArray.CopyTo(lockedStates, 0);
			lockedStates[lockedStates.Length - 1] = state;
		}
	}
	
	public void UnlockState(string state)
	{
		if (IsStateLocked(state))
		{
			string[] oldArray = lockedStates;
			// The new array is one shorter, which assumes the name appears only once; LockState
			// never adds it twice.
			lockedStates = new string[oldArray.Length - 1];
			int i = 0;
			foreach (string s in oldArray)
				if (s != state)
					lockedStates[i++] = s;
		}
	}
	
	public bool IsStateLocked(string state)
	{
		foreach (string s in lockedStates)
			if (s==state)
				return true;
		return false;
	}
}

[System.Serializable]
public class ActionButton
{
	public string name;		// the name of the button
	public string script;	// nameof the C# script file to be created
	
	public class ActionButtonComparer : IComparer
	{
		int IComparer.Compare(System.Object x, System.Object y)
		{
			if (x is ActionButton && y is ActionButton)
			{
				ActionButton a1 = (ActionButton) x;
				ActionButton a2 = (ActionButton) y;
				// Sorts buttons by name, ignoring case; the script field does not affect the
				// order.
				return (new CaseInsensitiveComparer().Compare(a1.name, a2.name));
			}
			else
			{
				Debug.LogError("Object x and/or y isn't a ActionButton!");
				return 0;
			}
		}
	}
	
	public ActionButton(string name, string script)
	{
		this.name = name;
		this.script = script;
	}
		
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A modal message window (GUIController.ShowNotification) with one button per button option.
/// A click closes it and then runs the button's callback; without a button option it gets a Close
/// button. With Pause(true) the game time stands still while it shows.
/// </summary>
public class Notification : GUIController.BaseWindow
{
	public class Option
	{
		public enum Kind { BUTTON, OK, CANCEL, PAUSE }

		public Kind kind;
		public string label = string.Empty;
		public Callback callback;
		public bool freezeTime;

		public Option(Kind kind, string label, Callback callback, bool freezeTime)
		{
			this.kind = kind;
			this.label = label;
			this.callback = callback;
			this.freezeTime = freezeTime;
		}
	}

	public string message;
	protected List<Option> buttons = new List<Option>();
	private bool paused;
	private bool closed;

	#region Options

	public static Option Button(string label)
	{
		return Button(label, null);
	}

	public static Option Button(string label, Callback callback)
	{
		return new Option(Option.Kind.BUTTON, label, callback, false);
	}

	/// <summary>A button that Return or Enter also presses.</summary>
	public static Option OKButton(string label)
	{
		return OKButton(label, null);
	}

	public static Option OKButton(string label, Callback callback)
	{
		return new Option(Option.Kind.OK, label, callback, false);
	}

	/// <summary>A button that Escape also presses.</summary>
	public static Option CancelButton(string label, Callback callback)
	{
		return new Option(Option.Kind.CANCEL, label, callback, false);
	}

	/// <summary>Whether the game time stands still while the notification shows.</summary>
	public static Option Pause(bool freezeTime)
	{
		return new Option(Option.Kind.PAUSE, string.Empty, null, freezeTime);
	}

	#endregion

	public Notification(string message, string title, Option[] options) : base(title)
	{
		this.message = message;
		bool freezeTime = false;
		foreach(Option option in options)
		{
			if(option.kind == Option.Kind.PAUSE)
				freezeTime = option.freezeTime;
			else
				buttons.Add(option);
		}
		if(buttons.Count == 0)
		{
			buttons.Add(Button(Local.STR["Close"]));
		}
		if(freezeTime)
		{
			GameController.get.PauseGame();
			paused = true;
		}
	}

	protected override void DoWindow(int windowID)
	{
		GUILayout.Label(message);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		Option pressed = null;
		foreach(Option option in buttons)
		{
			if(GUILayout.Button(option.label))
			{
				pressed = option;
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		// Hotkeys only for the notification that takes the input.
		if(pressed == null && processInput)
		{
			foreach(Option option in buttons)
			{
				if((option.kind == Option.Kind.OK && (GUIUtilities.HotkeyRaw("return") || GUIUtilities.HotkeyRaw("enter"))) ||
				   (option.kind == Option.Kind.CANCEL && GUIUtilities.HotkeyRaw("escape")))
				{
					pressed = option;
					break;
				}
			}
		}

		if(pressed != null)
		{
			Close(pressed);
		}
	}

	private void Close(Option option)
	{
		if(closed)
			return;
		closed = true;
		GUIController.get.CloseBlock(this);
		if(paused)
		{
			GameController.get.UnpauseGame();
		}
		if(option.callback != null)
		{
			// Run after this GUI pass: a callback may show or clear blocks while GUIController
			// goes through them.
			GUIController.get.StartCoroutine(RunCallback(option.callback));
		}
	}

	private static IEnumerator RunCallback(Callback callback)
	{
		yield return 0;
		callback();
	}
}

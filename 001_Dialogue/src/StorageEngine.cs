/*
 * Runs a storage operation through coroutines and shows a busy or error window while it runs.
 * Execute stores the operation and starts DoExecute, which starts the subclass's ExecuteOperation
 * by name. DoExecute then waits until the shared status leaves BUSY or the user cancels. On
 * success it calls OnSuccess; on failure it can wait for the error window to close. The callback
 * runs in all these cases.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Base storage engine. Executes all storage operations through coroutines
/// </summary>
public abstract class StorageEngine : MonoBehaviour {

	// private constants

	private const int windowWidth = 250;

	// public delegates

	public delegate void ExecuteCallback(StorageOperation.Operation o);

	// private enums

	private enum WindowID
	{
		None	= 0,
		Busy	= 1,
		Error	= 2,
	};

	// protected member vars

	protected ProcessStatus				status	= new ProcessStatus(ProcessState.IDLE, string.Empty);
	/// <summary>
	/// Set by Execute and read by DoExecute and the windows. Subclasses write data, success and
	/// status back onto it.
	/// </summary>
	protected StorageOperation.Operation	currentOperation;

	// private member vars

	private WindowID windowID = WindowID.None;
	private WindowID oldWindowID = WindowID.None;
	private Rect window;
	private bool processAborted;

	// Public methods

	public void Execute(StorageOperation.Operation o, ExecuteCallback callback) {
		currentOperation = o;
		StartCoroutine(DoExecute(callback));
	}

	void Start() { }

	// Protected methods

	protected abstract IEnumerator ExecuteOperation(StorageOperation.Operation o);

	protected virtual void AbortOperation() {
		Debug.Log("Operation aborted");
		processAborted = true;
		windowID = WindowID.None;
		// Stopping by name works because DoExecute starts ExecuteOperation by name. The flag makes
		// DoExecute skip both OnSuccess and the error window.
		StopCoroutine("ExecuteOperation");
	}

	protected void OnGUI() {
		if (windowID == WindowID.Error || (windowID == WindowID.Busy && Storage.showStatusWindows)) {
			// A new Rect is made only when the window kind changes, placed a third of the way down
			// the screen with zero height so GUILayout sizes it. For example, a 1024-pixel-wide
			// screen gives x = 387.
			if (windowID != oldWindowID) window = new Rect((Screen.width - windowWidth) / 2, Screen.height / 3, windowWidth, 0);
			window = GUILayout.Window((int)windowID, window, DoWindow, string.Empty);
		}
		oldWindowID = windowID;
	}

	// Private methods

	private IEnumerator DoExecute(ExecuteCallback callback) {
		windowID = WindowID.Busy;
		status.state = ProcessState.BUSY;
		StartCoroutine("ExecuteOperation", currentOperation);
		processAborted = false;
		// Polls once per frame. A subclass ends the wait by setting status to any state other than
		// BUSY.
		while (status.state == ProcessState.BUSY && !processAborted) {
			yield return 0;
		}
		if (!processAborted) {
			if (status.state == ProcessState.SUCCESS) {
				Debug.Log("Executed: " + currentOperation.GetType().ToString());
				windowID = WindowID.None;
				currentOperation.OnSuccess();
			}
			else {
				Debug.Log("Execution failed: " + currentOperation.GetType().ToString());
				if (Storage.showStatusWindows) {
					windowID = WindowID.Error;
				}
				else {
					windowID = WindowID.None;
				}
				// Waits for the user to dismiss the error window, which DoError does by setting
				// windowID to None.
				while (windowID != WindowID.None) {
					yield return 0;
				}
			}
		}
		if (callback != null) callback(currentOperation);
	}

	private void DoWindow(int id) {
		switch ((WindowID)id) {
			case WindowID.None:
				break;
			case WindowID.Busy: DoBusy(); break;
			case WindowID.Error: DoError(); break;
			default: Debug.LogError("Invalid window id: " + windowID); break;
		}
    }


	void DoBusy() {
		DrawBeginWindow();
		// Cancel or Escape aborts the operation, marks it failed and hides the window. DoExecute's
		// loop then ends because processAborted is set.
		if (GUIUtilities.Button(Local.STR["Cancel"]) || GUIUtilities.HotkeyRaw("escape")) {
			AbortOperation();
			currentOperation.success = false;
			windowID = WindowID.None;
		}
		DrawEndWindow();
	}

	void DoError() {
		DrawBeginWindow();
		if (GUIUtilities.Button(Local.STR["OK"]) || GUIUtilities.HotkeyRaw("enter") || GUIUtilities.HotkeyRaw("return")) {
			currentOperation.success = false;
			windowID = WindowID.None;
		}
		DrawEndWindow();
	}

	/// <summary>
	/// Opens three nested layout groups for the buttons to sit in. DrawEndWindow must follow to
	/// close them in reverse order.
	/// </summary>
	void DrawBeginWindow() {
		GUILayout.BeginHorizontal();
		GUILayout.Space(10);
		GUILayout.BeginVertical(GUILayout.MinWidth(windowWidth));
		GUILayout.Space(10);
		GUILayout.Label(status.description);
		GUILayout.Space(10);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
	}

	void DrawEndWindow() {
		GUILayout.EndHorizontal();
		GUILayout.Space(10);
		GUILayout.EndVertical();
		GUILayout.Space(10);
		GUILayout.EndHorizontal();
	}
}

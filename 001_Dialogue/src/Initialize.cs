using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Initialize : MonoBehaviour {

	string message = string.Empty;

	// Setting up

	void Start() {
		StartCoroutine(WaitForCookies());
	}

	// Status display

	void OnGUI() {
		GUILayout.BeginVertical();
		GUILayout.Label(message);
		GUILayout.EndVertical();
	}

	/// <summary>
	/// Waits one frame, then loads the next level in build order.
	/// </summary>
	IEnumerator WaitForCookies() {
		Debug.Log("Initializing, please wait...");
		// Waits for 1 frame
		yield return 0;

		// Go on to the next level
		LevelLoader.get.Load(Application.loadedLevel + 1);
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// A debug menu, opened and closed with toggleKey, that lists InfoController's variables. While it
/// is open the system cursor shows.
/// </summary>
[AddComponentMenu("Controllers/Debug Menu")]
public class DebugMenu : MonoBehaviour
{
	static DebugMenu instance = null;
	public static DebugMenu get { get { return instance; } }
	public static bool exist { get { return instance != null; } }

	public KeyCode toggleKey = KeyCode.F12;
	public bool isOpen;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (Input.GetKeyDown(toggleKey))
			isOpen = !isOpen;
	}

	void OnGUI()
	{
		if (!isOpen) return;
		GUILayout.BeginArea(new Rect(10, 10, 400, Screen.height - 20));
		foreach (DictionaryEntry variable in InfoController.get.variablesCopy)
			GUILayout.Label(variable.Key + " = " + variable.Value);
		GUILayout.EndArea();
	}
}

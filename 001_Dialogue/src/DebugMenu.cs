using UnityEngine;

/// <summary>
/// A debug menu; while it is open the system cursor shows.
/// </summary>
[AddComponentMenu("Controllers/Debug Menu")]
public class DebugMenu : MonoBehaviour
{
	static DebugMenu instance = null;
	public static DebugMenu get { get { return instance; } }
	public static bool exist { get { return instance != null; } }

	public bool isOpen;

	void Awake()
	{
		instance = this;
	}
}

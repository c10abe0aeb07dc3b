using UnityEngine;

/// <summary>
/// Include this component once to act as a manual for the
/// current setup.
/// Delete it when you are done.
/// </summary>
public class ReadMe : MonoBehaviour {
	/// <summary>
	/// Text asset that holds the manual for the current setup.
	/// </summary>
	public TextAsset readme;
	
}

// Stand-in for the SteamManager helper behaviour: Steam counts as running; the object it creates
// for itself dispatches the queued Steam callbacks every frame.
using UnityEngine;
using Steamworks;

public class SteamManager : MonoBehaviour
{
	static SteamManager instance;

	public static bool Initialized
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("SteamManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SteamManager>();
			}
			return true;
		}
	}

	void Update()
	{
		SteamAPI.RunCallbacks();
	}
}

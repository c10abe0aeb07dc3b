using UnityEngine;

/// <summary>
/// Knows the game's missions and spawns them by name. Each mission is a prefab in Resources at
/// missionPath + its name, holding a Mission component.
/// </summary>
public class MissionController : MonoBehaviour
{
	#region Singleton stuff
	static MissionController instance = null;
	public static MissionController get {
		get {
			if (instance == null)
				instance = Resources.Load("Standard/EditMode/MissionController", typeof(MissionController)) as MissionController;
			return instance;
	}	}
	#endregion Singleton stuff

	/// <summary>
	/// Resources folder of the mission prefabs.
	/// </summary>
	public string missionPath = "Missions/";

	/// <summary>
	/// Names of the missions.
	/// </summary>
	public string[] missions = new string[0];

	public string[] GetMissionList()
	{
		return missions;
	}

	/// <summary>
	/// Creates the named mission and keeps it across level loads; null, with an error, when there
	/// is no such mission.
	/// </summary>
	public Mission SpawnMission(string name)
	{
		GameObject prefab = System.Array.IndexOf(missions, name) >= 0 ? Resources.Load(missionPath + name) as GameObject : null;
		Mission mission = prefab != null ? prefab.GetComponent(typeof(Mission)) as Mission : null;
		if (mission == null)
		{
			Debug.LogError(string.Format("No mission named {0}", name));
			return null;
		}
		mission = Instantiate(mission) as Mission;
		mission.name = name;
		DontDestroyOnLoad(mission.gameObject);
		return mission;
	}
}

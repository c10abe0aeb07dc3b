using UnityEngine;

/// <summary>
/// A game's mission: a timeline that MissionController spawns and keeps across levels, and that
/// receives GameController's signals from its spawn until the scene is cleared.
/// </summary>
public class Mission : Timeline
{
	void Awake()
	{
		OnMissionSpawn();
	}

	/// <summary>
	/// Called once the mission is spawned; subscribes it to the signals.
	/// </summary>
	protected virtual void OnMissionSpawn()
	{
		GameController.get.signalEvent += Signal;
	}

	void OnDestroy()
	{
		if (GameController.exist)
			GameController.get.signalEvent -= Signal;
	}

	protected override void ChangeState(string state)
	{
		currentState = state;
	}
}

using UnityEngine;

/// <summary>
/// An agent that plays a cutscene: while it has actions to run, the camera is in cutscene mode,
/// so the player cannot click and the cursor is hidden.
/// </summary>
[AddComponentMenu("Agents/Cutscene Agent")]
public class CutsceneAgent : Agent
{
	public override bool Execute()
	{
		bool executed = base.Execute();
		if (actionQueue.Count > 0)
			CameraController.get.cutscene = true;
		return executed;
	}
}

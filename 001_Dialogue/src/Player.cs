using UnityEngine;

/// <summary>
/// The agent the player controls: it walks where the ground is clicked and goes over to the
/// agents it talks to.
/// </summary>
public class Player : Agent
{
	private static Player instance = null;

	public static Player get
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType(typeof(Player)) as Player;
			return instance;
		}
	}

	// Name of the animation or container played while talking.
	public string talkAnimation = "C_Talk";

	protected virtual void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Replaces the queue with a walk (or a run) to the point.
	/// </summary>
	public void MoveTo(Vector3 point, bool run)
	{
		ClearQueue();
		AddAction(new MoveAction(point, run ? MovementType.FAST : MovementType.NORMAL));
	}

	/// <summary>
	/// Replaces the queue with walking (or running) over to the conversation agent and starting
	/// its conversation.
	/// </summary>
	public void TalkTo(string agentName, bool run)
	{
		ClearQueue();
		AddAction(new StartConversationAction(agentName, run));
	}

	public void PlayTalkAnimation()
	{
		if (template.HasContainer(talkAnimation))
			PlayContainer(talkAnimation);
		else if (template.HasAnimation(talkAnimation))
			BlendAnimation(talkAnimation);
	}
}

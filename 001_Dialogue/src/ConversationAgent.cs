/*
 * Base class for agents the player can talk to. A subclass builds its Conversation from
 * conversationScript in InitConversation and renders the dialogue in Draw. StartConversation opens
 * a GUI block that calls Draw, locks mouse movement, records the agent in static state and sends a
 * start signal; StopConversation undoes these steps and sends a stop signal. The static
 * currentAgent and currentBlock are shared by every agent, so only one conversation is tracked at
 * a time. Speak plays the voice clip and the talk animation, then returns to the listen animation
 * through the DoneSpeaking callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dialogue;
using UnityEngine;

public abstract class ConversationAgent : Agent
{	
	/// <summary>
	/// Only whether this is set matters here: hasConversation tests it, and StartConversation and
	/// GetConversation do nothing without it.
	/// </summary>
	public TextAsset conversationScript = null;
	[HideInInspector]
	public int previewCamera = 0;
	public TextAsset shortDescription = null;
	public Texture2D icon = null;
	protected Conversation _conversation = null;
	
	public string name = string.Empty;
	/// <summary>
	/// Local offset from the agent; GetTalkPosition and DrawPreview both map it through the agent's
	/// position, rotation and scale.
	/// </summary>
	public Vector3 talkPosition = new Vector3(0, 0, 1.5f);
	public string listenAnimation = "C_Listen";
	public string talkAnimation = "C_Talk";
	public string startConversationState = string.Empty;
	public string stopConversationState = string.Empty;
	
	/// <summary>
	/// Arguments run name, center, height, distance, zenith, azimuth, mirror, use; fov is not
	/// passed and stays 47, and the Player angles start with use off.
	/// </summary>
	[HideInInspector]
	public ConversationCameraAngle[] cameraAngles = new ConversationCameraAngle[] {
		new ConversationCameraAngle("Establish", 	0.42f, -0.86f, 2.92f, 1.24f, 0.91f, false, true),
		new ConversationCameraAngle("Medium [Agent]", 		0.28f, -0.18f, 0.95f, 1.31f, 0.46f, false, true),
		new ConversationCameraAngle("Medium [Player]", 	0.72f, -0.18f, 0.95f, 1.31f, 2.58f, false, false),
		new ConversationCameraAngle("Close [Agent]", 	0.62f, -0.15f, 0.54f, 1.37f, 0.32f, false, true),
		new ConversationCameraAngle("Close [Player]", 	0.38f, -0.15f, 0.54f, 1.37f, 2.76f, false, false),
	};
	
	protected ConversationAgent() {}
	
	public class NameComparer : IComparer<ConversationAgent> {
		public NameComparer() {}

		/// <summary>
		/// Unnamed or null agents sort after named ones, so sorting "bob", "" and "Alice" gives
		/// Alice, bob, then the unnamed one.
		/// </summary>
		public int Compare(ConversationAgent x, ConversationAgent y) {
			// Agents w/o names should always go to the end of lists.
			if ((x == null) || (x.name == string.Empty)) { return ((y == null) || (y.name == string.Empty)) ? 0 : 1; }
			if ((y == null) || (y.name == string.Empty)) { return -1; }
			
			return new System.Collections.CaseInsensitiveComparer().Compare(x.name, y.name);
		}
	}
	
	public class NameComparer<T> : IComparer<T> where T : ConversationAgent {
		public NameComparer() {}

		public int Compare(T x, T y) {
			// Agents w/o names should always go to the end of lists.
			if ((x == null) || (x.name == string.Empty)) { return ((y == null) || (y.name == string.Empty)) ? 0 : 1; }
			if ((y == null) || (y.name == string.Empty)) { return -1; }
			
			return new System.Collections.CaseInsensitiveComparer().Compare(x.name, y.name);
		}
	}

	
	/// <summary>
	/// Set by StartConversation and cleared by StopConversation; a second agent starting would
	/// overwrite it.
	/// </summary>
	protected static ConversationAgent currentAgent = null;
	
	public static bool isAnyTalking {
		get { return currentAgent != null; }
	}
	
	
	/// <summary>
	/// Rebuilds through InitConversation when the stored conversation is missing or of another
	/// type; if it is still not a T, the cast throws InvalidCastException.
	/// </summary>
	public T GetConversation<T>() where T : Conversation {
		//If the registered conversation is of the wrong type, retrieve the correct type.
		if (_conversation == null || !(_conversation is T)) {
			//If this agent has a conversation, then for some reason the _conversation isn't the right type
			if (hasConversation) {
				InitConversation();
			}
		}
		
		return (T)_conversation;
	}
	
	public bool isTalking {
		get { return currentAgent == this; }
	}
	
	public bool hasConversation {
		get { return conversationScript != null; }
	}

	/// <summary>
	/// StopConversation closes whichever block was opened last, by any agent.
	/// </summary>
	protected static GUIController.GUIBlock currentBlock = null;
	
	protected abstract void InitConversation();
	
	public void PlayTalkAnimation()
	{
		// A container with this name wins over a single animation; if neither exists nothing
		// plays.
		if (template.HasContainer(talkAnimation)) {
			PlayContainer(talkAnimation);
		} else if (template.HasAnimation(talkAnimation)) {
			BlendAnimation(talkAnimation);
		}
	}
	
	public void PlayListenAnimation()
	{
		if (template.HasContainer(listenAnimation)) {
			PlayContainer(listenAnimation);
		} else if (template.HasAnimation(listenAnimation)) {
			BlendAnimation(listenAnimation);
		}
	}

	public void StartConversation()
	{
		if ((hasConversation) && !GUIController.get.waitingForUser){
			InfoController.get.ModifyVariable("AgentsTalkedToSequence", Local.STR[name] + ",");
			// Runs before the block is shown so _conversation exists when Draw is first called.
			InitConversation();
			currentBlock = GUIController.get.ShowBlock(new GUIController.DrawCustomBlock(Draw), 1f, true);
			currentBlock.depth = 10;
			
			currentAgent = this;
			MouseController.get.canMove = false;
			DoStartConversation();
			GameController.get.SendSignal("s_" + startConversationState);
		}
	}
	
	protected virtual void DoStartConversation() {}
	
	public void StopConversation()
	{
		// currentBlock is cleared at the end, so a second stop only logs the warning.
		if (currentBlock != null) {
			GUIController.get.CloseBlock(currentBlock);
			VoiceController.get.Stop();
			currentAgent = null;
			MouseController.get.canMove = true;
			
			DoStopConversation();
	
			CameraController.get.ClearSecondaryBehaviour();
			
			if (animationController) {
				animationController.StopSpeaking();
			}
			
			PlayDefaultAnimation();
			currentBlock = null;
			GameController.get.SendSignal("s_" + stopConversationState);
		} else {
			Debug.LogWarning(string.Format("Couldn't close conversation. CurrentBlock == null"));
		}
	}
	
	protected virtual void DoStopConversation() {}
	
	public override void Speak(string text, string id)
	{		
		// The voice clip plays only for an id that is not blank after trimming.
		if (Utilities.Trim(id) != string.Empty)
		{
			VoiceController.get.Play(id, true);
		}
		
		if (animationController) {
			// Without an animationController no talk animation plays and DoneSpeaking is never
			// called back.
			animationController.Speak(text, new Callback(DoneSpeaking));
			
			PlayTalkAnimation();
		}
	}
	
	protected virtual void DoneSpeaking()
	{
		PlayListenAnimation();
	}
	
	public override void DrawPreview(Vector3 position, float rotation, bool forcePosition, bool forceRotation)
	{
		base.DrawPreview(position, rotation, forcePosition, forceRotation);
		
		//Talk position
		if (scene != Scene.layers) {
			// rotation arrives in radians and is converted to degrees about the up axis.
			GizmoUtilities.DrawSphere(Matrix4x4.TRS(position, Quaternion.AngleAxis(Mathf.Rad2Deg * rotation, Vector3.up), scale).MultiplyPoint3x4(talkPosition), 0.1f, Color.green);
		}
	}
	
	public Vector3 GetTalkPosition()
	{
		return TransformPoint(talkPosition);
	}
	
	protected virtual void Draw(GUIController.GUIBlock block) {}
}

/// <summary>
/// Camera setup for conversations; each field is plain data read elsewhere.
/// </summary>
[Serializable]
public class ConversationCameraAngle 
{
	public string name = "CameraAngle";
	public float fov = 47f;
	public float center = 0.5f;
	public float height = 0f;
	public float distance = 2f;
	public float zenith = 0f;
	public float azimuth = 0f;
	public bool mirror = false;
	public bool use = true;
	
	public ConversationCameraAngle(
		string name,
		float center,
		float height,
		float distance,
		float zenith,
		float azimuth,
		bool mirror,
		bool use)
	{
		this.name = name;
		this.center = center;
		this.height = height;
		this.distance = distance;
		this.zenith = zenith;
		this.azimuth = azimuth;
		this.mirror = mirror;
		this.use = use;
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// What an agent looks and moves like: its model, animation rig, props, movement speeds and
/// animations, path cost factors and obstacle. TemplateController holds one per TemplateID.
/// </summary>
[Serializable]
public class AgentTemplate
{
	public TemplateID id;
	public RigID rigID;
	/// <summary>
	/// Resources path of the model prefab; empty for a template without a body.
	/// </summary>
	public string modelPath = string.Empty;
	public Prop[] props = new Prop[0];
	public Movement movement = new Movement();
	public CostFactors costFactors = new CostFactors();
	public Vector3 obstacleSize = Vector3.one;
	public Obstacle.Shape obstacleShape = Obstacle.Shape.NONE;

	[NonSerialized]
	private Transform cachedModel;

	/// <summary>
	/// A prop (a transform of the model, named like the prop) and the chance that it shows when
	/// the agent starts.
	/// </summary>
	[Serializable]
	public class Prop
	{
		public string name = string.Empty;
		public float probability = 1;
	}

	/// <summary>
	/// Speed and animation for the NORMAL and FAST movement types.
	/// </summary>
	[Serializable]
	public class Movement
	{
		public Speeds speed = new Speeds();
		public Animations animation = new Animations();
	}

	[Serializable]
	public class Speeds
	{
		public float normal = 1.5f;
		public float fast = 3f;
		public float this[MovementType type] { get { return type == MovementType.FAST ? fast : normal; } }
	}

	[Serializable]
	public class Animations
	{
		public string normal = "MoveNormal";
		public string fast = "MoveFast";
		public string this[MovementType type] { get { return type == MovementType.FAST ? fast : normal; } }
	}

	public static implicit operator bool(AgentTemplate template)
	{
		return template != null;
	}

	/// <summary>
	/// The model prefab, loaded from modelPath; null when there is none.
	/// </summary>
	public Transform model
	{
		get
		{
			if (cachedModel == null && modelPath != string.Empty)
			{
				GameObject prefab = Resources.Load(modelPath) as GameObject;
				if (prefab != null) cachedModel = prefab.transform;
				else Debug.LogError(string.Format("Template {0}: no model at {1}", id, modelPath));
			}
			return cachedModel;
		}
	}

	protected RigInformation rig
	{
		get { return TemplateController.get.GetRigInformation(rigID); }
	}

	/// <summary>
	/// A new puppet: a copy of the model with its animation controller set up for the rig.
	/// </summary>
	public Transform Spawn()
	{
		if (!model) return null;
		GameObject puppet = UnityEngine.Object.Instantiate(model.gameObject) as GameObject;
		AnimationController controller = puppet.GetComponentInChildren(typeof(AnimationController)) as AnimationController;
		if (controller) controller.Init(rig);
		return puppet.transform;
	}

	/// <summary>
	/// The props to show at start, each drawn by its probability.
	/// </summary>
	public List<string> GetRandomProps()
	{
		List<string> result = new List<string>();
		foreach (Prop prop in props)
			if (UnityEngine.Random.value < prop.probability)
				result.Add(prop.name);
		return result;
	}

	public bool HasProp(string name)
	{
		foreach (Prop prop in props)
			if (prop.name == name)
				return true;
		return false;
	}

	public bool HasAnimation(string name)
	{
		return GetAnimation(name) != null;
	}

	/// <summary>
	/// The rig's body animation with that name, or null.
	/// </summary>
	public AnimationClip GetAnimation(string name)
	{
		if (rig && name != null)
			foreach (AnimationClip clip in rig.bodyAnimations.animations)
				if (clip && clip.name == name)
					return clip;
		return null;
	}

	public bool HasContainer(string name)
	{
		return GetContainer(name) != null;
	}

	/// <summary>
	/// The rig's animation container with that name, or null.
	/// </summary>
	public AnimationContainer GetContainer(string name)
	{
		if (rig)
			foreach (AnimationContainer container in rig.animationContainers)
				if (container.name == name)
					return container;
		return null;
	}

	/// <summary>
	/// A clip of the container, drawn by the probabilities of its animations.
	/// </summary>
	public AnimationClip GetAnimationClipFromContainer(string name)
	{
		return rig ? GetAnimation(rig.GetRandomAnimationNameFromContainer(name)) : null;
	}

	public float GetAnimationBlendTimeForContainer(string name)
	{
		return rig ? rig.GetAnimationBlendTimeForContainer(name) : 1f;
	}
}

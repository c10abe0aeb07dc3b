using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//{prototype}
[AddComponentMenu("Agents/Agent %#a")]
public class Agent : Timeline, IStorable
{
    public     	TemplateID           _templateID;
	public	  	Scene				scene;
	public		Vector3				scale;
	public	  	string	  			defaultAnimation;
	protected	float				rotationSpeed;
	protected 	Vector3				_moveVector;
	protected	AgentTemplate		cachedTemplate;
	protected	Bounds				cachedOriginalBounds;
	protected 	bool				levelJustLoaded;
	
	private		bool				registered;

	protected	Vector3				_position;
	protected	bool				positionChanged = false;
	protected	Quaternion			_rotation;
	protected	bool				rotationChanged = false;
	
	protected	HeightNode			lastNode;
	
	protected 	List<AgentAction>	actionQueue = new List<AgentAction>();
	
	
	#region Animation Properties
	
	// Holds our current animation state so we can handle it intelligently between level loads
	private struct AnimationInfo
	{
		public string	animationName;
		public bool	   	loop;
		public string 	container;
		public float	startTime, endTime;
		
		public float runningTime
		{
			get
			{
				// Elapsed since startTime; storing a start time rather than a duration keeps the
				// value advancing without per-frame updates.
				return Time.time-startTime;
			}
			set
			{
				// Setting back-dates startTime, so assigning 2 at Time.time 10 stores 8 and the
				// getter then reads 2 and keeps growing.
				startTime = Time.time-value;
			}
		}
		
		public float switchTime
		{
			get
			{
				// Counts down toward zero and goes negative once endTime passes; Update treats
				// zero or less as time to pick the next clip.
				return endTime-Time.time;
			}
			set
			{
				// Assigning 1.5 at Time.time 10 stores an endTime of 11.5.
				endTime = Time.time+value;
			}
		}
		
		public AnimationInfo(string animationName, bool loop) : this(animationName, loop, 0) {}
		public AnimationInfo(string animationName, bool loop, float runningTime) : this(animationName, loop, runningTime, string.Empty, 0) {}
		public AnimationInfo(string animationName, bool loop, string container, float switchTime) : this(animationName, loop, 0, container, switchTime) {}
		
		/// <summary>
		/// The chained this() zeroes every field first so the property setters can run inside a
		/// struct constructor.
		/// </summary>
		public AnimationInfo(string animationName, bool loop, float runningTime, string container, float switchTime) : this()
		{
			this.animationName = animationName;
			this.loop = loop;
			this.runningTime = runningTime;
			this.container = container;
			this.switchTime = switchTime;
		}
	}
	
	private AnimationInfo		animationInfo;
	
	private AnimationController	cachedAnimationController;
		
	#endregion
	
	#region Mesh/Prop/Collider properties
	
	// Transform from template.model that we are using as our geometry
	protected   Transform   	_puppet;
	
	// The collider object that is attached to out puppet
	private		Collider		collider;
	
	// The collider that we want to ray test against -- waaay faster then MeshRayTest plus the layer can be dealy with via the raytesting
    protected	Collider		_puppetCollider;
	
	// Props that we want to attach to autrofig mah skeletin bones
	protected	List<string>	visibleProps = new List<string>();
	
	protected 	bool		_visible = true;
	
	protected	bool		_suspendPuppet = false;
	
	#endregion
		
	public Agent()
	{
		scale = Vector3.one;
		defaultAnimation = "Idle";
		rotationSpeed = 360f;
		_moveVector = Vector3.zero;
		cachedOriginalBounds = new Bounds(Vector3.zero, Vector3.zero);
		_position = Vector3.zero;
		_rotation = Quaternion.identity;
	}
	
	#region Properties
	
	//{prototype}
	public virtual TemplateID templateID
	{
		get { return _templateID; }
        set
        {
            _templateID = value;
            if(Application.isPlaying)
            {
                // The template is cached only in play mode; the template property looks it up
                // fresh in edit mode.
                cachedTemplate = TemplateController.get.GetTemplate(templateID);
                // if we are spawned, we need to fix our model
                if(puppet)
                    SpawnPuppet();
            }
        }
	}
	
	public Vector3 moveVector
	{
		get { return _moveVector; }
		set { _moveVector = value; }
	}
	
	#region General/Template Info
	
	public AgentTemplate template
	{
		get
		{
			// Work in edit mode
			return (Application.isPlaying ? cachedTemplate : TemplateController.get.GetTemplate(templateID));
		}
	}
	
	public Bounds originalBounds
	{
		get
		{
			// In edit mode the bounds are measured from the template model on every read; with no
			// model they are empty.
			if(!Application.isPlaying)
				return template.model ? Utilities.GetMeshBounds(template.model.gameObject) : new Bounds(Vector3.zero, Vector3.zero);
			
			return cachedOriginalBounds;
		}
	}
	
	public virtual bool inScene
	{
		// True only when the scene value's name matches the loaded level name, so a scene enum
		// member must be named exactly like its level.
		get {	return scene.ToString() == Application.loadedLevelName;	}
	}
	
	#endregion
	
	#endregion
	
	#region Unity Callbacks
	
	protected virtual void Start()
	{
		// Caches the template before anything below reads it through the template property.
		cachedTemplate = TemplateController.get.GetTemplate(templateID);
		// With TemplateID.None the original bounds keep their empty default.
		if(templateID != TemplateID.None)
			cachedOriginalBounds = Utilities.GetMeshBounds(template.model.gameObject);
		
		visibleProps = template.GetRandomProps();
		
		// The registered flag keeps OnEnable and Start from adding this agent and its signal
		// handler twice.
		if(GameController.exist && !registered)
		{
			GameController.get.signalEvent += new SignalHandler(Signal);
			GameController.get.agents.Add(this);
			registered = true;
		}
		
		PlayDefaultAnimation();
		// Calling this by hand marks the first level as just loaded, so the puppet is spawned on
		// the first Update like after any later load.
		OnLevelWasLoaded(Application.loadedLevel);
	}
	
	protected virtual void OnLevelWasLoaded(int level)
	{
		// Spawning waits for Update, so other objects have their level-load callbacks before the
		// puppet appears.
		levelJustLoaded = true;
	}
	
	protected virtual void LateOnLevelWasLoaded()
	{
		if(inScene)
			SpawnPuppet();
	}
	
	protected virtual void Update()
	{
		if(levelJustLoaded)
		{
			LateOnLevelWasLoaded();
			levelJustLoaded = false;
		}
		
		// An empty or unset container means a plain animation is playing and nothing is re-picked;
		// otherwise a new clip from the container is chosen each time the current one's time runs
		// out.
		if(!string.IsNullOrEmpty(animationInfo.container) && animationInfo.switchTime <= 0)
			PlayContainer(animationInfo.container);
	}
	
	public void PlayDefaultAnimation()
	{
		// A container of the default name takes precedence over a single animation of that name.
		if(template.HasContainer(defaultAnimation))
			PlayContainer(defaultAnimation);
		else if(template.HasAnimation(defaultAnimation))
			BlendAnimation(defaultAnimation);
	}
	
	protected virtual void OnEnable()
	{
		if(GameController.exist && !registered)
		{
			GameController.get.signalEvent += new SignalHandler(Signal);
			GameController.get.agents.Add(this);
			registered = true;
		}
	}
	
	protected virtual void OnDisable()
	{
		if(GameController.exist)
		{
			// A new delegate over the same method removes the one added at registration, since
			// delegates compare by target and method.
			GameController.get.signalEvent -= new SignalHandler(Signal);
			GameController.get.agents.Remove(this);
			registered = false;
		}
	}
	
	#endregion
	
	#region Non-Editor Transforms
	
	public virtual Vector3 position
	{
		get { return _position; }
        set
        {
            _position = value;
            // The logical position lies always on the ground plane; the height is added only when
            // the puppet is placed.
            _position.y = 0;
            positionChanged = true;
        }
	}
	
	public Vector3 realPosition
	{
		get
		{
			Vector3 position = this.position;
			position.y = height;
			return position;
		}
		protected set
		{
			// Goes through position, so the stored y is dropped while the puppet keeps the given
			// y.
			position = value;			
			if(puppet) puppet.position = value;
		}
	}
	
	public Quaternion rotation
	{
		get { return _rotation; }
		set
        {
            _rotation = value;
            rotationChanged = true;
        }
	}
	
	public Quaternion realRotation
	{
		get
		{
			// Reads the puppet because its rotation may still be turning toward the target
			// rotation.
			if(puppet)
				return puppet.rotation;
			return rotation;
		}
		set 
		{
            rotation = value;
			if(puppet) puppet.rotation = value; 
		}
	}
	
	public virtual float height
	{
		get
		{
			float height = 0f;
			// If we have a heightMesh we use it.
			// Update the last node because most positions we are checking against are neighbors :)
			if(HeightFinder.get.HasMesh(scene))
			{
				// Tries the cached node and then its neighbours before the full mesh search, as
				// consecutive positions usually fall in the same or an adjacent node.
				if( (lastNode == null) || !lastNode.IsPointInside(position) || !lastNode.IsPointInsideNeighbor(position, ref lastNode))
				    lastNode = HeightFinder.get.GetMesh(scene).GetNodeFromPosition(position);
				height = lastNode.GetHeight(position);
			}
			return height;
		}
	}
		
	public void LookAt(GameObject go){ LookAt(go.transform.position, true); }
	public void LookAt(Transform t){ LookAt(t.position, true);}	
	public void LookAt(Vector3 point){ LookAt(point, true); }
	public void LookAt(Vector3 point, bool force2D)
	{
		// Skipped when the point equals the position, because a zero direction has no look
		// rotation.
		if(point != position)
		{
			Vector3 direction = point - position;
			direction.y = force2D ? 0 : direction.y;
            // Only sets the target; UpdatePuppet turns the puppet there at rotationSpeed degrees
            // per second.
            rotation = Quaternion.LookRotation(direction, Vector3.up);
		}
	}
	
	public void LookAtNow(Vector3 point){ LookAtNow(point, true); }	
	public void LookAtNow(Vector3 point, bool force2D)
	{
		if(point != position)
		{
			Vector3 direction = point - position;
			direction.y = force2D ? 0 : direction.y;			
			// Turns the puppet at once instead of turning it gradually.
			realRotation = Quaternion.LookRotation(direction, Vector3.up);
		}
	}
	
	#endregion
				
	// Used to help with setting up trigger areas / difficult to see the zone so we show it with the gizmos
	
	private static bool drawObstacleOutline = false;
	
	[ContextMenu("Draw Obstacle Outlines (Toggle)")]
	private void ToggleDrawObstacleOutline()
	{
		drawObstacleOutline = !drawObstacleOutline;
	}
	
	public override void OnDrawGizmos()
	{
		base.OnDrawGizmos();
		
		// until we can do a relitive transform control
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		
		if(drawObstacleOutline)
		{
			// The padding is added to both horizontal extents while the height is left as is.
			float sizePadding = ObstacleController.get.agentSizeRadius;
			Vector3 obstacleSize = new Vector3(template.obstacleSize.x + sizePadding, template.obstacleSize.y, template.obstacleSize.z + sizePadding);
			Vector3 outlinePosition = Vector3.zero;
			float outlineRotation = 0;
			
			// This code was shamlessly taken from TriggerArea.cs -- if ye see if there be a problem there, look for a fix here too
			// Try to find the local translation and rotation.
			TimelineInitComponent initAction = gameObject.GetComponent(typeof (TimelineInitComponent)) as TimelineInitComponent;
			if (initAction != null)
			{
				outlinePosition = initAction.position;
				outlineRotation = initAction.rotation;
			}
			// Raises the cube by half its height so its base sits on the ground.
			Vector3 outlineCenter = outlinePosition + Vector3.up*obstacleSize.y*0.5f;
			Color gizmosColor = Color.cyan;
			// The init rotation is in radians, hence the conversion to degrees.
			GizmoUtilities.DrawWireCube(outlineCenter, obstacleSize, gizmosColor, Quaternion.AngleAxis(outlineRotation*Mathf.Rad2Deg, Vector3.up));
		}
	}
	
	public override void DrawPreview(Vector3 position, float rotation, bool forcePosition, bool forceRotation)
	{
		if(scene != Scene.None)
		{
			if(templateID != TemplateID.None)
			{
				Mesh mesh = Utilities.GetLargestMesh(template.model.gameObject);
				
				if(mesh != null)
				{
					// give is some height if we can so we don't have to deal with the ground being in the way.
					if(HeightFinder.exist && HeightFinder.get.HasMesh(scene))
					{
						HeightNode node = HeightFinder.get.GetMesh(scene).GetNodeFromPosition(position);
						// Lifting the preview to the height mesh keeps it from sinking into the
						// terrain.
						position.y = node.GetHeight(position);
					}
					
					Graphics.DrawMeshNow(mesh, position, Quaternion.AngleAxis(Mathf.Rad2Deg*rotation, Vector3.up));
					
					// The preview cube's center is lifted by half the mesh height so it stands on
					// the position.
					GizmoUtilities.DrawCube(position+new Vector3(0, mesh.bounds.size.y/2, 0), mesh.bounds.size, 
										Color.magenta, 0.3f, Quaternion.FromToRotation(Vector3.forward, Utilities.RadToVector3(rotation))); 		
					if(forcePosition)
					{
						GizmoUtilities.DrawWireCube( position+new Vector3(0, mesh.bounds.size.y/2, 0), mesh.bounds.size, 
													Color.black, 0.8f, Quaternion.FromToRotation(Vector3.forward, Utilities.RadToVector3(rotation)));
						
					}
					
				}
				if(forceRotation)
				{
					GizmoUtilities.DrawLine(position, position+Utilities.RadToVector3(rotation), Color.magenta);	
				}
			}
			else
			{
				base.DrawPreview(position, rotation, forcePosition, forceRotation);	
			}
		}

	}
	
	public Vector3 TransformPoint(Vector3 point)
	{	return Matrix4x4.TRS(position, rotation, scale).MultiplyPoint3x4(point);	}
	
	public Vector3 TransformDirection(Vector3 vector)
	{	return Matrix4x4.TRS(position, rotation, scale).MultiplyVector(vector);	}
	
#region Component gush
	
	// Cut out a lot of buildup for the conversion by putting it into a template method
	
	// ConvertComponent<T> - This method becomes very useful if we add members to the 
	// agent class that we'd like to carry over when we convert the agent, as this can be
	// changed in this one method
	protected void ConvertComponent<T>() where T : Agent
	{
		if(!Application.isPlaying)
		{
			// Adding the new component before destroying this one lets its fields be copied over
			// first.
			Agent agnt = gameObject.AddComponent(typeof(T)) as T;
			
			agnt.templateID = templateID;
			agnt.scene = scene;
			agnt.scale = scale;	
			// Any agent field meant to survive a conversion has to be copied here as well.
			agnt.states = states;
			
			DestroyImmediate(this);
		}
		else
			Debug.Log("Can only convert agent in EDIT mode");
	}
	
	//{prototype}
	[ContextMenu("Convert To Normal Agent")]
	protected void ConvertToNormalAgent()
	{
		ConvertComponent<Agent>();
	}
	
	//{prototype}
	[ContextMenu("Convert To Cutscene Agent")]
	protected void ConvertToCutsceneAgent()
	{
		ConvertComponent<CutsceneAgent>();
	}
	
	//{prototype}
	[ContextMenu("Convert To Tree Agent")]
	protected void ConvertToTreeAgent()
	{
        ConvertComponent<TreeConversationAgent>();
	}

	#endregion
	
	#region Action Queue Utilties
	
	[ContextMenu("PrintDebug")]
	protected void PrintDebug()
	{
		string s = string.Empty;
		s += string.Format("Name: {0}, TemplateID: {1}, Scene: {2}\n", gameObject.name, templateID, scene);
		s += string.Format("AnimationInfo: Animation: {0}, Container: {1}, Loop: {2}, runningTime: {3}", animationInfo.animationName, animationInfo.container, animationInfo.loop, animationInfo.runningTime);
		s += "\nAction queue:\n";
		foreach(AgentAction act in actionQueue)
		{
			s += act + "\n";
		}
		Debug.Log(s);
	}
	
	#region Execution
	
	public virtual bool Execute()
	{
		bool oneExecuted = false;
		// Go through the whole thing, so that multiple non-blocking actions may be executed in one from
		while ( actionQueue.Count > 0 )
		{
			AgentAction action = actionQueue[0];
			
			if(!action.hasExecuted)
			{
				// Sets hasExecuted for this frame, so the same unfinished action is not run again
				// within the loop.
				action.Execute(this);
				oneExecuted = true;
				
				if(action.isDone)
					PopAction(action);
			}
			// If we've already executed the first action but it isn't done, we should break and handle it this frame
			else
			{
				// The head action already ran this frame and is not done; later actions wait
				// behind it.
				break;
			}
		}
		return oneExecuted;
	}
	
	public void AddAction(AgentAction action)
	{
		AddAction(action, false);
	}
	
	public void AddAction(AgentAction action, bool front)
	{
		if(front)
			actionQueue.Insert(0, action);
		else
			actionQueue.Add(action);
	}
	
	public void AddAction(AgentAction action, AgentAction behind)
	{
		// When behind is not queued the action is dropped and only an error is logged.
		if(actionQueue.Contains(behind))
		{
			int behindIndex = actionQueue.IndexOf(behind);
			actionQueue.Insert(behindIndex+1, action);
		}
		else
		{
			Debug.LogError(string.Format("Action ({0}) not found in queue in Agent: {1}", behind, gameObject.name), this);
		}
	}
	
	protected void PopAction(AgentAction action)
	{
		if(actionQueue.Contains(action))
		{
			// Done is called only for actions that were started, so queued actions never run Init
			// without Done or Done without Init.
			if(action.isStarted)
				action.Done(this);
			actionQueue.Remove(action);
		}
	}
	
	#endregion
	
	#region State change
	
	protected override void ChangeState(string state)
	{
		if(HasState(state))
		{
			//remove all of the actions stored so far
			ClearQueue();
			//put the new state actions on
			
			//the first action is special and is either a MovementAction or a TimelineInitComponent
			//depending on whether we stop moving or not. If there are more than 1, something is wrong
			
			TimelineInitComponent tiC = GetState(state).actions[0] as TimelineInitComponent;
			
			if(tiC != null && tiC.forcePosition)
			{
				// Goes through position, so the forced position lands on the ground plane.
				position = tiC.position;
			}
			if(tiC != null && tiC.forceRotation)
			{
				if(tiC.snapToRotation)
				{
					LookAtNow( position + Utilities.RadToVector3( tiC.rotation ) );
				}
				else
				{
					LookAt( position + Utilities.RadToVector3( tiC.rotation ) );
				}
			}
			// Starts at 1 when entry 0 is the init component handled above; a movement action there
			// is queued like the rest.
			for(int i = tiC != null ? 1 : 0; i < GetState(state).actions.Length; ++i)
			{
				try{
					AddAction(((AgentActionComponent)GetState(state).actions[i]).GetAction());
				}catch(System.Exception e)
				{
					// A failing action is logged and skipped, so the rest of the state still gets
					// queued.
					Debug.LogError(e, this);
				}
			}
		}
		else
		{
			Debug.LogError(string.Format("State {0} not found in agent {1}", state, name), this);
		}
	}
	
	/// <summary>
	/// Pops from the front until empty so each started action gets its Done call.
	/// </summary>
	public void ClearQueue(){ while(actionQueue.Count > 0) PopAction(actionQueue[0]); } 
	#endregion
	
#endregion
	
#region Animation Utilities
	
	protected AnimationController animationController { get { return cachedAnimationController; } }
	
	public void PlayAnimation(string animationName){ PlayAnimation(animationName, true); }
	public void PlayAnimation(string animationName, bool loopAnimation)
	{
		// The info is stored even with no puppet, so a puppet spawned later resumes the same
		// animation.
		animationInfo = new AnimationInfo(animationName, loopAnimation);
		if(puppet != null) animationController.Play(animationName, loopAnimation);
	}
	
	public void BlendAnimation(string animationName){ BlendAnimation(animationName, 1.0f, true); }
	public void BlendAnimation(string animationName, float blendTime){ BlendAnimation(animationName, blendTime, true); }
	public void BlendAnimation(string animationName, float blendTime, bool loopAnimation)
	{
		animationInfo = new AnimationInfo(animationName, loopAnimation);
		if(puppet != null) animationController.Blend(animationName, blendTime, loopAnimation);
	}
	
	// Play animation container
	public void	PlayContainer(string containerName)
	{
		// Restarting the same container is skipped while its clip still has time left.
		if(animationInfo.container != containerName || animationInfo.switchTime <= 0)
		{
			AnimationClip animation = template.GetAnimationClipFromContainer(containerName);
			if(animation)
			{
				RigInformation rig = TemplateController.get.GetRigInformation(template.rigID);
				// The switch time is the clip length divided by the rig's body speed; a 2 s clip
				// at speed 2 switches after 1 s.
				animationInfo = new AnimationInfo(animation.name, false, containerName, animation.length * (1f / rig.bodyAnimations.speed));
				if(puppet != null) animationController.Blend(animation.name, template.GetAnimationBlendTimeForContainer(containerName), false);
			}
		}
	}
	
	public bool IsPlayingAnimation(string name)
	{
		// Also matches a clip with the _COPY suffix.
		return (animationController.IsPlaying(name) || animationController.IsPlaying(name+"_COPY"));
	}
	
	public bool IsPlayingAnimationFromContainer(string name)
	{
		bool playing = IsPlayingAnimation(name);
		
		// A container without animations counts as not playing, even if an animation of that name
		// is.
		if(template.GetContainer(name).animations == null)
			return false;
		
		foreach(AnimationValuePair pair in template.GetContainer(name).animations)
			playing |= IsPlayingAnimation(pair.animation);
		
		// True when the container's own name or any of its animations is playing.
		return playing;
	}
	
#endregion	
	
#region Speech
	
	// Generates  audio using our text to speech wrapper
	// Also does lipsynching
	public virtual void Speak(string text) { Speak(text, string.Empty); }

	public virtual void Speak(string text, string id)
	{
		if(animationController)
			animationController.Speak(text);
	}
	
#endregion	
	
#region Mesh/Prop/Attachment Utilities	
	
	public Transform puppet
	{
		get { return _puppet; }
		private set
		{
			_puppet = value;
		}
	}
	
    public Collider puppetCollider
    {
        get{ return _puppetCollider; }
    }
	
	public bool visible
	{
		get{ return _visible; }
		set
		{
			_visible = value;
			if(value)
			{	if(!puppet && inScene) SpawnPuppet(); }
			else
			{	if(puppet) Destroy(puppet.gameObject); }
		}
	}
	
    public virtual void SpawnPuppet()
    {
		// Get rid of old puppet (if there is one)
		if(puppet)
			Destroy(puppet.gameObject);
		
		// puppet that we are creating with hide props
		if(template && visible)
		{		
			puppet = template.Spawn();
			if(puppet)
			{
				puppet.name = "[" + name + "] (" + puppet.name + ")";
				// The agent's scale multiplies the model's own scale per axis.
				puppet.localScale = Utilities.Multiply(puppet.localScale, scale);
				
				// Create our watcher so the object knows where we are
				Puppet watcher = puppet.gameObject.AddComponent(typeof(Puppet)) as Puppet;
				// The watcher component lets the puppet find the agent it belongs to.
				watcher.agent = this;
				
				// HACK until we get the agent to come in with it's direction and object and whatnot
				//add the square obstacles stuff
				
				if(ObstacleController.get != null && template.obstacleShape != Obstacle.Shape.NONE)
				{
					ObstacleController.get.AddObstacle(this, puppet.gameObject, template.obstacleShape);
				}
				
				// Put puppet on the right layer for ray tests and stuff
                Utilities.SetLayerRecursively(puppet,  9, false);
				
				// Props are made visible after the puppet is built so their transforms can be
				// found.
				foreach(string prop in visibleProps)
					SetPropVisibility(prop, true);
				
				// Add rigidbody
				Rigidbody rigidbody = puppet.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
				// Kinematic keeps physics from moving the puppet while the colliders still
				// register contacts.
				rigidbody.isKinematic = true;
				
				_puppetCollider = puppet.GetComponentInChildren(typeof(Collider)) as Collider;
				
				// Refresh animation controller
				cachedAnimationController = puppet.GetComponentInChildren(typeof(AnimationController)) as AnimationController;
				AnimateSpawnedPuppet();
			}
		}
    }
	
	protected void AnimateSpawnedPuppet()
	{
		if(animationController != null && template.HasAnimation(animationInfo.animationName))
		{
			AnimationClip clip = animationController.GetClip( animationInfo.animationName );
			
			// A non-looping clip is clamped to its length so it resumes on its last frame rather
			// than past its end.
			float runningTime = ( !animationInfo.loop ) && animationInfo.runningTime > clip.length ? clip.length : animationInfo.runningTime;
			animationController.PlayAt(animationInfo.animationName, animationInfo.loop, runningTime);
		}
		
		// Forcing both flags places the new puppet on the stored position and rotation at once.
		positionChanged = true;
		rotationChanged = true;
		UpdatePuppet();
	}
	
	public void SetPropVisibility(string propName, bool visible)
	{
		// Props the template doesn't have are only warned about and never added to the list.
		if(template.HasProp(propName))
		{
			if(visible)
			{
				// The list has no duplicates, so it can be stored and restored one entry per prop.
				if(!visibleProps.Contains(propName)) visibleProps.Add(propName);
			}
			else
			{
				if(visibleProps.Contains(propName)) visibleProps.Remove(propName);
			}
			
			if(puppet)
			{
				Transform tranny = Utilities.FindTransformByName( puppet, propName );
				if(tranny)
					tranny.gameObject.SetActive(visible);
				else
					Debug.LogError(string.Format("The puppet {0} didn't have a transform named {1}, this shouldn't happen", puppet.name,  propName));
			}
		}
		else
		{
			Debug.LogWarning(string.Format("{0} didn't have a prop named {1}", name, propName));
		}
	}
	
	public bool suspendPuppet
	{
		get{ return _suspendPuppet; }
		// Both flags are raised so the puppet catches up with the stored transform once it is no
		// longer suspended.
		set{ _suspendPuppet = value; positionChanged = true; rotationChanged = true; }
	}
	
	// Actually SnapPuppet probably isn't a good method name, but it does snap the puppet.
	public void SnapPuppet()
	{
		if(puppet)
		{
			// Routes the current value through the setter, putting the puppet at the logical
			// position with its terrain height.
			realPosition = realPosition;
			// Turns the puppet straight to the target rotation instead of letting UpdatePuppet
			// turn it.
			realRotation = rotation;
		}
	}
	
	//this runs in update
	public virtual void UpdatePuppet()
	{	
		if(puppet && !suspendPuppet)
		{
			if(positionChanged)
			{
				// Cleared first so a position change is applied only once.
				positionChanged = false;
				
				Vector3 pos = position;
				pos.y = height;
				puppet.position = pos;
			}
			if(rotationChanged)
			{
				bool done;
				// rotationSpeed is in degrees per second and converted to radians; at 360 and 0.02
				// s a frame the turn is at most about 0.126 rad.
				puppet.rotation = Utilities.RotateTowards(puppet.rotation, rotation, (float)Math.PI / 180.0f * rotationSpeed * Time.deltaTime, out done);
				// The flag stays set until the target is reached, so the turn continues over later
				// frames.
				rotationChanged = !done;
			}
		}
	}
	
#endregion
	
#region IStorable Implemenation
	
	public string storageID
	{
		// The game object's name is the storage key, so agents saved together need distinct names.
		get{ return name; }
	}
		
	public virtual Hashtable storageData
	{
		get
		{
			Hashtable data = new Hashtable();
			
			data["name"] = name;
			
			data["tag"] = tag;
			data["layer"] = gameObject.layer;
			// Save template/scene id pair
			data["templateID"] = templateID;
			data["scene"] = scene;
	
			data["visible"] = visible;
			// Lists are stored as a count plus keys indexed from 0; the setter reads them back in
			// the same way.
			data["visibleProps.Count"] = visibleProps.Count;
			for(int i = 0; i < visibleProps.Count; i++)
				data["visibleProps[" + i + "]"] = visibleProps[i];
			// Save position/rotation pair
			data["_position"] = _position;
			data["positionChanged"] = positionChanged;
			data["_rotation"] = _rotation;
			data["rotationChanged"] = rotationChanged;
			
			// Save animation info
			data["animationInfo.animationName"] = animationInfo.animationName;
			data["animationInfo.loop"] = animationInfo.loop;
			// The elapsed time and remaining time are saved, not Time.time stamps, so they are
			// rebuilt against the clock at load.
			data["animationInfo.runningTime"] = animationInfo.runningTime;
			data["animationInfo.container"] = animationInfo.container;
			data["animationInfo.switchTime"] = animationInfo.switchTime;
						
			data["actionQueue.Count"] = actionQueue.Count;
			string old = Storage.directory; // First, save existing storage directory
			for(int i = 0; i < actionQueue.Count; i++)
			{
				// Each action goes to its own subdirectory under the agent's directory; the
				// directory is restored once the loop ends.
				Storage.directory = old + "actionQueue/" + i; // Then, Set storage directory to save actions to agent actions
				Storage.Save(actionQueue[i]); // Save
				// The full type name is saved so the setter can create the action again by
				// reflection.
				data["actionQueue[" + i + "].type"] = actionQueue[i].GetType().ToString(); // What type was the one we just saved??
			}	Storage.directory = old; // Finally, ready storage directory back to old.
			
			return data;
		}
		
		set
		{
			name = (string)value["name"];
			tag = (string)value["tag"];
			gameObject.layer = (int)value["layer"];
			// The enums are read as boxed ints and go through the templateID setter, which also
			// reloads the cached template.
			templateID = (TemplateID)((int)value["templateID"]);
			scene = (Scene)((int)value["scene"]);
						
			// This setter may spawn or destroy the puppet, which the template set above is needed
			// for.
			visible = (bool)value["visible"];
			visibleProps = new List<string>();
			// Both count and i are declared in the loop header, so the count is read once.
			for(int count = (int)value["visibleProps.Count"], i = 0; i < count; i++)
				visibleProps.Add((string)value["visibleProps[" + i + "]"]);
			
			_position = (Vector3)value["_position"];
			positionChanged = true;
			_rotation = (Quaternion)value["_rotation"];
			rotationChanged = true;
			
			animationInfo = new AnimationInfo((string)value["animationInfo.animationName"], (bool)value["animationInfo.loop"], (float)value["animationInfo.runningTime"], 
						  						(string)value["animationInfo.container"], (float)value["animationInfo.switchTime"]);
						  
			// Old actions are replaced without Done being called on them.
			actionQueue = new List<AgentAction>();
			string old = Storage.directory; // First, save existing storage directory
			for(int count = (int)value["actionQueue.Count"], i = 0; i < count; i++)
			{
				
				string actionType = (string)value["actionQueue[" + i + "].type"];
				AgentAction action = null;
				try
				{
					// Type.GetType returns null for an unknown name, and CreateInstance then
					// throws, which lands in the catch.
					Type type = Type.GetType(actionType);
					action = (AgentAction)Activator.CreateInstance(type);
				}catch(System.Exception e)
				{
					Debug.LogWarning("Could not instantiate action " + actionType + ". Exception:\n" + e);
				}
				if(action != null)
				{
					Storage.directory = old + "actionQueue/" + i; // Then, Set storage directory to load actions to agent actions
					// Loads from the same per-index directory the getter saved to.
					Storage.Load(action);
					actionQueue.Add(action);
				}
				else
				{
					Debug.LogWarning(string.Format("Unable to add action \"{0}\" to the action queue of {1}", actionType, name));
				}
			}	Storage.directory = old; // Finally, ready storage directory back to old.
			
			// Repawn/animate puppet
			if(puppet)
				SpawnPuppet();
			// Resumes the restored animation and forces the transform onto the puppet.
			AnimateSpawnedPuppet();
		}
	}
	
	public virtual Hashtable storageDataDefaults
	{
		get
		{
			Hashtable table = new Hashtable();
			
			table["tag"] = string.Empty;
			table["layer"] = 0;
			// Save template/scene id pair
			table["templateID"] = TemplateID.None;
			table["scene"] = Scene.None;
			
			table["visible"] = true;
			table["visibleProps.Count"] = 0;
			
			// Save position/rotation pair
			table["_position"] = Vector3.zero;
			table["positionChanged"] = false;
			table["_rotation"] = Quaternion.identity;
			table["rotationChanged"] = false;

			// Save animation info
			table["animationInfo.animationName"] = "Idle";
			table["animationInfo.loop"] = true;
			table["animationInfo.runningTime"] = 0f;
			table["animationInfo.container"] = string.Empty;
			table["animationInfo.switchTime"] = 0f;

			
			table["actionQueue.Count"] = 0;
			
			return table;
		}
	}
	
#endregion
	
}

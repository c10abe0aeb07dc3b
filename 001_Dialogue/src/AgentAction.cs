/*
 * Base types for queued agent actions. Agent.Execute runs the action at the head of its queue; the
 * action initializes itself on its first run and stamps the current frame. When a started action
 * is removed, PopAction calls Done. AgentActionComponent builds these actions from timeline
 * components.
 */
using UnityEngine;
using System.Collections;

//{prototype}
public abstract class AgentAction : IStorable {
	protected bool started = false;
	private bool done = false;
	
	//{prototype}
	public bool isStarted { get { return started; } }
	//{prototype}
	public bool isDone { get{ return done; } set{ done = value; } }
	//{prototype}
	public bool hasExecuted { get { return Time.frameCount == lastFrameExecuted; } set { lastFrameExecuted = value ? Time.frameCount : -1; } }
	/// <summary>
	/// -1 never matches a frame count, so hasExecuted reads true only during the frame it was set;
	/// Agent.Execute uses this to stop looping on an unfinished head action.
	/// </summary>
	private int lastFrameExecuted = -1;

	//{prototype}
	public virtual void Init(Agent agent) {
		started = true;
	}
	
	//{prototype}
	public virtual void Execute(Agent agent) 
	{
		// Init runs once, on the first Execute; overrides that skip base leave started and
		// hasExecuted unset.
		if(!started)
		{
			Init(agent);
		}
		
		hasExecuted = true;
	}
    //{prototype}
	public virtual void Done(Agent agent)
	{
	}
	
	//{prototype}
	public abstract override string ToString();
	
	/*
	 * Storage functions
	 */
	
	//{prototype}
	public virtual string storageID {
		get {
			return this.GetType().ToString();
		}
	}
	//{prototype}
	public virtual Hashtable storageData {
		get {
			Hashtable ht = new Hashtable();
			
			ht["started"] = started;
			ht["type"] = this.GetType().ToString();
			
			return ht;
		}
		set {
			// Only started is restored; done is not stored, so a loaded action always starts not
			// done.
			started = (bool)value["started"];
			
			return;
		}
	}
	//{prototype}
	public virtual Hashtable storageDataDefaults {
		get {
			Hashtable ht = new Hashtable();
			
			ht["started"] = false;
			ht["type"]  = this.GetType().ToString();
			
			return ht;
		}
	}
}

//{prototype}
public abstract class AgentActionComponent : TimelineComponent
{
	//{prototype}
	protected float lastExecutionTime = 0;
	
	//{prototype}
	public abstract AgentAction GetAction();
	
	//{prototype}
	public Agent agent {
		// Outside the editor this logs a warning and returns null.
		get { if(UnityEngine.Application.isEditor) return (Agent)this.GetComponent(typeof(Agent)); else { Debug.LogWarning("This property should only be use in EditMode"); return null; } }
	}
	
	//{prototype}
	public override float GetExecutionTime(ref Vector3 position)
	{
		CheckForErrors(false);
		return lastExecutionTime;
	}
}

public class AgentAction_Storage{ public AgentAction_Storage(){} }

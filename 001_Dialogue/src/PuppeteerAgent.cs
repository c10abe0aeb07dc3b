/*
 * An agent whose state change queues all of the new state's actions at once through AddAction.
 * Each action component is converted on its own, so one that throws is logged and the rest are
 * still added. In the editor, an action with a positive execution time gets a warning.
 */
using System;
using UnityEngine;

[AddComponentMenu("Agents/Puppeteer")]
public class PuppeteerAgent : Agent {	
    protected override void ChangeState(string state)
    {
        if (HasState(state))
        {
            // Skips entry 0 only when it is the state's init component, which is no action.
            for (int i = GetState(state).actions[0] is TimelineInitComponent ? 1 : 0; i < GetState(state).actions.Length; i++)
            {		
				try {
					// A component that is not an AgentActionComponent makes this cast throw, which
					// the catch below logs.
					AgentActionComponent component = (AgentActionComponent)GetState(state).actions[i];
					base.AddAction(component.GetAction());
					Vector3 position = Vector3.zero;
                	if (Application.isEditor && component.GetExecutionTime(ref position) > 0)
					{
						Debug.LogWarning(string.Format("Adding non-instantaneous action to puppeteer. ({0})", component.ToString()));
					}
				} catch (Exception e) {
					Debug.LogError(e, this);
				}
            }
        }
        else
        {
            Debug.LogError(string.Format("State {0} not found in agent {1}", state, base.name), this);            
        }
    }		
}

using UnityEngine;

//{prototype}
[AddComponentMenu("Agents/Agent Prop")]
public class AgentProp : MonoBehaviour
{
	public string   locator = "R_Hand_Loc";
	public bool     visible = false;
	
	private		Transform       attachmentPoint;
	private		Transform       _cachedTransform;
	
	//{prototype}
    new public Transform cachedTransform
    {
        get
        {
            if( !_cachedTransform )
            {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }
	
	//{prototype}
    public void Init(Component agent)
    {   
        // Attaching first may disable this component when the locator is missing; the renderers
        // are hidden even so.
        Attach(agent);
        
        // when we init we need to set if we are going to be visible or not
        if(!visible)
        {
            Component[] renderers = GetComponentsInChildren(typeof(Renderer));
            foreach(Renderer rend in renderers)
			{
                rend.enabled = false;
			}
        }
    }
	private void Attach(Component agent)
	{
		Transform animationControllerTransform = agent.GetComponentInChildren(typeof(AnimationController)).transform;
		// Transform.Find searches by path from the controller's transform, not the whole
		// hierarchy, so the locator must be an exact path below it.
		attachmentPoint = animationControllerTransform.Find(locator);
		
		// If we couldn't find the locator we disable the instance 
		if(!attachmentPoint)
		{
			Debug.LogError(string.Format("Unable to find locator \"{0}\" on agent \"{1}\" for prop \"{2}\", disabeling prop", locator, animationControllerTransform.parent.name, name));
			// Disabling keeps LateUpdate from running, since it is a Unity callback.
			enabled = false;
		}
		else
		{
			// A later successful attach (ChangeLocator) lets LateUpdate follow the locator again.
			enabled = true;
		}
	}
	
	
	//{prototype}
    void LateUpdate()
    {
		// Copies the locator pose after animation each frame so the prop follows the bone.
		if(attachmentPoint != null)
		{
	        cachedTransform.position = attachmentPoint.position;
	        cachedTransform.rotation = attachmentPoint.rotation;
		}
    }
	
	//{prototype}
	public void ChangeLocator(string locator, Component agent)
	{
		// Change locator and reattach in new place
		this.locator = locator;
		Attach(agent);
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the agent templates and the animation rigs they use. The rigs are RigInformation prefabs
/// in Resources at rigPath + the RigID name.
/// </summary>
public class TemplateController : MonoBehaviour
{
	#region Singleton stuff
	static TemplateController instance = null;
	public static TemplateController get {
		get {
			if (instance == null)
				instance = Resources.Load("Standard/EditMode/TemplateController", typeof(TemplateController)) as TemplateController;
			return instance;
	}	}
	#endregion Singleton stuff

	/// <summary>
	/// Set when a rig changes; the lookup tables are built again on the next call.
	/// </summary>
	public static bool refresh = true;

	public AgentTemplate[] templates = new AgentTemplate[0];

	/// <summary>
	/// Resources folder of the rig prefabs.
	/// </summary>
	public string rigPath = "Standard/Rigs/";

	Dictionary<TemplateID, AgentTemplate> templateTable;
	Dictionary<RigID, RigInformation> rigTable;

	void Refresh()
	{
		templateTable = new Dictionary<TemplateID, AgentTemplate>();
		foreach (AgentTemplate template in templates)
			templateTable[template.id] = template;
		rigTable = new Dictionary<RigID, RigInformation>();
		refresh = false;
	}

	/// <summary>
	/// The template with that id; null, with an error, when there is none.
	/// </summary>
	public AgentTemplate GetTemplate(TemplateID id)
	{
		if (refresh || templateTable == null) Refresh();
		AgentTemplate template;
		if (!templateTable.TryGetValue(id, out template))
			Debug.LogError(string.Format("No agent template {0}", id));
		return template;
	}

	/// <summary>
	/// The rig with that id; null for NONE or a rig that is not in Resources.
	/// </summary>
	public RigInformation GetRigInformation(RigID id)
	{
		if (refresh || rigTable == null) Refresh();
		RigInformation rig;
		if (!rigTable.TryGetValue(id, out rig) && id != RigID.NONE)
		{
			rig = Resources.Load(rigPath + id, typeof(RigInformation)) as RigInformation;
			if (rig == null) Debug.LogError(string.Format("No rig {0} at {1}", id, rigPath + id));
			rigTable[id] = rig;
		}
		return rig;
	}
}

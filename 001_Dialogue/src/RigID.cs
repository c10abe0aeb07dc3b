/// <summary>
/// The animation rigs (RigInformation) of TemplateController.
/// </summary>
public enum RigID
{
	NONE = 0,
	HUMAN
}

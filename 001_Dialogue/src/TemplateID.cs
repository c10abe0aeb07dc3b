/// <summary>
/// The agent templates of TemplateController.
/// </summary>
public enum TemplateID
{
	None = 0,
	Player
}

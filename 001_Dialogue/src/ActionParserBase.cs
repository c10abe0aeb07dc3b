using Dialogue;

/// <summary>
/// Has only an empty constructor.
/// </summary>
public class ActionParserBase {
	public ActionParserBase() {}
}

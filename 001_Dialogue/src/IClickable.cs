/// <summary>
/// A scene object on the clickable layer (11) that MouseController clicks and shows a cursor for.
/// </summary>
public interface IClickable
{
	bool enabled { get; set; }
	MouseCursor cursor { get; }
	/// <summary>
	/// Returns true when the click was handled.
	/// </summary>
	bool Click();
}

/// <summary>
/// Called when a subscribed InfoController variable changes from before to after.
/// </summary>
public delegate void VariableChanged(float before, float after);

/// <summary>
/// Called when a variable whose name contains the subscribed string changes.
/// </summary>
public delegate void PartialVariableChanged(string variable, float before, float after);

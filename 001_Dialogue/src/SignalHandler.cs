/// <summary>
/// Receives the signals GameController broadcasts.
/// </summary>
public delegate void SignalHandler(string signal);

/// <summary>
/// A parameterless callback (events, CallbackAction, notification buttons).
/// </summary>
public delegate void Callback();

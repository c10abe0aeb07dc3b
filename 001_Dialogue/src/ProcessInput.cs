/// <summary>
/// Called by GUIController once a frame for input that no GUI block has used.
/// </summary>
public delegate void ProcessInput();

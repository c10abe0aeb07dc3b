/// <summary>
/// Declares an empty class with no members, state or behaviour.
/// </summary>
public class SavegameInfo_Storage { }

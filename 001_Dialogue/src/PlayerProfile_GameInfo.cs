using UnityEngine;

/// <summary>
/// Holds no members.
/// </summary>
public partial class PlayerProfile
{
}

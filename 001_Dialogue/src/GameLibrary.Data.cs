/// <summary>
/// Namespace that the action files open; its types live in the global namespace.
/// </summary>
namespace GameLibrary.Data
{
}

/// <summary>
/// Something an inventory item can be used with: another item, or a scene object that takes part in
/// item interactions.
/// </summary>
public interface IItem
{
	/// <summary>
	/// The id interactions name it by.
	/// </summary>
	string itemID { get; }
}

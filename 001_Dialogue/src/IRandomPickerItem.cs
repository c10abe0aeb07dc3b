/// <summary>
/// An item RandomPicker can pick, weighted by its probability.
/// </summary>
public interface IRandomPickerItem
{
	float GetProbability();
}

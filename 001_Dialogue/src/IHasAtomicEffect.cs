/// <summary>
/// An action whose effect InfoController stores and applies again when its level is loaded.
/// </summary>
public interface IHasAtomicEffect
{
	void ApplyEffect();
}

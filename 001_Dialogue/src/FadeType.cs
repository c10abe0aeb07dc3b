/// <summary>
/// Direction of a fade.
/// </summary>
public enum FadeType
{
	FADE_IN,
	FADE_OUT
}

/// <summary>
/// Animation layers of an AnimationCollection; a higher layer plays over a lower one.
/// </summary>
public enum Layer
{
	BODY = 0,
	HEAD,
	EYES,
	EYELIDS,
	FACE,
	MOUTH
}

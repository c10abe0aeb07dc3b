/// <summary>
/// Side of a directed line on which a point lies, seen from above the ground plane (x right, z forward).
/// </summary>
public enum PointLocation
{
	Left,
	Right,
	On
}

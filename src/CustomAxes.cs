/// <summary>
/// A single axis choice; unlike AxialComponent, these values do not combine.
/// </summary>
public enum CustomAxes
{
	X,
	Y,
	Z
}

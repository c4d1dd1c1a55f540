/// <summary>
/// Skeleton regions from head to feet, numbered 0 to 5.
/// </summary>
public enum BonePart
{
	Head,
	UpBody,
	Waist,
	Legs,
	Hands,
	Feet
}

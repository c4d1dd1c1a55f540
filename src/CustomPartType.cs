/// <summary>
/// Selects one part of a transform, with Position at 0 and therefore the default.
/// </summary>
public enum CustomPartType
{
	Position,
	Rotation,
	Scale
}

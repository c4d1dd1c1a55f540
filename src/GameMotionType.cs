/// <summary>
/// Motion sets by game context, with HallIdle at 0.
/// </summary>
public enum GameMotionType
{
	HallIdle,
	BagAndMallIdle,
	Fitting
}

/// <summary>
/// Button placement choice, with Top at 0 and therefore the default.
/// </summary>
public enum Btnpos
{
	Top,
	Left
}

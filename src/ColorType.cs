/// <summary>
/// Six colours numbered from 1, so the default value 0 matches none of them.
/// </summary>
public enum ColorType
{
	red = 1,
	yellow,
	blue,
	green,
	pink,
	white
}

/// <summary>
/// Gem stone kinds whose values run from 60001 up to 60007.
/// </summary>
public enum AllGemStoneType
{
	red = 60001,
	cyan_blue,
	yellow,
	green,
	blue,
	purple,
	multicolor
}

/*
 * Lists mall kinds; no member has the value 2, so that value is unnamed.
 */
namespace Protocols
{
	public enum TreasureMallType
	{
		NULL,
		FourFlove,
		PrincessDream = 3,
		ThemeTwo = 4,
	}
}

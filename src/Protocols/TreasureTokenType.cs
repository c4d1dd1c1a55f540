/*
 * Lists token kinds numbered from 1, so the default value 0 has no name.
 */
namespace Protocols
{
	public enum TreasureTokenType
	{
		FourClove = 1,
		FourFloveFragment,
		Crown,
	}
}

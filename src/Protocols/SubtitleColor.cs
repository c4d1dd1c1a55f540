/*
 * Lists the subtitle colours, numbered from 0 in declaration order.
 */
namespace Protocols
{
	public enum SubtitleColor 
	{
		white,
		green,
		blue,
		yellow,
		red,
		purple,
		black,
		pink,
		orange,
	}
}

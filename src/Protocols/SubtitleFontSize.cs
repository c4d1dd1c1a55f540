/*
 * Lists three subtitle font sizes, numbered 0 to 2 in order.
 */
namespace Protocols
{
	public enum SubtitleFontSize 
	{
        small,
        middle,
        big,
	}
}

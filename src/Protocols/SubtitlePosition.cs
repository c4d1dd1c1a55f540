/*
 * Lists the subtitle positions Top, Middle and Bottom, numbered 0 to 2.
 */
namespace Protocols
{
	public enum SubtitlePosition
	{
		Top,
		Middle,
		Bottom,
	}
}

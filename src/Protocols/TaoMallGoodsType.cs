/*
 * Lists goods categories, with Null as 0, the default for an unset field.
 */
namespace Protocols
{
	public enum TaoMallGoodsType
	{
		Null,
		Limit,
		Normal,
		Item,
	}
}

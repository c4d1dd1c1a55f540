/// <summary>
/// Work task kinds, with None as the zero default.
/// </summary>
public enum EWorkType
{
	None,
	PurchaseGoods,
	SelectDrapery,
	JewelryAppraise
}

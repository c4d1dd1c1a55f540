/// <summary>
/// Rules for when a button stays visible; None is -1, below the real rules at 0 to 2.
/// </summary>
public enum BtnShowRule
{
	AlwaysShow,
	DrawDisapper,
	ClickDisapper,
	None = -1
}

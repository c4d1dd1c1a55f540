/// <summary>
/// Button and tip visibility levels numbered 1 to 3, so the default 0 is unnamed.
/// </summary>
public enum BtnShowState
{
	BtnAndTipShow = 1,
	OnlyShowBtn,
	AllHide
}

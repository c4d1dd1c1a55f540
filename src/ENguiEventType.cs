/// <summary>
/// UI input event kinds, numbered 0 to 8 starting with Hover.
/// </summary>
public enum ENguiEventType
{
	Hover,
	Press,
	Click,
	DoubleClick,
	Select,
	Drag,
	Drop,
	Submit,
	Scroll
}

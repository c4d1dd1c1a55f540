/// <summary>
/// Carries an activity id, its display type and a flag for refreshing data.
/// </summary>
public struct ActivityHideStruct
{
	public ShowActivityType ShowType;

	public int ActivityId;

	public bool IsRefreshData;
}

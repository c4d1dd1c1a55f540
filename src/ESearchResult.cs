/// <summary>
/// What a search matched, or None at zero when nothing matched.
/// </summary>
public enum ESearchResult
{
	None,
	Style,
	Name
}

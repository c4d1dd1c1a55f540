/// <summary>
/// Read state of a field, with None as the zero default.
/// </summary>
public enum DataFieldType
{
	None,
	Read,
	NotRead
}

/// <summary>
/// Comparison operator choice, with Equal at 0 and therefore the default.
/// </summary>
public enum EComparisonOperator
{
	Equal,
	Gt,
	Lt
}

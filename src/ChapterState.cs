/// <summary>
/// Chapter progress stages in rising order, with Locked at 0.
/// </summary>
public enum ChapterState
{
	Locked,
	Opening,
	PassedBranch,
	PassedAll
}

/// <summary>
/// Friends screen views, with None at 0 and four views from 1.
/// </summary>
public enum FriendsView
{
	None,
	Rank,
	Apply,
	Recommend,
	SearchResult
}

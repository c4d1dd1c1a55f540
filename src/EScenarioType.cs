/// <summary>
/// Scenario kinds, with Map at 0 and therefore the default.
/// </summary>
public enum EScenarioType
{
	Map,
	BoyFriendDate,
	BoyFriend
}

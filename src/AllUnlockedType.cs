/// <summary>
/// Kinds of condition that can gate an unlock, numbered from 0.
/// </summary>
public enum AllUnlockedType
{
	PlayerLevel,
	NeedMainCharapterGrade,
	NeedMainAssignChapterGrade,
	NeedLeafCharapterGrade,
	NeedAssignLeafCharapterGrade,
	CollectItems,
	BoyFirendTitle,
	BoyFriendFavorability,
	BoyFriendGifts
}

/// <summary>
/// Guide step kinds: the first group runs from 0 to 8 and the second group starts at 101.
/// </summary>
public enum ENoviceGuideType
{
	Click,
	PressShow,
	Dialog,
	FilterObject,
	ClickBlank,
	ClickItem,
	AcceptAward,
	IssueReward,
	SaveEquip,
	FirstNamed = 101,
	Grade,
	LevelClick,
	MapQuit,
	GradeQuit
}

/// <summary>
/// Condition kinds for guide steps, with None as the zero default.
/// </summary>
public enum EGuideCondType
{
	None,
	EquipMode,
	ScoreLimit,
	LevelLimit,
	PlayerLevelLimit,
	ElementIndex
}

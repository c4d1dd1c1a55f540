/// <summary>
/// Level kinds, each base kind followed by its Special variant.
/// </summary>
public enum ELevelType
{
	Otome,
	OtomeSpecial,
	Princess,
	PrincessSpecial
}

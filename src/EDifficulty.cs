/// <summary>
/// Two difficulty levels numbered from 1, so the default 0 is unnamed.
/// </summary>
public enum EDifficulty
{
	Normal = 1,
	High
}

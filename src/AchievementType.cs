/// <summary>
/// AchievementData.AchiType values: 1 a single achievement, 2 one of a series (PreId/NextId).
/// </summary>
public static class AchievementType
{
    public const int AT_SINGLE = 1;
    public const int AT_SERIES = 2;
}

/// <summary>
/// Camera depths of the award popups the system notices open.
/// </summary>
public static class DataSysNoticeMessge
{
    public const int CompetitionAward = 6;
}

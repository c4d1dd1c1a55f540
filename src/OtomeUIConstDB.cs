/// <summary>
/// Constants of the UI.
/// </summary>
public static class OtomeUIConstDB
{
    /// <summary>
    /// The camera depth the award popup takes for each kind of award title.
    /// </summary>
    public static class AwardTitleType
    {
        public const int Items = 6;
    }
}

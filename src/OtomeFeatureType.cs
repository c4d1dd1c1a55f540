/// <summary>
/// Camera depths of the features' popups.
/// </summary>
public static class OtomeFeatureType
{
    /// <summary>
    /// Above the guild screens.
    /// </summary>
    public const int 也是咱公会 = 6;
}

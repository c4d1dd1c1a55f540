/// <summary>
/// Switches for features that can be turned off as a whole.
/// </summary>
public static class LockCfg
{
    /// <summary>
    /// The novice guide runs for players who haven't finished it.
    /// </summary>
    public static bool OpenNovice = true;
}

/// <summary>
///     不同渠道信息同步请求
/// </summary>
public class ChannelInfo
{
    /// <summary>
    /// Its whole body writes one log line; nothing is synchronized here.
    /// </summary>
    public static void SyncExtendData()
    {
        Logger.Log("[Channel] SyncExtendData");
    }
}

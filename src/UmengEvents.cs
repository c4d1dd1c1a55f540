/// <summary>
/// Named fixed event-key strings; as consts, their values compile directly into calling code.
/// </summary>
public static class UmengEvents
{
    public const string ReqOfflineNotice = "lxggqq";
    public const string GetOfflineNoticeRsp = "lxggxy";
    public const string ClickStart = "djstart";
    public const string ThirdLoginSuccess = "dsfdlcg";
    public const string ShareCompleted = "fxwc";
}

/// <summary>
/// The login channel sent as UserLoginReq.platformType: 10 is QQ and 11 WeChat (written as
/// numbers in LoginController), the partner channels follow.
/// </summary>
public enum PlatformType
{
    PTKuPai = 12,
    PTYingYongHui = 13,
    PT4399 = 14,
    PTWDJ = 15,
    PTSy37 = 16,
}

/// <summary>
/// Platform integration identifiers: event messages for account, payment and social actions,
/// channel ids, and share targets. PEventMessage starts at 1 and skips 18, so both 0 and 18 name no
/// member.
/// </summary>
public enum PEventMessage
{
    Login = 1,
    Payment = 2,
    UserCenter = 3,
    LoginOut = 4,
    BindAccount = 5,
    SwitchAccount = 6,
    InviteFriend = 7,
    EnterWorld = 8,
    ExitWorld = 9,
    ContactUs = 10,
    Match = 11,
    Announcement = 12,
    IntegralWall = 13,
    AntiAddiction = 14,
    VIP = 15,
    UploadPhotoNotice = 16,
    Share = 17,
    FacebookCircle = 19,
    FacebookInvitation = 20,
    FacebookTribe = 21,
}

/// <summary>
/// None is 0, and Max at 504 sits one above the highest id, INDONESIA_YY at 503. The ids are
/// sparse: 35, 37, 38, 44 and everything from 58 to 502 are unnamed, so a loop from 0 to Max passes
/// through values that have no name.
/// </summary>
public enum PID
{
    None = 0,
    Internal = 1,
    DownJoy = 2,
    UCWeb = 3,
    Tencent = 4,
    WL91 = 5,
    MIUI = 6,
    IOS = 7,
    QH360 = 8,
    BAIDU = 9,
    KUWO = 10,
    I4399 = 11,
    PPHelp = 12,
    TTDT = 13,
    KINGSOFT = 14,
    Efunfun = 15,
    GAMECENTER = 16,
    YUENAN = 17,
    DDL = 18,
    OPPO = 19,
    WDJ = 20,
    KUAIYONG = 21,
    TONGBUTUI = 22,
    ANZHI = 23,
    LENOVO = 24,
    ALIBABA = 25,
    YINGYONGHUI = 26,
    SGMY = 27,
    VIVO = 28,
    XUNLEI = 29,
    SY37 = 30,
    ENG_DDL = 31,
    HUAWEI = 32,
    THAILAND = 33,
    INDONESIA = 34,
    MUMAYI = 36,
    KUGOU = 39,
    AMIGO = 40,
    PPW = 41,
    AISI = 42,
    YYGAME = 43,
    ITOOLS = 45,
    BRAZIL = 46,
    PPS = 47,
    DOUDOU = 48,
    YOUYOU = 49,
    KOREA = 50,
    JIEJI = 51,
    DIANXIN = 52,
    YOUKU = 53,
    KUPAI = 54,
    PENGYOUWAN = 55,
    LESHI = 56,
    GUOPAN = 57,
    INDONESIA_YY = 503,
    Max = 504,
}

/// <summary>
/// The first target is 0, so it is also the default share target.
/// </summary>
public enum ShareTarget
{
    Qzone = 0,
    Weibo = 1,
    Moments = 2,
}

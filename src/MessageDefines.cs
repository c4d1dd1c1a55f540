/// <summary>
/// Message identifiers grouped by feature. Each enum is its own id space, so a number such as 1
/// appears in several enums, and only the enum type tells the messages apart. The internal enums
/// are visible only within this assembly.
/// </summary>
public enum LevelFallMsgs
{
    DrawExchange = 0,
}

public enum LevelTimesRewardMsg
{
    UpdateDouble = 0,
}

/// <summary>
/// None is 0 and the activity messages take 1–13, with no gaps.
/// </summary>
internal enum MsgActivity
{
    None = 0,
    ActivityDatasRspNtf = 1,
    GradeUpDraw = 2,
    ActivityShowed = 3,
    ActivityHide = 4,
    ActivityNoticeChanged = 5,
    DailySingnInDatasUpdate = 6,
    ActivityDetailDataUpdate = 7,
    ShowActivityDesView = 8,
    ShowTargetActivity = 9,
    ActivityItemHide = 10,
    ActivityPushListHide = 11,
    ActivityUpdateOutBtn = 12,
    ActivityUpdateActvivityBtn = 13,
}

/// <summary>
/// None holds 0, so a default value means no friend action.
/// </summary>
public enum MsgFriends
{
    None = 0,
    ClickRankItem = 1,
    ClickShowCollocation = 2,
    ClickCollocationBlock = 3,
    ClickApplyItem = 4,
    ClickSearchItem = 5,
    ClickSearchResultBlock = 6,
    ClickDrawStamina = 7,
    AddFriend = 8,
    RemoveFriend = 9,
    HandleApply = 10,
    SendStamina = 11,
    DrawStamina = 12,
}

/// <summary>
/// Internal. The values 1–6 cover scene changes, award display, warnings and the new-day notice.
/// </summary>
internal enum MsgGlobal
{
    None = 0,
    BeforeSceneChange = 1,
    AfterSceneChange = 2,
    AwardStartShow = 3,
    AwardShowFinished = 4,
    SystemWarnChange = 5,
    NewDayNtf = 6,
}

internal enum MsgNovice
{
    None = 0,
    EnterGame = 1,
    TriggerSystemGuide = 2,
    GradeStyleScoreShowed = 3,
    GradeShowEnd = 4,
    ClosePopup = 5,
    ShowNovice = 6,
}

internal enum MsgScenario
{
    None = 0,
    LevelCompletion = 1,
}

/// <summary>
/// Each member's number is written out, so reordering the list keeps every value. A new member
/// needs an unused number, because reusing one makes two names equal.
/// </summary>
public enum MsgSociaty
{
    None = 0,
    Quit = 1,
    QuitModule = 2,
    RenterSociaty = 3,
    ShowRank = 4,
    ShowManage = 5,
    ShowMsgBoard = 6,
    ShowCouncil = 7,
    ShowMall = 8,
    ShowMap = 9,
    ShowGoddess = 10,
    ClickDefaultRank = 11,
    ClickDefaultSearch = 12,
    ClickDefaultCreate = 13,
    ShowSociatyDetail = 14,
    RefreshRecommend = 15,
    ApplySociaty = 16,
    SearchSociaty = 17,
    DesignBadge = 18,
    SaveBadge = 19,
    CreateSociaty = 20,
    QuitDefault = 21,
    ClickMemberItem = 22,
    ClickApplyItem = 23,
    ProcApply = 24,
    ChangePosition = 25,
    ShowCollocation = 26,
    SendMsg = 27,
    QuitSociaty = 28,
    DisbandSociaty = 29,
    AdjustSummary = 30,
    DailyTaskDataNtf = 31,
    RedPackageDataNtf = 32,
    SendRedPackageNtf = 33,
    SociatyBuildingUpgrade = 34,
}

/// <summary>
/// There is no None member, so PayItemInfoNtf is 0 and is also the default.
/// </summary>
public enum PayMsgs
{
    PayItemInfoNtf = 0,
    Pay = 1,
    PayCallBack = 2,
    DrawAccRecharge = 3,
    DrawAccRechargeCallBack = 4,
}

public enum PlutusCatMsgs
{
    RefreshPlutusCatUI = 0,
}

public enum UserInfoMsg
{
    ShowEmail = 0,
}

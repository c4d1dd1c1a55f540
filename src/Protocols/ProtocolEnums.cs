/*
 * Protocol enumerations for achievements, activities, statistics, diamond spending and earning,
 * connections, devices and results. AchieveState, DiamondConsumeWay, DiamondProductWay and
 * ECompetitionState all start at 1, and CommonConst holds only -1. A field of any of these types
 * that was never assigned holds 0, which names no member.
 */
namespace Protocols
{
    /// <summary>
    /// The states rise from Locked 1 to Finished 4 in order.
    /// </summary>
    public enum AchieveState
    {
        Locked = 1,
        Running = 2,
        Reached = 3,
        Finished = 4,
    }

    /// <summary>
    /// The values run from 0 to 25 with no gaps, and ActivityTitle is the default.
    /// </summary>
    public enum ActivityType
    {
        ActivityTitle = 0,
        SevenDayLogin = 1,
        GradeUpGift = 2,
        LevelReward = 3,
        OnlineReward = 4,
        VipGiftBag = 5,
        FirstRecharge = 6,
        AccRecharge = 7,
        DailySignInReward = 8,
        DailyQuest = 9,
        MiniRecharge = 10,
        AccConsume = 11,
        DoubleReturn = 12,
        PlutusCat = 13,
        MonthCard = 14,
        TreasureBoxDiscount = 15,
        RedPacket = 16,
        LevelFallExchange = 17,
        LevelTimesReward = 18,
        SelectClothes = 19,
        DailyPay = 20,
        FacebookFansGroup = 21,
        FacebookTribeGrid = 22,
        FacebookInvite = 23,
        FullServerActive = 24,
        RandomGiftBag = 25,
    }

    /// <summary>
    /// The three Open entries at 1–3 and their Close counterparts at 4–6 are in the same order, so
    /// each Close is its Open plus 3: OpenBackgroundMusic 1 pairs with CloseBackgroundMusic 4.
    /// </summary>
    public enum AllStatistics
    {
        Null = 0,
        OpenBackgroundMusic = 1,
        OpenGameSoundEffect = 2,
        OpenRoleStroke = 3,
        CloseBackgroundMusic = 4,
        CloseGameSoundEffect = 5,
        CloseRoleStroke = 6,
        ExitGame = 7,
        EnterDress = 8,
        EnterPK = 9,
        StartPK = 10,
        ExitPk = 11,
        ExitScenario = 12,
        ExitBoyFriend = 13,
        StartDating = 14,
        ExitDating = 15,
        StartBoyFriend = 16,
        StartScenario = 17,
        ExitLevel = 18,
        PKSkip = 19,
        OpenSubtitle = 20,
        CloseSubtitle = 21,
        ScenarioTile = 22,
        PkTile = 23,
        DressTile = 24,
        ClickManufacture = 25,
        ClickMake = 26,
        ClickDye = 27,
        ClickEvolve = 28,
        ClickTreasureBox = 29,
        ClickDaysTask = 30,
        ClickAchievement = 31,
        CloseVipEffect = 32,
        CloseFriendEffect = 33,
        CloseTreasureBoxEffect = 34,
    }

    public enum BuildingType
    {
        Statue = 0,
        Mall = 1,
    }

    public enum CollectionType
    {
        SuitCollection = 0,
        ClothesCollection = 1,
        LevelProgressCollection = 2,
    }

    /// <summary>
    /// This enum holds a single named constant, -1. default(CommonConst) is 0, not this member, so
    /// a freshly created field does not equal the invalid marker.
    /// </summary>
    public enum CommonConst
    {
        GateGroupCategoryInvalidValue = -1,
    }

    /// <summary>
    /// Each star member equals its own star count, so ThreeStar cast to int is 3; Null sits at 0.
    /// </summary>
    public enum DaysRankStar
    {
        Null = 0,
        OneStar = 1,
        TwoStar = 2,
        ThreeStar = 3,
        FourStar = 4,
        FiveStar = 5,
    }

    /// <summary>
    /// The values run from 1 to 26 with no gaps.
    /// </summary>
    public enum DiamondConsumeWay
    {
        BuyDress = 1,
        BuyItem = 2,
        BuyMaterial = 3,
        BuyLevelMiddleTips = 4,
        BuyLevelHignTips = 5,
        BuyPkTimes = 6,
        BuyMainPrincessLevel = 7,
        BuyBranchMaidenLevel = 8,
        BuyBranchPrincessLevel = 9,
        BuyGold = 10,
        BuyStamina = 11,
        /// <summary>
        /// The single and ten-draw members sit next to each other: 12 and 13 for the treasure box,
        /// and 14 and 15 for the dream draws.
        /// </summary>
        TreasureBox1Draw = 12,
        TreasureBox10Draw = 13,
        PrincessDream1Draw = 14,
        PrincessDream10Draw = 15,
        BuySelectClothesCount = 16,
        RefreshTaoMall = 17,
        BuyGuildLevelCount = 18,
        RefreshGuildTaskList = 19,
        CreateGuild = 20,
        GuildDonate = 21,
        GuildPray = 22,
        GuildRedPacket = 23,
        RefreshMysteryStore = 24,
        MysteryStorePurchase = 25,
        AddSignin = 26,
    }

    /// <summary>
    /// The values run from 1 to 31 with no gaps.
    /// </summary>
    public enum DiamondProductWay
    {
        PassPkReward = 1,
        PkRankingReward = 2,
        PkTitleReward = 3,
        SignInReward = 4,
        DaysTaskReward = 5,
        AchievementReward = 6,
        AccConsumeReward = 7,
        AccRechargeReward = 8,
        FirstRechargeDouble = 9,
        FirstRechargeGift = 10,
        GradeUpGift = 11,
        PassLevelGift = 12,
        MonthCard = 13,
        PlutusCat = 14,
        RedPacket = 15,
        VipGradeGift = 16,
        NoviceGuideReward = 17,
        GuildLevelReward = 18,
        GuildMapReward = 19,
        GuildTaskReward = 20,
        GuildDaysRankReward = 21,
        GuildDaysTopRankReward = 22,
        GuildRedPacket = 23,
        GuildStatueUp = 24,
        GuildMallUp = 25,
        GuildMemberReward = 26,
        SuitReward = 27,
        Recharge = 28,
        SelectClothes = 29,
        MailReward = 30,
        FacebookInvate = 31,
    }

    /// <summary>
    /// Active is 0, so an unset reason reads as Active.
    /// </summary>
    public enum DisconnReason
    {
        Active = 0,
        Passive = 1,
        Exception = 2,
    }

    public enum EBoyFriendWorkState
    {
        Idle = 0,
        Busy = 1,
        Incoming = 2,
    }

    /// <summary>
    /// Max equals the number of work types before it, since they take 0, 1 and 2 and Max is 3. It
    /// can therefore size an array or end a loop that visits each type once.
    /// </summary>
    public enum EBoyFriendWorkType
    {
        purchaseGoods = 0,
        selectCloth = 1,
        authenticateJewelry = 2,
        Max = 3,
    }

    public enum ECompetitionState
    {
        CompetitionStart = 1,
        CompetitionEnd = 2,
        LoadCurrentSeasonData = 3,
        SendSeasonReward = 4,
        SendThemeReward = 5,
        SendBothReward = 6,
    }

    /// <summary>
    /// None is 0, and the device kinds take 1–5.
    /// </summary>
    public enum EDeviceOS
    {
        None = 0,
        PC = 1,
        MAC = 2,
        Android = 3,
        IOS = 4,
        WP = 5,
    }

    /// <summary>
    /// Disable is 0, so an unset state reads as Disable.
    /// </summary>
    public enum EDrawState
    {
        Disable = 0,
        Enable = 1,
        HasDraw = 2,
    }

    public enum EDressTipsType
    {
        Fuzzy = 0,
        Primary = 1,
        Advanced = 2,
    }

    /// <summary>
    /// Results rise in quality from failed 0 to superSuccess 3, and failed is the default.
    /// </summary>
    public enum EEvolveResult
    {
        failed = 0,
        success = 1,
        bigSuccess = 2,
        superSuccess = 3,
    }
}

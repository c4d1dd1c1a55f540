/*
 * Declares the enumerations shared across the Protocols namespace, two small protobuf-net structs
 * and a logging interface. Most enums number their members implicitly from zero in declaration
 * order. Others assign explicit values, some with gaps, duplicates or hexadecimal literals.
 * PraiseReward and RoleInfo4ClientChosen are protobuf-net contracts whose fields are identified on
 * the wire by their ProtoMember tags. IProtoLogger takes its severity from ProtoLoggerLevel.
 */
namespace Protocols
{
    /// <summary>
    /// Members without initializers are numbered from zero in declaration order, so Null is 0 and
    /// ElectionPrase is 7. Inserting a member anywhere but the end shifts the value of every member
    /// after it, which matters wherever these values are stored or sent as integers.
    /// </summary>
    public enum EFSReachType
    {
        Null,
        Login,
        Share,
        CompleteLevel,
        GuildTask,
        SocialAnswer,
        CompPK,
        ElectionPrase
    }

    /// <summary>
    /// MallPurchase is 0 and is therefore also what default(EGetItemWay) yields; the last member,
    /// FullServerActivity, is 37.
    /// </summary>
    public enum EGetItemWay
    {
        MallPurchase,
        ScenarioLevelReward,
        GuildLevelReward,
        PkReward,
        PkMallPurchase,
        TreasureBoxReward,
        TreasureBoxMall,
        Make,
        Dye,
        Evolve,
        Resolve,
        DaysTaskReward,
        AchievementReward,
        SigninReward,
        AccLoginReward,
        AccConsumeReward,
        AccRechargeReward,
        LevelFallExchange,
        ActivityPassLevel,
        SelectClothesExchange,
        ActivitySelectClothes,
        VipGradeGift,
        GuildTaoMallExchange,
        GuildJeanMallExchange,
        GuildLevelExchange,
        GuildTask,
        GuildMemberReward,
        GuildStatueUpReward,
        GuildMallUpReward,
        SuitReachedReward,
        MysteryStorePurchase,
        MailReward,
        NoviceGuideReward,
        ShareReward,
        FacebookInvate,
        OpenGiftPack,
        ActivityRandomGiftBag,
        FullServerActivity
    }

    /// <summary>
    /// SunStone, MoonStone and StarStone are 1, 2 and 3 here but 11, 12 and 13 in RewardType, so
    /// converting between the two enums through their integer values lands on different members.
    /// </summary>
    public enum EGuideLevelTokenType
    {
        Null,
        SunStone,
        MoonStone,
        StarStone
    }

    public enum EGuildOpType
    {
        Null,
        CreateGuild,
        QuitGuild,
        JoinGuild,
        RemovedFromGuild,
        ExpGuildLevel,
        BuyPassLevelTime,
        CompeleteGuildTask,
        PayRefreshGuildTask,
        ClearStatueFree,
        ClearStatueGold,
        ClearStatueDiamond,
        BuyPrayTimes,
        PayRefreshTaoMall,
        RefreshTaoMallFree,
        GetScoreRankReward,
        MallDonateStone,
        StatueDonateStone,
        JeanMallExchange
    }

    /// <summary>
    /// All takes 0 and the ten styles after it take 1 through 10.
    /// </summary>
    public enum EItemNomarlStyle
    {
        All,
        Gorgeous,
        Simple,
        Grace,
        Lively,
        Mature,
        Lovely,
        Sexy,
        Purity,
        Cooler,
        Warm
    }

    public enum ELoveNoteType
    {
        None,
        Gift,
        Archive,
        Ability
    }

    public enum EMallAction
    {
        None,
        Buy,
        PlayerGive,
        AskFor,
        SystemGive,
        OpenMall,
        CloseMall,
        PutOnGoods,
        PullOffGoods,
        ObtainItem
    }

    /// <summary>
    /// No member is 0, yet default(EMallType) and an unset enum field are 0, so code reading one of
    /// these must handle a value outside the named members. The same holds for the other enums here
    /// whose first member is 1.
    /// </summary>
    public enum EMallType
    {
        PKMall = 1,
        Mall = 2
    }

    /// <summary>
    /// Values are explicit and run 0 through 25 without gaps, then jump to 503 for the last member,
    /// so this enum cannot be treated as a dense range for array indexing or counting.
    /// </summary>
    public enum EPID
    {
        Internal = 0,
        SimulateSDK = 1,
        DDianle = 2,
        Xunlei = 3,
        Oppo = 4,
        Xiaomi = 5,
        Vivo = 6,
        Baidu = 7,
        Ali = 8,
        Qihu = 9,
        QQ = 10,
        Weixin = 11,
        HuaWei = 12,
        Downjoy = 13,
        Amigo = 14,
        Lenovo = 15,
        Ios = 16,
        Anzhi = 17,
        Coolpad = 18,
        AppChina = 19,
        M4399 = 20,
        Meizu = 21,
        Wandoujia = 22,
        Penyouwan = 23,
        Letv = 24,
        Guopan = 25,
        INDONESIA_YY = 503
    }

    public enum EPassLevelCount
    {
        One = 1,
        Other = 2
    }

    /// <summary>
    /// NULL (0) and MAX (3) bracket the two real types, so a check such as value &gt; NULL
    /// &amp;&amp; value &lt; MAX accepts exactly Normal and Quickly.
    /// </summary>
    public enum EPassLevelType
    {
        NULL,
        Normal,
        Quickly,
        MAX
    }

    public enum EPlayerInfoType
    {
        None,
        Attr
    }

    /// <summary>
    /// Diamond and SelectionToken share the value 2, so a value of 2 cannot tell them apart.
    /// Enum.ToString returns only one of the two names, and a switch cannot list both as separate
    /// case labels. Flower is 3.
    /// </summary>
    public enum EPraiseRewardType
    {
        Gold = 1,
        Diamond = 2,
        SelectionToken = 2,
        Flower = 3
    }

    public enum ERedPacketOpType
    {
        Get = 1,
        Open = 2
    }

    public enum ERedPacketType
    {
        DirectDraw = 1,
        DoubleDraw = 2
    }

    public enum ERequiredSpecialStyleCount
    {
        SpecialStyleOne = 1,
        SpecialStyleTwo = 2
    }

    public enum ERewardOrder
    {
        Null,
        First,
        Second,
        All
    }

    public enum ERewardState
    {
        Locked,
        Available,
        Closed
    }

    public enum ESettlementType
    {
        Instant = 1,
        ShoppingCart = 2
    }

    public enum ESex
    {
        None,
        Male,
        Female
    }

    public enum ESignInRewardState
    {
        None,
        Undrawed,
        Drawed
    }

    /// <summary>
    /// ETT_MAX is 15, one past the last system, Guild (14), so a loop from Make (1) while below
    /// ETT_MAX visits all fourteen systems.
    /// </summary>
    public enum ESystemType
    {
        Make = 1,
        Dye = 2,
        Evolve = 3,
        Bless = 4,
        Compound = 5,
        Boyfriend = 6,
        Pk = 7,
        SelectionCompetition = 8,
        Vip = 9,
        Friend = 10,
        TreasureBox = 11,
        DaysTask = 12,
        Achievement = 13,
        Guild = 14,
        ETT_MAX = 15
    }

    /// <summary>
    /// The single and ten-draw variants take 1 to 6. 0x65, 0x66 and 0x67 are 101, 102 and 103,
    /// which places the three Free members in a separate range from the rest.
    /// </summary>
    public enum ETreasureBoxType
    {
        ClickTreasureBox = 0,
        GoldPay1 = 1,
        GoldPay10 = 2,
        DiamondPay1 = 3,
        DiamondPay10 = 4,
        PrincessDream1 = 5,
        PrincessDream10 = 6,
        GoldFree = 0x65,
        DiamondFree = 0x66,
        PrincessDreamFree = 0x67
    }

    public enum ExpandType
    {
        AddLimitedChance
    }

    /// <summary>
    /// Stages run 1 to 5 in declaration order, so default(FavorStage) is 0 and matches no stage.
    /// </summary>
    public enum FavorStage
    {
        Acquaintance = 1,
        Heartthrob = 2,
        EyeToEye = 3,
        HandInHand = 4,
        AllLifeTogether = 5
    }

    public enum FirstRechargeGiftStatus
    {
        Invailable,
        Available,
        Acceptable,
        Closed
    }

    /// <summary>
    /// Platform is 3, and the five reserved members take 4 through 8.
    /// </summary>
    public enum GateGroupCategory
    {
        Line,
        Zone,
        City,
        Platform,
        Reserverd2,
        Reserverd3,
        Reserverd4,
        Reserverd5,
        Reserverd6
    }

    public enum GiftPackType
    {
        Null,
        RandomGift,
        FixedGift
    }

    public enum GoldConsumeWay
    {
        BuyDress = 1,
        BuyItem = 2,
        BuyMaterial = 3,
        BuyLevelTips = 4,
        ManufactureMake = 5,
        ManufactureDye = 6,
        ManufactureEvolve = 7,
        TreasureBox1Draw = 8,
        TreasureBox10Draw = 9,
        CreateGuild = 10,
        GuildDonate = 11,
        GuildPray = 12,
        MysteryStorePurchase = 13
    }

    /// <summary>
    /// Decimal and hexadecimal literals are mixed: 0x10 through 0x13 are 16 to 19,
    /// GuildDaysTopRankReward is written as 20, and 0x15 through 0x1b are 21 to 27. The values
    /// therefore run without a gap from 1 to 27.
    /// </summary>
    public enum GoldProductWay
    {
        PassLevelReward = 1,
        PassPkReward = 2,
        PkRankingReward = 3,
        SignInReward = 4,
        ExchangeFromDiamond = 5,
        AchievementReward = 6,
        AccConsumeReward = 7,
        AccRechargeReward = 8,
        PkTitleReward = 9,
        FirstRechargeGift = 10,
        GradeUpGift = 11,
        PassLevelGift = 12,
        VipGradeGift = 13,
        NoviceGuideReward = 14,
        DaysTaskReward = 15,
        GuildLevelReward = 0x10,
        GuildMapReward = 0x11,
        GuildTaskReward = 0x12,
        GuildDaysRankReward = 0x13,
        GuildDaysTopRankReward = 20,
        GuildStatueUp = 0x15,
        GuildMallUp = 0x16,
        GuildMemberReward = 0x17,
        SuitReward = 0x18,
        SelectClothes = 0x19,
        MailReward = 0x1a,
        FacebookInvate = 0x1b
    }

    public enum GuildMapRewardType
    {
        Null,
        Map,
        Level
    }

    public enum GuildOpType
    {
        PassLevel = 1,
        Task = 2,
        GodPicture = 3,
        DonateStone = 4,
        GiveRedPacket = 5,
        Pray = 6
    }

    /// <summary>
    /// President is 0 and None comes last at 4, so default(GuildPosition) is President rather than
    /// None. Code that needs no position must assign None explicitly.
    /// </summary>
    public enum GuildPosition
    {
        President,
        Vp,
        Elite,
        Member,
        None
    }

    public enum GuildQuitReason
    {
        Kick,
        Disband
    }

    /// <summary>
    /// Both methods take a ProtoLoggerLevel and a params array, so callers may pass zero or more
    /// trailing arguments after msg. LogModle also takes a module name string ahead of the message.
    /// </summary>
    public interface IProtoLogger
    {
        void Log(ProtoLoggerLevel level, string msg, params object[] args);
        void LogModle(ProtoLoggerLevel level, string modleName, string msg, params object[] args);
    }

    public enum ItemSpecialStyle
    {
        Null,
        Daily,
        Home,
        Pajamas,
        Bathrobe,
        Motion,
        Ladies,
        Nightclub,
        Swimwear,
        Raincoat,
        Neutral,
        England,
        Lolita,
        Gothic,
        HipHop,
        Punk,
        AvantGarde,
        Countryside,
        MoriGirl,
        FullDress,
        EveningDress,
        Court,
        WeddingDress,
        Goddess,
        Antiquity,
        Modern,
        Hanfu,
        DaTang,
        QingDress,
        Republic,
        Cheongsam,
        Uniform,
        School,
        OL,
        Soldier,
        AngelInWhite,
        NationalCharacteristics,
        NationalImprovement,
        Bohemia,
        NorthernEurope,
        WestCowboy,
        Korea,
        JapaneseStyle,
        COS,
        FairyTale,
        Maid,
        Fantasy,
        Assassin,
        Fruits,
        Animal,
        Floral,
        Geometry,
        Wave,
        Denim
    }

    public enum KickReason
    {
        ServerKick,
        AccountDuplicate
    }

    /// <summary>
    /// NotExist is 0, so an unset value reads as a level that does not exist; the three states
    /// after it are 1 to 3 in declaration order.
    /// </summary>
    public enum LevelProgressState
    {
        NotExist,
        NotPass,
        Pass,
        AwardCollected
    }

    /// <summary>
    /// Backed by byte, so every value must fit in 0 to 255. Broadcast sits apart at 100, away from
    /// the consecutive values 0 to 3.
    /// </summary>
    public enum MailBodyItemTypes : byte
    {
        None = 0,
        Normal = 1,
        System = 2,
        Announcement = 3,
        Broadcast = 100
    }

    public enum MessageType
    {
        System,
        Player
    }

    public enum MiniGameType
    {
        MallPicky = 1,
        CinemaMatchy = 2,
        CandyCatchy = 3
    }

    public enum ModuleName
    {
        Login,
        ActiveUserGrade,
        Remain,
        Scenario,
        ScenarioScoreGrade,
        ScenarioUserGrade,
        ScenarioBranchLevel,
        BoyFriend,
        BoyFriendDating,
        BoyFriendSendGift,
        BoyFriendUserGrade,
        CGPictureUnlockCount,
        PK,
        PKUserGrade,
        EachSkillUserGrade,
        Dress,
        DressUserGrade,
        DressItemUseCount,
        MallItemSaleCount,
        MallItemIncome,
        MallItemBuyUserCount,
        NotSaleItemGrantCount,
        GameCurrency,
        RechargeAndConsume,
        PrincessLevelGrade,
        MaidenLevelGrade,
        PKIntegralAndGrade,
        PKMall,
        Manufacture,
        ManufactureUserGrade,
        ManufactureProductItem,
        SevenDayLogin,
        Character,
        DaysTask,
        Money,
        OnlineReward,
        Signin,
        ItemTypeCollection,
        ItemRegionCount,
        PKSeason,
        NoviceGuide,
        LoseUserGrade,
        SuitCollection,
        TreasureBox,
        Recharge,
        AccRecharge,
        AccConsume,
        VipGrade,
        Vip,
        Achievement,
        Friend,
        SuitInfo,
        TreasureBoxMall,
        RedPacket,
        PlutusCat,
        GradeUpGift,
        PassLevelGift,
        ActivityExchange,
        ActivityExchangeMall,
        GameSet,
        SelectClothes,
        SelectClothesMall,
        ContinueRecharge,
        NewRechargeGift,
        Guild,
        GuildLevel,
        GuildRedPacket,
        GuildPassLevel,
        GuildMallGrade,
        GuildStatueGrade,
        JeanMallExchange,
        GuildLevelExchange,
        AccConsumeGift,
        GoldProduct,
        GoldConsume,
        DiamondProduct,
        DiamondConsume
    }

    public enum MonthCardUpdateType
    {
        Get = 1,
        GetAndAvailable = 2,
        GiftAvailable = 3,
        GiftClosed = 4,
        Close = 5
    }

    public enum NoviceSystem
    {
        None,
        ForceGuide,
        Quest,
        ScenarioBranch,
        ScenarioPrincess,
        Manufacture,
        Coloration,
        Evolution,
        Match
    }

    public enum PKGoodsType
    {
        Clothes,
        Items
    }

    /// <summary>
    /// protobuf-net identifies each field by its ProtoMember tag rather than its name. Renaming a
    /// field keeps the wire format, but changing a tag number breaks reading of data written with
    /// the old tag. As a struct it is copied on assignment, so changing a field on a copy leaves
    /// the source untouched.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public struct PraiseReward
    {
        /// <summary>
        /// The enum is written as its integer value, so with Diamond and SelectionToken both 2 a
        /// reader cannot tell which one was meant.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public EPraiseRewardType type;
        [ProtoBuf.ProtoMember(2)]
        public int Count;
        [ProtoBuf.ProtoMember(3)]
        public int FlowerId;
    }

    /// <summary>
    /// Levels count up from Debug (0) to Fatal (4), so a threshold check such as level &gt;= Warn
    /// keeps Warn, Error and Fatal.
    /// </summary>
    public enum ProtoLoggerLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    public enum QueryPlayerRange
    {
        NotInAnyScene,
        InLobby,
        All
    }

    public enum QuestState
    {
        Running,
        Reach,
        Finish
    }

    /// <summary>
    /// Members before None count up from Gold (0) to Crown (16), and None is explicitly -1. Because
    /// default(RewardType) is 0, an unset value reads as Gold rather than None.
    /// </summary>
    public enum RewardType
    {
        Gold,
        Diamond,
        Item,
        Exp,
        PKPoint,
        Stamina,
        FourClove,
        FourCloveFragment,
        SelectionToken,
        Grade,
        GuildToken,
        SunStone,
        MoonStone,
        StarStone,
        GuildStone,
        FashionMedal,
        Crown,
        None = -1
    }

    /// <summary>
    /// Follows the same tag rules as PraiseReward: tag 1 holds the unsigned 64-bit role identifier
    /// and tag 2 the name.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public struct RoleInfo4ClientChosen
    {
        [ProtoBuf.ProtoMember(1)]
        public ulong roleID;
        [ProtoBuf.ProtoMember(2)]
        public string roleName;
    }

    /// <summary>
    /// Null is 0 and the grades climb F=1, C=2, B=3, A=4, S=5, so a numeric comparison such as
    /// grade &gt;= ScoreGrade.B accepts B, A and S.
    /// </summary>
    public enum ScoreGrade
    {
        Null,
        F,
        C,
        B,
        A,
        S
    }

    /// <summary>
    /// Null (0) and Max (4) bracket the three dress positions, which take 1 to 3.
    /// </summary>
    public enum SharePosition
    {
        Null,
        FreeDress,
        ScenarioDress,
        PKDress,
        Max
    }

    /// <summary>
    /// MAX is 3, equal to the number of targets before it, since Qzone starts at 0.
    /// </summary>
    public enum ShareTarget
    {
        Qzone,
        Weibo,
        Moments,
        MAX
    }

    /// <summary>
    /// Members are lowercase and numbered 0 to 3. Here locked is 0, while in StateInBoyFriend it is
    /// 1 because waiting takes 0 there.
    /// </summary>
    public enum State
    {
        locked,
        unlocked,
        passedlevels,
        passed
    }

    public enum StateInBoyFriend
    {
        waiting,
        locked,
        unlock,
        pass
    }
}

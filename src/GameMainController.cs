/*
 * Acts as the single game controller that connects server protocols to local data stores and
 * drives the player's entry into the game. Start registers every global protocol handler.
 * EnterGame then sends the startup requests and starts WaitingForNecessaryDatas, which polls
 * necessaryRspProtos until the suit, map, competition mall and guide responses have each removed
 * their id. It then builds the main actor from the order made when the role login notification
 * arrived, and opens the hall. Player attributes flow from protocol notifications into
 * mainActorAttr and go out as update events that both this class and the actor handle. Reset and
 * ClearDatas undo this state before a return to login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RoleCreation;
using Protocols;
using System.Net.NetworkInformation;
using System;
using OtomeVipData;
using System.Text.RegularExpressions;
using System.Linq;
using AssetManage;

/// <summary>
/// Awake stores the object in Instance, which ResetPlayerActorClothes2Free reads as well.
/// </summary>
public class GameMainController : NetworkBehaviour
{
    public bool StandaloneMode = false;
    public static GameMainController Instance;

    private ScenarioInfo scenarioInfo;
	private GameState gameState;
    
    public string FontName = "fashionfont";

    public string CharName = "XXX";    
    public string Account = string.Empty;

    public string LeshiLoginInfo;

    public static string RoleName = "XXX";

    #region XmlDataStore
	/*********基于UI系统的数据统予管理(已过时, 改变UI类型后无效, 应通过UIDataXery获取引用)*************/

	private Dictionary<UIEffectType, GameObject> effects = new Dictionary<UIEffectType, GameObject>();

    #endregion

    /// <summary>
    /// Protocol ids of the responses that must arrive before the main actor is created. EnterGame
    /// creates the set, and OnSuitListRsp, OnMapListRsp, OnMallListRsp and OnGuideInfoRsp each call
    /// Remove on it when their response arrives.
    /// </summary>
    private HashSet<ProtoID> necessaryRspProtos;

    private GameObject mainPlayer;

    protected RoleManager mRoleManager;
    Actor mainActor;
    protected CharacterOrder mainActorOrder;
	
	PlayerAttribute mainActorAttr;
	
	/// <summary>
	/// Zero means no scenario has been entered yet. EnterScenario sets both ids, and the
	/// CurrentMapID and CurrentLevelID getters fall back to configured constants while they are
	/// zero.
	/// </summary>
	private int m_currentmapid = 0;
	private int m_currentLevelid = 0;
    /// <summary>
    /// 背包道具更新信息缓存
    /// </summary>
    EventTag bagUpdateInfo;
    GlobalProtoHandler protoHandlers;
    /// <summary>
    /// 系统解锁条件
    /// </summary>
    Dictionary<ESystemType, SystemUnlockConditionStruct> systemUnlockConditions = new Dictionary<ESystemType, SystemUnlockConditionStruct>();
    /// <summary>
    /// 用于检测玩家的更新标志(显示或者隐藏角色等级升级表示符),当检测了才隐藏标志
    /// </summary>
    Dictionary<string, bool> levelUpgradeInfos = new Dictionary<string, bool>();
    /// <summary>
    /// 用于检测玩家的更新标志(显示或者隐藏某个子系统的“新”标志，检测到一次隐藏一次),检测之后隐藏标志
    /// </summary>
    Dictionary<string, bool> newDaysInfo = new Dictionary<string, bool>();
    /// <summary>
    /// 用于和道具在包裹中的新显示做绑定的道具id信息
    /// </summary>
    public List<int> UpdateItemIdList = new List<int>();

    /// <summary>
    /// Unscaled time at which EnterGame finished sending the startup requests.
    /// WaitingForNecessaryDatas measures its 40-second timeout from this value, so a changed time
    /// scale does not stretch or shrink the wait.
    /// </summary>
    float enterGameTime;

    #region 游戏状态控制
    /// <summary>
    /// 系统解锁条件数据
    /// </summary>
    public Dictionary<ESystemType, SystemUnlockConditionStruct> SystemUnlockData
    {
        get { return systemUnlockConditions; }
        set { systemUnlockConditions = value; }
    }

    public PackageNetData GetPackageNetData
    {
        // Fetched from NetDataManager on every read rather than cached in this class, so it
        // follows NetDataManager.Reset.
        get { return NetDataManager.GetNetDatas<PackageNetData>(NetDataType.Package); }
    }

	/// <summary>
	/// Only GetCurrentScene, SetCurrentScene and ClearDatas read or write this; the ShowScene calls
	/// in this class leave it unchanged.
	/// </summary>
	GameScene m_CurScene = GameScene.ThirdLogin;
	
    /// <summary>
    /// 巅峰公主关解锁状态
    /// </summary>
    public bool IsCanEnterPrincessLevel
    {
        get
        {
            // The level id comes from the UnlockPrincessLevel constant. A missing level counts as
            // locked, and any state that compares at or after passed counts as unlocked.
            OtomeLevel level = GlobalNetworkDB.Instance.GetOtomeLevelData(ConstValueDB.Instance.GetConstByKey("UnlockPrincessLevel"));

            if (level != null && level.LevelState >= Protocols.State.passed)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// 主角引用
    /// </summary>
    public Actor MainActor
    {
        get { return mainActor; }
        set { mainActor = value; }
    }

    /// <summary>
    /// 对方对手的名称
    /// </summary>
    public string MatchOpponentName { get; set; }

    /// <summary>
    /// 当前VIP特权信息
    /// </summary>
    public VipPrivilegeData NowVipPrivilegeData
    {
        get
        {
            // Reads mainActorAttr directly, so the role login notification must have been handled
            // first. The VIP grade is used as the privilege record id.
            int id = mainActorAttr.VIPGrade;

            return SingletonVirtualDataBase<VipInfoDB>.Instance.GetVipPrivilegeData(id);
        }
    }
    /// <summary>
    /// 玩家的基础属性
    /// </summary>
    public PlayerAttribute MainActorAttr
    {
        get
        {
            return mainActorAttr;
        }
    }
    
    /// <summary>
    /// 当前玩法的难度类型
    /// </summary>
    public EDifficulty CurScenarioDifficulty { get; set; }

    /// <summary>
    /// 当前剧情场景的角色
    /// </summary>
    public int CurScenarioCharacter { get; set; }

    /// <summary>
    /// 当前社交场景的角色
    /// </summary>
    public int CurSocityCharacter { get; set; }

    /// <summary>
    /// 角色Id
    /// </summary>
    public ulong RoleId
    {
        get
        {
            // An empty or non-numeric RoleId in UserInfo makes TryParse fail, and the property
            // then returns 0.
            ulong ret = 0;
            ulong.TryParse(this.UserInfo.RoleId, out ret);
            return ret;
        }
    }

    #endregion

    #region 游戏逻辑层

    /// <summary>
    /// While m_currentmapid is 0, the id is derived on every read and not stored. A PassLevelId of
    /// 0 gives the FirstMapId constant; otherwise the result is the chapter of the passed level (a
    /// level whose ChapterId is 12 gives 12). MainActor must already exist.
    /// </summary>
    public int CurrentMapID
    {
        get
        {
            // if m_currentId is empty, get data in net .
            if (m_currentmapid == 0)
            {
                int LevelId = MainActor.RoleAttribute.PassLevelId;

                /// <summary>
                /// if MainActor.RoleAttribute.PassLevelId == 0 , there isn't enter the level , in first prologue level
                /// else , come from the mainActor.RoleAttrbute.PassLevelId 
                /// </summary>
                if(LevelId == 0)
                {
                    return ConstValueDB.Instance.GetConstByKey("FirstMapId");
                }
                else
                {
                    return SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(LevelId).ChapterId;
                }
            }

            return m_currentmapid;
        }
    }

    public int CurrentLevelID
    {
        get
        {
            // Unlike the map id, this default is stored, so the difficulty in effect at the first
            // read decides it. High picks FirstPrincessLevelId and every other difficulty picks
            // FirstGirlLevelId; the value stays until EnterScenario overwrites it.
            if (m_currentLevelid == 0)
            {
                m_currentLevelid = this.CurScenarioDifficulty != EDifficulty.High ?
                                        ConstValueDB.Instance.GetConstByKey("FirstGirlLevelId") : ConstValueDB.Instance.GetConstByKey("FirstPrincessLevelId");
            }
            return m_currentLevelid;
        }
    }

    /// <summary>
    /// Tears down session state across the role, scene, event, message and net data managers. Its
    /// ClearDatas call stops this object's coroutines, so a pending WaitingForNecessaryDatas does
    /// not go on to create the role.
    /// </summary>
    public void Reset()
    {
        RoleManager.Instance.Clear();
        SceneManager.ClearDatas();
        EventController.Instance.EventSystem.ClearAllHandler();
        ClearDatas();
        
        NoviceMgr.Destroy();

		// remove messager listener.
		Messenger<MsgActivity>.CleanEvents ();
		Messenger<MsgScenario>.CleanEvents ();
        Messenger<MsgNovice>.CleanEvents();
        // 释放buff决定加载的收集的内存
        SpecialObjManager.ClearUnsavedObjects();

        NetDataMgr.Clear();
        NetDataManager.Reset();
        LoadingManager.Instance.ForceHide(LoadingManager.Instance.CurLoadingType);

        // Pairs with the Listen call in EnterGame, so a later EnterGame does not add a second
        // ShowActivity listener.
        Messenger<MsgActivity>.RemoveListener<ShowActivityType, int>(MsgActivity.ShowTargetActivity, ShowActivity);
    }

    public void OnMessageLogout(string arg)
    {
        Logger.Log("[Third] OnMessageLogout called.");
        // The logout request reuses the platform type from the stored relogin request, so nothing
        // is sent when there is none. The reply is handled by OnUserLogoutRsp.
        if (NetworkLogic.ReloginReq == null)
        {
            Logger.LogWarning("NetworkLogic.ReloginReq is null.");
            return;
        }
        
        UserLogoutReq req = new UserLogoutReq();

        req.Platform = NetworkLogic.ReloginReq.platformType;

        NetworkLogic.SendProto(req, needRsp: true);
    }

    #region UI Effect

    /// <summary>
    /// 得到指定类型的Ui特效
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public GameObject GetUIEffectByType(UIEffectType type)
    {
        GameObject GoEffect = null;

        // TryGetValue leaves GoEffect null for an unregistered type, so callers get null instead
        // of an exception.
        effects.TryGetValue(type, out GoEffect);

        return GoEffect;
    }

    /// <summary>
    /// 注册UI效果
    /// </summary>
    /// <param name="type"></param>
    public void AddUIEffect(UIEffectType type, GameObject go)
    {
        // A second registration for the same type replaces the earlier object instead of throwing
        // on Add.
        if (effects.ContainsKey(type))
        {
            effects[type] = go;
            return;
        }
            
        effects.Add(type, go);
    }

    #endregion

    public GameState CurGameState
    {
        get { return gameState; }
        set { gameState = value; }
    }

    void Awake()
    {
        // Set in Awake, so the controller is reachable through Instance before any Start method
        // runs.
        Instance = this;

		SpecialObjManager.DontDestroyOnLoad(this.gameObject, true);

        // Asks Unity to run the whole game at 30 frames per second.
        Application.targetFrameRate = 30;
	}

    // Use this for initialization
    void Start()
    {
        // Registers every global protocol handler here. InitGlobalNetData then fills
        // boyFriendNetData, which OnBoyFriendWorkUpdateNtf and OnLoveNoteNtf dereference without a
        // null check.
        protoHandlers = new GlobalProtoHandler();
        RegGlobalNetRsp();

        mRoleManager = RoleManager.Instance;
		InitGlobalNetData ();

        // The bag item event keeps UpdateItemIdList current through OnBagItemUpdate; the returned
        // tag is kept in bagUpdateInfo.
        bagUpdateInfo = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventBagItemUpdateInfo>>(EventId.Event_BagItemUpdateUpdate, OnBagItemUpdate);
    }

    /// <summary>
    /// 道具更新，根据道具参数判断处理背包新显示标志
    /// </summary>
    /// <param name="updateInfo"></param>
    void OnBagItemUpdate(EventBagItemUpdateInfo updateInfo)
    {
        if (updateInfo == null)
        {
            return;
        }
        
        // A first-time gain adds the id once. Any later update for that id removes it, so the list
        // holds only items whose latest update was a first gain. For example, the first gain of
        // item 501 adds it, and the next update for 501 drops it.
        if (updateInfo.IsFirstGet)
        {
            if (!UpdateItemIdList.Contains(updateInfo.ItemId))
            {
                UpdateItemIdList.Add(updateInfo.ItemId);
            }
        }
        else
        {
            if (UpdateItemIdList.Contains(updateInfo.ItemId))
            {
                UpdateItemIdList.Remove(updateInfo.ItemId);
            }
        }
    }

    /// <summary>
    /// Maps each protocol id to its handler. The handlers for the suit list, map list, competition
    /// mall list and guide info responses also remove their id from necessaryRspProtos, which lets
    /// the startup wait finish.
    /// </summary>
    void RegGlobalNetRsp()
    {
        this.AddNetworkHandler(ProtoID.CMD_ITEM_UPDATE_NTF, OnItemUpdateNtf);
        this.AddNetworkHandler(ProtoID.CMD_LOGIN_ROLE_LOGIN_NTF, OnPlayerInfoNtf);
        this.AddNetworkHandler(ProtoID.CMD_PLAYER_ATTR_CLIENT_NTF, OnPlayerAttrUpdateNtf);//来自服务端的属性同步协议
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_UPDATELOVENOTE_NTF, OnLoveNoteNtf);

        this.AddNetworkHandler(ProtoID.CMD_SUIT_LIST_RSP, OnSuitListRsp);
        this.AddNetworkHandler(ProtoID.CMD_SUIT_UPDATE_NTF, OnSuitUpdateNtf);
        this.AddNetworkHandler(ProtoID.CMD_QUEST_LIST_NTF, OnQuestListNtf);

        this.AddNetworkHandler(ProtoID.CMD_BOYFRIEND_WORKUPDATE_NTF, OnBoyFriendWorkUpdateNtf);
        this.AddNetworkHandler(ProtoID.CMD_MAP_LIST_RSP, OnMapListRsp);
        this.AddNetworkHandler(ProtoID.CMD_COMPETITION_MALLLIST_RSP, OnMallListRsp);
        this.AddNetworkHandler(ProtoID.CMD_TREASUREBOX_MALLLIST_RSP, OnTreasureBoxMallListRsp);
        this.AddNetworkHandler(ProtoID.CMD_SYSTEMUNLOCK_UNLOCK_NTF, OnSystemUnlockNtf);

        //不需要弹出解锁提示时注销以下3行代码
        this.AddNetworkHandler(ProtoID.CMD_MAP_COLLECTIONREACHED_NTF, OnCollectionReachedNtf);
        this.AddNetworkHandler(ProtoID.CMD_MAP_UPDATE_NTF, OnMapUpdateNtf);
        this.AddNetworkHandler(ProtoID.CMD_LEVEL_UNLOCK_NTF, OnLevelItemNtf);
        this.AddNetworkHandler(ProtoID.CMD_LOGIN_SENDTIME_NTF, OnSendSystemTimeNtf);

        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_LIST_RSP, OnActivityListRSP);
        this.AddNetworkHandler(ProtoID.CMD_QUEST_LIST_RSP, OnQuestListRsp);
        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_SEVENDAYLOGIN_DETAIL_NTF, OnSevenDayLoginInfoNtf );
        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_VIP_DETAIL_NTF, OnActivityVipInfoNtf );
        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_LEVELREWARD_DETAIL_NTF, OnLevelRewardDetailNtf );
        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_GRADEUP_DETAIL_NTF, OnActivityGradeUpDetailNtf);
        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_ACCRECHARGEINFO_RSP, OnActivityAccRechargeInfoRsp);
        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_DAILYPAY_DETAIL_NTF, OnActivityDailyPayNtf);
        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_FIRSTRECHARGEINFO_RSP, OnActivityFirstRechargeInfoRsp);
        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_ACCCONSUMEINFO_RSP, OnActivityAccConsumeinfoRsp);
        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_PLUTUSCATINFO_RSP, OnActivityPlutusCatinfoRsp);
        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_MONTHCARDINFO_RSP, OnActivityMonthCardRsp);
        this.AddNetworkHandler(ProtoID.CMD_SIGNIN_GETREWARDINFO_RSP, DailySignInInfoRsp);
        this.AddNetworkHandler(ProtoID.CMD_NEWDAY_NTF, UpdateNewDayNtf);
        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_REDPACKETINFO_RSP, OnActivityRedPacketInfoRsp);
        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_LEVELFALLEXCHANGE_RSP, OnActivityLevelFallExchargeRsp);
        this.AddNetworkHandler(ProtoID.CMD_ACTIVITY_SELECTCLOTHES_INFO_RSP, OnActivitySelectClothesRsp);

        this.AddNetworkHandler(ProtoID.CMD_GUIDE_INFO_RSP, OnGuideInfoRsp);
        this.AddNetworkHandler(ProtoID.CMD_SUIT_STATEUPDATE_NTF,OnSuitStateUpdate);
        this.AddNetworkHandler(ProtoID.CMD_LOGIN_USERLOGOUT_RSP, OnUserLogoutRsp);
        //成就相关
        this.AddNetworkHandler(ProtoID.CMD_ACHIEVEMENT_UPDATE_NTF, OnAchievementUpdate);
        this.AddNetworkHandler(ProtoID.CMD_ACHIEVEMENT_GET_LIST_RSP, OnGetAchievementList);

        AddNetworkHandler(ProtoID.CMD_GM_UPLOADLOG_RSP, OnUploadLog);

        //修改名称
        AddNetworkHandler(ProtoID.CMD_CHANGE_NAME_RSP, OnChangeNameRsp);

        AddNetworkHandler(ProtoID.CMD_SYSTEM_ENABLE_RSP, OnSystemEnableRsp);
        // 社会
        AddNetworkHandler(ProtoID.CMD_GUILD_REDENVELOPE_NTF, this.OnGuildRedEnvelopeNtf);
        AddNetworkHandler(ProtoID.CMD_GUILD_GETMAPLIST_RSP, OnGuildMapListRsp);
        //接收评论的局部通知
        AddNetworkHandler(ProtoID.CMD_SYSTEM_EVALUATE_NTF, OnEvaluateNtf);
        AddNetworkHandler(ProtoID.CMD_GUILD_POST_NTF, OnGuildPostNtf);

        // 个人信息面板相关
        AddNetworkHandler(ProtoID.CMD_GET_SELF_BOARD_INFO_RSP, OnGetSelfBoardInfoRsp);
        //点击系统按钮
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_CLICK_BTN_RSP, OnClickActivityBtnSuccessRsp);

        //全服活动相关
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_FULLSERVER_INFO_RSP, OnFullServerInfoRsp);
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_RANDOM_GIFT_BAG_INFO_RSP, OnActivityRandomGiftBagInfoRsp);
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_DRAW_FULLSERVER_AWARD_CAND_DRAW_NTF, OnFullServerAwardCanDrawNtf);
        //分享内购相关
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_FBINVITEDETAIL_NTF, OnFacebookInviteDetailNtf);
    }

    

    void OnActivityDailyPayNtf(Protocol msgentry)
    {
        DailyPayDetailNtf info = NetworkLogic.ParseProtocol<DailyPayDetailNtf>(msgentry);
        if (info != null)
        {
            this.UpdateActivityItemData(info.id, info);
        }
    }

    void OnFullServerAwardCanDrawNtf(Protocol proto)
    {
        ActivityFullServerAwardCanDrawNtf ntf = NetworkLogic.ParseProtocol<ActivityFullServerAwardCanDrawNtf>(proto);
        if (ntf == null)
        {
            return;
        }
        UpdateActivityItemData(ntf.activityid, ntf);
    }

    void OnFullServerInfoRsp(Protocol proto)
    {
        ActivityFullServerInfoRsp rsp = NetworkLogic.ParseProtocol<ActivityFullServerInfoRsp>(proto);
        if (rsp == null)
        {
            return;
        }
        UpdateActivityItemData(rsp.activityid, rsp);
    }

    void OnActivityRandomGiftBagInfoRsp(Protocol proto)
    {
        ActivityRandomGiftBagInfoRsp rsp = NetworkLogic.ParseProtocol<ActivityRandomGiftBagInfoRsp>(proto);
        // Responses with any error code other than success are dropped without a message to the
        // player.
        if (rsp != null && rsp.errorcode == (uint)ERROR_CODE.ERR_SUCCEED)
        {
            UpdateActivityItemData(rsp.activityid, rsp);
        }
    }
	
	void OnEvaluateNtf(Protocol proto)
	{
        // The body is not parsed; the arrival of the notification alone triggers the evaluation
        // prompt.
        EvaluateManager.ShowEvaluate();
	}

    void OnSystemEnableRsp(Protocol proto)
    {
        SystemEnableRsp rsp = NetworkLogic.ParseProtocol<SystemEnableRsp>(proto);
        if (rsp != null)
        {
            SystemShield.Instance.SerializeNetData(rsp);
        }
    }

    void OnChangeNameRsp(Protocol msgentry)
    {
        ChangeNameRsp rsp = NetworkLogic.ParseProtocol<ChangeNameRsp>(msgentry);
        // Only a zero error code applies the new name. The name is read from the echoed request,
        // and the change is then pushed to the channel SDK.
        if (rsp != null && rsp.errorCode == 0)
        {
            this.UserInfo.RoleName = rsp.req.name;
            ChannelInfo.SyncExtendData();
        }
    }
    
    void OnUserLogoutRsp(Protocol msgentry)
    {
        UserLogoutRsp rsp = NetworkLogic.ParseProtocol<UserLogoutRsp>(msgentry);
        if(rsp == null)
        {
            return;
        }
        
        // error handle
        if(rsp.ErrCode == 0)
        {
            // On success the game returns to the login flow. Any other code is shown to the player
            // and logged as an error.
            NetworkLogic.Back2Login();
        }
        else
        {
            GlobalFunc.ShowNetworkError(rsp.ErrCode);

            Logger.LogError(string.Format("[Logout] User logout error, ErrCode : {0}", rsp.ErrCode));
        }
    }
    void OnActivityFirstRechargeInfoRsp(Protocol msgentry)
    {
        // Uses an as-cast, so a body of another type becomes null and is skipped. The payment item
        // broadcast still fires in that case, so its listeners refresh either way.
        ActivityFirstRechargeInfoRsp rsp = msgentry.GetBody() as ActivityFirstRechargeInfoRsp;
        if (rsp != null)
        {
            UpdateActivityItemData(rsp.id,rsp);
            // Also refreshes the double-diamond recharge offers from AvailableDoubleDiamond.
            SingletonVirtualDataBase<PayInfoDB>.Instance.ResetDoubleRechargeInfo(rsp.AvailableDoubleDiamond);
        }
        Messenger<PayMsgs>.Broadcast(PayMsgs.PayItemInfoNtf);
    }

    void OnActivityAccRechargeInfoRsp(Protocol msgentry)
    {
        ActivityAccRechargeInfoRsp rsp = msgentry.GetBody() as ActivityAccRechargeInfoRsp;
        if (rsp != null)
        {
            UpdateActivityItemData(rsp.id, rsp);
        }
    }

    void OnActivityAccConsumeinfoRsp(Protocol msgentry)
    {
        ActivityAccConsumeInfoRsp rsp = msgentry.GetBody() as ActivityAccConsumeInfoRsp;
        if (rsp != null)
        {
            UpdateActivityItemData(rsp.id, rsp);
        }
    }

    void OnActivityPlutusCatinfoRsp(Protocol msgentry)
    {
        ActivityPlutusCatInfoRsp rsp = msgentry.GetBody() as ActivityPlutusCatInfoRsp;
        if (rsp != null)
        {
            UpdateActivityItemData(rsp.id, rsp);
        }
    }
    
    public void OnActivityMonthCardRsp(Protocol msgentry)
    {
        ActivityMonthCardInfoRsp rsp = msgentry.GetBody() as ActivityMonthCardInfoRsp;
        if (rsp != null)
        {
            UpdateActivityItemData(rsp.id, rsp);
        }
    }

    void OnActivityGradeUpDetailNtf(Protocol msgentry)
    {
        ActivityGradeUpDetailNtf info = msgentry.GetBody() as ActivityGradeUpDetailNtf;
        if (info != null)
        {
            UpdateActivityItemData(info.id, info);
        }
    }

    private void DailySignInInfoRsp(Protocol proto)
    {
        // The body is cast directly. UpdateActivityItemData needs an activity id, and this handler
        // takes it from local data as the first DailySignInReward activity.
        GetSignInRewardInfoRsp rsp = (GetSignInRewardInfoRsp)proto.GetBody();
        if (rsp.errCode == 0)
        {
            int activityId = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetFirstTypeActivityId(ActivityType.DailySignInReward);
            UpdateActivityItemData(activityId, rsp);
        }
    }

    /// <summary>
    /// Every activity handler passes through here. The ActivityNetData store is looked up on each
    /// call and receives the activity id together with the whole protocol body to interpret.
    /// </summary>
    private void UpdateActivityItemData(int activityId, Protocols.ProtoBody body)
    {
        ActivityNetData data = NetDataMgr.GetNetData<ActivityNetData>();
        data.UpdateActivityData(activityId, body);
    }

    void OnMallListRsp(Protocol msgEntry)
    {
        // The id is removed before parsing, so even an unparsable response counts as received and
        // does not hold up the startup wait. The map, suit and guide handlers follow the same
        // order.
        necessaryRspProtos.Remove(ProtoID.CMD_COMPETITION_MALLLIST_RSP);
        CompetitionMallListRsp msg = msgEntry.GetBody() as CompetitionMallListRsp;
        if (msg != null)
        {
            PkMallNetworkDb.Instance.SerializeDatas(msg);
        }
    }

    /// <summary>
    /// 宝箱模板返回，宝箱模块
    /// </summary>
    /// <param name="proto"></param>
    void OnTreasureBoxMallListRsp(Protocol proto)
    {
        TreasureBoxMallListRsp rsp = NetworkLogic.ParseProtocol<TreasureBoxMallListRsp>(proto);
        // Replies for both mall types sent by SendTreasureMallProto arrive here, and only
        // successful ones reach the treasure box store.
        if (rsp != null && rsp.errCode == (uint)ERROR_CODE.ERR_SUCCEED)
        {
            TreasureBoxAllNetworkDB.Instance.SerializeNetData(rsp);
        }
    }

    /// <summary>
    /// 获取对应社会关卡玩家列表
    /// </summary>
    /// <param name="proto"></param>
    void OnGuildMapListRsp(Protocol proto)
    {
        GuildMapListRsp rsp = proto.GetBody() as GuildMapListRsp;
        if (rsp != null)
        {
            SociatyMapOnLineData data = NetDataMgr.GetNetData<SociatyMapOnLineData>();
            data.SerializeMapDatas(rsp);
        }
    }

    void OnIOSTradeRsp(Protocol protocol)
    {
        TradeRsp response = NetworkLogic.ParseProtocol<TradeRsp>(protocol);
        // A successful trade (isSuccess 0) that carries a token deletes the locally stored iOS
        // payment record for that token.
        if (response.isSuccess==0 && !string.IsNullOrEmpty(response.token))
        {
            PCommonLogic.DelectIOSPayInfo(response.token);
        }
    }

    void InitGlobalNetData()
    {
        // Cached once here; the boyfriend handlers update this object in place and save it.
        boyFriendNetData = NetDataManager.GetNetDatas<BoyFriendNetworkDB>(NetDataType.BoyFriend);
    }

    /// <summary>
    /// 进入游戏，请求必要数据
    /// </summary>
    public void EnterGame()
    {
        // Only these four responses gate the startup wait. The other requests below also set
        // needRsp, but their handlers never touch this set.
        necessaryRspProtos = new HashSet<Protocols.ProtoID>()
        {
            ProtoID.CMD_SUIT_LIST_RSP,
            ProtoID.CMD_MAP_LIST_RSP,
            ProtoID.CMD_COMPETITION_MALLLIST_RSP,
            ProtoID.CMD_GUIDE_INFO_RSP
        };
        ProtoBody[] necessaries = new ProtoBody[]
        {
            new GuideInfoReq(),
            new SuitListReq(),
            new MapListReq(),
            new CompetitionMallListReq(),
            new ActivityListReq(),
            new QuestListReq(),
            new GetNoviceSystemStateReq(),
            new GetAchievementListReq()
        };

        // Activity details, the ShowActivity listener, both treasure malls, package and boyfriend
        // data, and the system switch request all go out before the gated requests.
        ReqNecessaryActivityData();
        Messenger<MsgActivity>.Listen<ShowActivityType, int>(MsgActivity.ShowTargetActivity, ShowActivity);

        SendTreasureMallProto();
		NetDataManager.SendNetDataRequest(NetDataType.Package, null);
		NetDataManager.SendNetDataRequest(NetDataType.BoyFriend, null);
        //3.5之后使用
        NetworkLogic.SendProto(new SystemEnableReq(), false);

        foreach (var neces in necessaries)
        {
            NetworkLogic.SendProto(neces, needRsp : true);
        }

        // The timestamp is taken after every send. The coroutine is started by name so that it can
        // stop itself with StopCoroutine using the same string.
        enterGameTime = Time.unscaledTime;
        StartCoroutine("WaitingForNecessaryDatas");
    }

    #region 第三方登录当返回某个状态为不可用时才需要请求黑名单以及MAP数据
    /// <summary>
    /// 请求黑名单状态信息
    /// </summary>
    void ReqBlackListInfo()
    {
        // The response handler is registered just before the request goes out, so the blacklist
        // reply has a receiver. The request itself is sent without needRsp.
        this.AddNetworkHandler(ProtoID.CMD_PAY_GETRECHARGESTATE_RSP, OnGetRechargeStateRsp); //黑名单返回协议
        //请求黑名单数据
        SendGetRechargeStateReq(); 
    }

    void SendMailInfoReq()
    {
        ManagerIdentityBody mailMan = new ManagerIdentityBody();
        mailMan.gameId = 1;
        mailMan.zoneId = 1;
        GetRoleMailListReq mailReq = new GetRoleMailListReq();
        mailReq.managerId = mailMan;
    }

    /// <summary>
    /// 发送玩家黑名单状态请求
    /// </summary>
    void SendGetRechargeStateReq()
    {
        GetRechargeStateReq req = new GetRechargeStateReq();
        // The device id field is filled with the iOS channel id held by PPayBlacklistLogic.
        req.DeviceId = PPayBlacklistLogic.IosChannelID;
        NetworkLogic.SendProto(req, needRsp: false);
    }

    //IOS渠道收到黑名单返回信息
    void OnGetRechargeStateRsp(Protocol proto)
    {
        GetRechargeStateRsp rsp = proto.GetBody() as GetRechargeStateRsp;
        // Only a zero error code updates the device recharge switch and the per-item recharge
        // states; other codes are ignored.
        if (rsp.ErrCode == 0)
        {
            PPayBlacklistLogic.IOSSerializeNetData(rsp.EnableDeviceRecharge, rsp.RechargeStates);
        }
        
    }
    #endregion
    
    void ShowActivity(ShowActivityType showType, int Id)
    {                
        // Forwards the MsgActivity broadcast, which EnterGame subscribes to, on to ActivityCtrl.
        ActivityCtrl.Instance.ShowActivity(showType, Id);
    }

    /// <summary>
    /// 请求游戏开始需要的一些数据
    /// </summary>
    void ReqNecessaryActivityData()
    {
        // Sign-in info is requested with needRsp set. The four single activities and every
        // MiniRecharge activity are fetched by id without it.
        NetworkLogic.SendProto(new Protocols.GetSignInRewardInfoReq(), true);
        ReqActivityItemData(ActivityType.MonthCard);
        ReqActivityItemData(ActivityType.FirstRecharge);
        ReqActivityItemData(ActivityType.LevelReward);
        ReqActivityItemData(ActivityType.GradeUpGift);

        ReqActivityListDatas(ActivityType.MiniRecharge);
    }
    
    void ReqActivityItemData(ActivityType type)
    {
        // Only the first configured activity of the given type is requested. If two MonthCard
        // activities exist, only the first id is sent.
        int id = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetFirstTypeActivityId(type);
        ActivityDetailReq request = new ActivityDetailReq();
        request.id = id;
        NetworkLogic.SendProto(request, false);
    }

    void ReqActivityListDatas(ActivityType type)
    {
        // Sends one detail request for each activity of the type in the local table, passing false
        // through unchanged. An empty list sends nothing.
        List<ActivityLocalData> data = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetActivityDataListByType(type, false);
        for (int i = 0; i < data.Count; i++)
        {
            ActivityDetailReq request = new ActivityDetailReq();
            request.id = data[i].Id;
            NetworkLogic.SendProto(request, false);
        }
    }

    /// <summary>
    /// Init system unlock condition.
    /// 初始化系统解锁条件
    /// </summary>
    void InitSystemUnlockCondition()
    {
        // Rebuilt from scratch on each login. Each enum value's unlocked flag is read from
        // SystemState, and IsFirst is set to its inverse, so locked systems start with IsFirst
        // true and unlocked ones with false.
        systemUnlockConditions.Clear();
        foreach (ESystemType type in Enum.GetValues(typeof(ESystemType)))
        {
            SystemUnlockConditionStruct state;
            state = new SystemUnlockConditionStruct();
            state.IsUnlocked = SystemUnlockTools.GetSystemState(mainActorAttr.SystemState, type);
            state.IsFirst = !state.IsUnlocked;
            systemUnlockConditions[type] = state;
        }
    }

    public void SetMainPlayerToDefaultClothes()
    {
        // The actor's default-dress routine runs as a coroutine on this controller, so
        // StopAllCoroutines in ClearDatas halts it too.
        StartCoroutine(mainActor.DressDefaultCloths());
    }

    //已经达成的成就
    List<int> reachAchievements = new List<int>();

    /// <summary>
    /// 显示成就达成界面
    /// </summary>
    public void ShowAchievementReached()
    {
        // Shows the head of the reachAchievements queue, one tip at a time. Nothing happens while
        // the queue is empty or an achievement tip is already on screen.
        if (reachAchievements.Count == 0 || TipsManager.Instance.IsAchievementTipsShowing)
        {
            return;
        }
        int id = reachAchievements[0];
        AchievementData data = AchievementDB.Instance.GetAchievement(id);
        AchievementNetDatas netDataManager = NetDataMgr.GetNetData<AchievementNetDatas>();
        if (data == null)
        {
            return;
        }
        // If PopupAchievement rejects the id, the entry is skipped through ShowNextAchievement.
        // Otherwise the tip's close callback moves to the next entry, and its jump callback opens
        // the achievement scene.
        if (netDataManager.PopupAchievement(id))
        {
            TipsManager.Instance.ShowAchievementReachTips(data, ShowNextAchievement, JumpToAchievement);
        }
        else
        {
            ShowNextAchievement();
        }
    }

    /// <summary>
    /// 跳到成就界面
    /// </summary>
    void JumpToAchievement(AchievementData data)
    {
        // Drops the head entry before leaving for the achievement scene, so it is not shown again.
        // The remaining entries are not displayed from here.
        if(reachAchievements.Count != 0)
        {
            reachAchievements.RemoveAt(0);
        }
        SceneManager.Instance.CurSystemCtrl.SaveSystemInfo(false);
        SceneManager.Instance.ShowScene(GameScene.Achievement, new object[] { data });
        //显示成就界面
    }

    void ShowNextAchievement()
    {
        // Pops the shown entry and recurses through ShowAchievementReached, which returns once the
        // queue is empty or a tip is showing.
        if (reachAchievements.Count != 0)
        {
            reachAchievements.RemoveAt(0);
        }
        ShowAchievementReached();

    }

    /// <summary>
    /// 移除活动奖励完成通知
    /// </summary>
    public void RemoveGetAchievement(int id)
    {
        // List.Remove deletes the first matching id from anywhere in the queue and ignores ids
        // that are absent.
        reachAchievements.Remove(id);
    }

    /// <summary>
    /// 已经达成的套装
    /// </summary>
    List<int> awardSuits = new List<int>();

    /// <summary>
    /// 显示套装达成
    /// </summary>
    public void ShowSuitComplated()
    {
        // Shows the head of awardSuits. The tip's callback removes it and shows the next, so suits
        // are announced one at a time in the order they arrived.
        if (awardSuits.Count == 0)
        {
            return;
        }
        int id = awardSuits[0];
        SuitData suitData = SuitdataDB.Instance.GetSuitData(id);
        if(suitData != null)
        {
            TipsManager.Instance.ShowSuitComplateTips(GameConstDB.Instance.GetConstByKey("SuitsCompleted"), suitData.SuitName, ShowNextSuitComplateed);
        }

    }

    /// <summary>
    /// 套装达成显示
    /// </summary>
    void ShowNextSuitComplateed()
    {
        if (awardSuits.Count != 0)
        {
            awardSuits.RemoveAt(0);
        }
        ShowSuitComplated();
    }
    /// <summary>
    /// 发送四冷美传商城和公主梦境协议
    /// </summary>
    void SendTreasureMallProto()
    {
        // A new request object is built for the second mall type instead of modifying the first
        // one after it was sent.
        TreasureBoxMallListReq req = new TreasureBoxMallListReq();
        req.MallType = TreasureMallType.FourFlove;
        NetworkLogic.SendProto(req, false);
        req = new TreasureBoxMallListReq();
        req.MallType = TreasureMallType.PrincessDream;
        NetworkLogic.SendProto(req, false);
    }
    

    /// <summary>
    /// 上传log
    /// </summary>
    void OnUploadLog(Protocol msgEntry)
    {
        GmUploadLogNtf ntf = msgEntry.GetBody() as GmUploadLogNtf;
        if (ntf != null)
        {
            // Any parsed GM notification starts the platform log upload with an empty argument
            // list.
            PCommonLogic.CallPlatformMethod("startUploadOtomeLog", new string[0]);
            Logger.Log("[GM] upload log .");
        }
        
    }

    /// <summary>
    /// 接收所有成就的返回
    /// </summary>
    void OnGetAchievementList(Protocol msgEntry)
    {
        GetAchievementListRsp rsp = msgEntry.GetBody() as GetAchievementListRsp;
        if (rsp != null)
        {
            // A zero error code loads the achievement list into AchievementNetDatas; any other
            // code is shown to the player.
            if (rsp.ErrCode == 0)
            {
                AchievementNetDatas netDataManager = NetDataMgr.GetNetData<AchievementNetDatas>();
                netDataManager.SerializeAchievementList(rsp);
             }
            else
            {
                GlobalFunc.ShowNetworkError(rsp.ErrCode);
            }
        }
    }

    public void ChangeRedPackageState(bool isShowRedPackage)
    {
        // While this flag is true, CheckShowAchieveMent still updates the hall marker but holds
        // back the achievement popups.
        IsShowSendRedPackage = isShowRedPackage;
    }
    /// <summary>
    /// 接收成就更新的通知
    /// </summary>
    void OnAchievementUpdate(Protocol msgEntry)
    {
        AchievementUpdateNtf ntf = msgEntry.GetBody() as AchievementUpdateNtf;
        if (ntf != null && ntf.MyAchievementInfo != null)
        {
            AchievementInfo info = null;
            bool needShowAchieveMentTips = false;
            // Every entry updates the store, but only entries newly in the Reached state and not
            // yet queued join reachAchievements. For example, updates for id 7 (Reached) and id 8
            // (not reached) queue only 7, and a repeated notification for 7 adds nothing.
            AchievementNetDatas netDataManager = NetDataMgr.GetNetData<AchievementNetDatas>();
            //找到一共有多少个数据需要进行更新
            for (int i = 0, imax = ntf.MyAchievementInfo.Count; i < imax; i++)
            {
                info = ntf.MyAchievementInfo[i];
                netDataManager.UpdateAchievementInfo(info);
                //只有当状态为达到可领取时，才显示达成消息提示
                if (info.State == AchieveState.Reached && !reachAchievements.Contains(info.Id))
                {
                    //加到已经达成的成就列表中 
                    reachAchievements.Add(info.Id);
                    needShowAchieveMentTips = true;
                }
            }
            
            //已经达成的成就个数大于0，才进入显示状态
            if (needShowAchieveMentTips)
            {
                // The display step runs only if at least one id was newly queued.
                CheckShowAchieveMent();
            }
        }
    }

    /// <summary>
    /// 检测是否可以显示成就提示
    /// </summary>
    public void CheckShowAchieveMent()
    {
        // Popups run only while the current system controller is the vertical hall. In any other
        // scene the queued ids wait until this method is called again.
        HallCtrlVertical hall = SceneManager.Instance.CurSystemCtrl as HallCtrlVertical;

        if (null != hall)
        {
            hall.UpdateAchiReachTips();

            if (!IsShowSendRedPackage)
            {
                ShowAchievementReached();
            }
        }
    }

    /// <summary>
    /// 收到红包信息
    /// </summary>
    /// <param name="proto"></param>
    void OnGuildRedEnvelopeNtf(Protocol proto)
    {
        GuildRedEnvelopeNtf ntf = proto.GetBody() as GuildRedEnvelopeNtf;
        if (ntf != null)
        {
            SociatyNetDatas netDataManager = NetDataMgr.GetNetData<SociatyNetDatas>();
            // Each notification is queued in SociatyNetDatas and then announced by broadcast, so
            // listeners read from the queue in arrival order.
            netDataManager.SendRedPackageInfoDatas.Enqueue(ntf);
            Messenger<MsgSociaty>.Broadcast(MsgSociaty.SendRedPackageNtf);
        }
    }

    void OnSuitStateUpdate(Protocol msgEntry)
    {
        SuitStateUpdateNtf ntf = msgEntry.GetBody() as SuitStateUpdateNtf;
        // Only state 1 queues the suit id. Nothing is displayed until ShowSuitComplated is called.
        if (ntf != null && ntf.state == 1)
        {
            awardSuits.Add(ntf.suit);
        }
    }

    void OnGuideInfoRsp(Protocol msgentry)
    {
        necessaryRspProtos.Remove(ProtoID.CMD_GUIDE_INFO_RSP);

        GuideInfoRsp rsp = NetworkLogic.ParseProtocol<GuideInfoRsp>(msgentry);
        if (rsp != null)
        {
            NoviceNetDatas nds = NetDataMgr.GetNetData<NoviceNetDatas>();
            nds.Serialize(rsp);
        }
    }

    void OnGuildPostNtf(Protocol msgentry)
    {
        GuildPostNtf ntf = NetworkLogic.ParseProtocol<GuildPostNtf>(msgentry);

        if (ntf == null)
        {
            return;
        }

        SociatyNetDatas netDataManager = NetDataMgr.GetNetData<SociatyNetDatas>();

        netDataManager.UpdateLog(ntf);
    }

    void OnMapListRsp(Protocol proto)
    {
        necessaryRspProtos.Remove(ProtoID.CMD_MAP_LIST_RSP);

        MapListRsp rsp = NetworkLogic.ParseProtocol<MapListRsp>(proto);

        if (rsp != null)
        {
            // A failed map list still calls SerializeMapData, passing null in place of the
            // response.
            if (rsp.errCode == (int)ERROR_CODE.ERR_SUCCEED)
            {
                GlobalNetworkDB.Instance.SerializeMapData(rsp);
            }
            else
            {
                GlobalNetworkDB.Instance.SerializeMapData(null);
            }
        }
    }

    /// <summary>
    /// 系统解锁提示
    /// </summary>
    /// <param name="proto"></param>
    void OnSystemUnlockNtf(Protocol proto)
    {
        SystemUnlockNtf ntf = NetworkLogic.ParseProtocol<SystemUnlockNtf>(proto);
        if (ntf == null)
        {
            return;
        }

        SystemWarnNetDatas warningData = NetDataMgr.GetNetData<SystemWarnNetDatas>();
        // The warning store is updated first. Each listed system is then marked both unlocked and
        // IsFirst, stored back, and announced with one status event per type, so listeners see the
        // new state. A type missing from the dictionary gets a new entry.
        warningData.UpdateUnlockState(ntf);

        for (int i = 0; i < ntf.SystemTypes.Count; i++)
        {
            SystemUnlockConditionStruct state;
            ESystemType esystemType = ntf.SystemTypes[i];
            if (systemUnlockConditions.ContainsKey(esystemType))
            {
                state = systemUnlockConditions[esystemType];
            }
            else
            {
                state = new SystemUnlockConditionStruct();
            }
            state.IsFirst = true;
            state.IsUnlocked = true;

            systemUnlockConditions[esystemType] = state;

            EventSystemStatusUpdate evt = new EventSystemStatusUpdate();
            evt.EsystemType = ntf.SystemTypes[i];
            EventController.Instance.EventSystem.SendEvent(evt);
        }
    }
    public void OnActivityListRSP(Protocol proto)
    {
        // Casts the body directly and hands the whole list to ResetActivitiesInfos.
        ActivityListRsp rsp = (ActivityListRsp)proto.GetBody();
        ActivityNetData data = NetDataMgr.GetNetData<ActivityNetData>();

        data.ResetActivitiesInfos(rsp);
    }
    void OnQuestListRsp(Protocol proto)
    {
        QuestListRsp rsp = proto.GetBody() as QuestListRsp;
        // Replaces the whole quest list, whereas OnQuestListNtf refreshes entries from update
        // notifications.
        List<QuestInfo> quests = rsp.quests;
        QuestNetData.Instance.QuestData = quests;
    }

    void OnActivityVipInfoNtf(Protocol proto)
    {
        ActivityVipDetailNtf msg = proto.GetBody() as ActivityVipDetailNtf;
        if (msg != null)
        {
            UpdateActivityItemData(msg.id, msg);
        }
    }

    void OnSevenDayLoginInfoNtf(Protocol proto)
    {
        SevenDayLoginDetailNtf ntf = (SevenDayLoginDetailNtf)proto.GetBody();
        if (ntf != null)
        {
            UpdateActivityItemData(ntf.id, ntf);
        }
    }

    void OnLevelRewardDetailNtf(Protocol proto)
    {
        LevelRewardDetailNtf rsp = NetworkLogic.ParseProtocol<LevelRewardDetailNtf>(proto);
        UpdateActivityItemData(rsp.id, rsp);
    }

    /// <summary>
    /// 收到红包信息反馈
    /// </summary>
    /// <param name="proto"></param>
    public void OnActivityRedPacketInfoRsp(Protocol proto)
    {
        ActivityRedPacketInfoRsp rsp = NetworkLogic.ParseProtocol<ActivityRedPacketInfoRsp>(proto);
        if (rsp.ErrCode == 0)
        {
            UpdateActivityItemData(rsp.id, rsp);
        }
    }

    void OnActivityLevelFallExchargeRsp(Protocol proto)
    {
        ActivityLevelFallExchangeInfoRsp rsp = proto.GetBody() as ActivityLevelFallExchangeInfoRsp;
        if (rsp.ErrCode == 0)
        {
            UpdateActivityItemData(rsp.id, rsp);
        }
    } 

    void OnActivitySelectClothesRsp(Protocol proto)
    {
        ActivitySelectClothesInfoRsp rsp=NetworkLogic.ParseProtocol<ActivitySelectClothesInfoRsp>(proto);
        // Errors are shown to the player here, unlike most other activity handlers, which drop
        // them silently.
        if (rsp!=null&&rsp.ErrCode==0)
        {
            UpdateActivityItemData(rsp.id, rsp);
        }
        else if(rsp!=null)
        {
            GlobalFunc.ShowNetworkError(rsp.ErrCode);
        }
    }

    void OnSendSystemTimeNtf(Protocol msgentry)
    {
        SendSystemTimeNtf notify = NetworkLogic.ParseProtocol<SendSystemTimeNtf>(msgentry);

        if (notify != null)
        {
            // Passes the server's current time to SyncTime.
            SyncTime.SyncServerTime(notify.Now);
        }
    }

    private BoyFriendNetworkDB boyFriendNetData;
    public void OnBoyFriendWorkUpdateNtf(Protocol proto)
    {
        BoyFriendWorkUpdateNtf msg = NetworkLogic.ParseProtocol<BoyFriendWorkUpdateNtf>(proto);
        if(msg != null)
        {
            // Only a version accepted by CheckIsNewVersion is applied. An accepted notification
            // advances the stored version, updates the work info if the boyfriend is known, and
            // saves the store.
            if (boyFriendNetData.CheckIsNewVersion(msg.version))
            {
                boyFriendNetData.Version = msg.version;
                BoyFriendNetData singleBoyInfo = boyFriendNetData.GetBoyFriendInfo(msg.BoyfriendId);
                if (singleBoyInfo != null)
                {
                    singleBoyInfo.WorkInfo = msg.workInfo;
                }
                boyFriendNetData.SaveData(NetDataType.BoyFriend);
            }
        }
    }

    void OnSuitListRsp(Protocol proto)
    {
        necessaryRspProtos.Remove(ProtoID.CMD_SUIT_LIST_RSP);

        SuitListRsp rsp = NetworkLogic.ParseProtocol<SuitListRsp>(proto);
        if (rsp != null)
        {
            GlobalNetworkDB.Instance.SerializeSuitDatas(rsp.suits);
        }
    }

    void OnSuitUpdateNtf(Protocol proto)
    {
        SuitUpdateNtf ntf = NetworkLogic.ParseProtocol<SuitUpdateNtf>(proto);
        // Update notifications reuse the same serializer as the full suit list.
        if(ntf!=null)
            GlobalNetworkDB.Instance.SerializeSuitDatas(ntf.suits);
    }


    /// <summary>
    /// 个人信息面板相关
    /// </summary>
    /// <param name="proto"></param>
    void OnGetSelfBoardInfoRsp(Protocol proto)
    {
        Protocols.GetSelfBoardInfoRsp ntf = proto.GetBody() as Protocols.GetSelfBoardInfoRsp;

        int err = ntf.errorcode;

        if (err == (int)ERROR_CODE.ERR_SUCCEED)
        {
            // The panel prefab is loaded only when no instance is registered. The returned object
            // is detached from its parent and its controller is cached in
            // UserInfoShowPanelCtrl.instance for later calls.
            if (null == UserInfoShowPanelCtrl.instance)
            {
                GameObject goAsset = ResourceMgr.LoadAsset<GameObject>(AssetType.Prefab, "UI_UserInfoPanel");

                goAsset.transform.parent = null;

                UserInfoShowPanelCtrl.instance = goAsset.GetComponent<UserInfoShowPanelCtrl>();
            }
             
            if (null != UserInfoShowPanelCtrl.instance)
            {
                UserInfoShowPanelCtrl.instance.InitUserInfoPanel(ntf);

                UserInfoShowPanelCtrl.instance.ShowPanel();
            }
            else
            {
                Logger.LogError("load perfab 'UI_UserInfoPanel' failure"); 
            }
        }
    }

    /// <summary>
    /// 第三方按钮点击成功响应
    /// </summary>
    void OnClickActivityBtnSuccessRsp(Protocol proto)
    {
        ActivityClickBtnRsp rsp = proto.GetBody() as ActivityClickBtnRsp;
        // On success the activity list is requested again, so the clicked activity's new state is
        // fetched.
        if (rsp.errorcode == (uint)ERROR_CODE.ERR_SUCCEED)
        {
            //请求当前活动
            NetworkLogic.SendProto(new ActivityListReq(), false);
        }
    }

    public void ExternalEnterNextScenario(int GotoLevelID)
    {
        LevelData levelData = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(GotoLevelID);
        if (levelData != null)
        {
            // A NextId of 0 means the level has no successor, and nothing is entered. Otherwise
            // the next level's chapter and id are passed to EnterScenario.
            if (levelData.NextId != 0)
            {
                LevelData nextLevelData = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(levelData.NextId);
                if (nextLevelData != null)
                {
                    EnterScenario(nextLevelData.ChapterId, nextLevelData.Id);
                }
            }
        }
    }

    /// <summary>
    /// 进入剧情
    /// </summary>
    /// <param name="mapid"></param>
    /// <param name="targetLevelID"></param>
    public void EnterScenario(int mapid, int  targetLevelID)
    {
        // The ids are stored before the scene change, so CurrentMapID and CurrentLevelID return
        // them from now on. Objects from the previous scenario are cleared, and the same id pair
        // goes to both TransmitDatas and the ShowScene parameters.
        m_currentLevelid = targetLevelID;
		m_currentmapid = mapid;
		if (ScenarioController.Instance != null) {
			ScenarioController.Instance.ClearGameObjects();
		}
        object[] param = {m_currentmapid, m_currentLevelid};

        SceneManager.Instance.TransmitDatas = param;
        SceneManager.Instance.ShowScene(GameScene.Scenario, LoadingType.Scenario,param);
    }

    /// <summary>
    /// 道具更新的通知
    /// </summary>
    /// <param name="proto"></param>
    void OnItemUpdateNtf(Protocol proto)
    {
        ItemUpdateNtf ntf = (ItemUpdateNtf)proto.GetBody();
        PackageNetData packageData = GetPackageNetData;

        if (ntf != null)
        {            
            // Only a version accepted by CheckIsNewVersion is applied, and the stored version is
            // advanced before the item changes are merged.
            if (packageData.CheckIsNewVersion(ntf.version))
            {
                packageData.Version = ntf.version;
                packageData.UpdatePackageItems(ntf.updateData);
            }
        }
    }

    #region 人物数据部分
    

    void OnPlayerInfoNtf(Protocol proto)
    {
		RoleLoginNtf ntf = proto.GetBody() as RoleLoginNtf;

        // Only the Attr entry of the login info is read, cast and decoded.
        PlayerLoginInfo info = ntf.infos[EPlayerInfoType.Attr];

        PlayerAttrClientNtf data = (PlayerAttrClientNtf)info;

        data.Decode();
        
        // mainActorAttr is replaced before any event is sent, because HandleEventPlayerAttrUpdate
        // reads it. ListenAttrChange then keeps exactly one registration, and one update event
        // goes out for each attribute.
        PlayerAttribute attr = new PlayerAttribute();

        this.mainActorAttr = attr;

        // listen attributes change
        this.ListenAttrChange();
        foreach (var item in data.AttrsDict)
        {
            attr.SetAttr(item.Key, item.Value);

            // post message when attribute is update.
            EventPlayerAttrUpdate eventUpdate = new EventPlayerAttrUpdate();
            eventUpdate.AttrKey = item.Key;
            EventController.Instance.EventSystem.SendEvent(eventUpdate);
        }

        // The actor order and the unlock table are both derived from the filled attributes.
        // WaitingForNecessaryDatas later creates the actor from this order.
        mainActorOrder = MakeMainActorOrder(attr);
        this.InitSystemUnlockCondition();
    }

    CharacterOrder MakeMainActorOrder(PlayerAttribute attr)
    {
        CharacterOrder order = new CharacterOrder();

        // The order always describes a female assembled player model named girl, wearing the
        // attribute's clothes for Free equip mode.
        order.RoleName = "girl";
        order.SkinId = attr.Skin;
        order.Sex = SexType.Female;
        order.RoleType = RoleType.Assemble;
        order.Cloths = attr.GetClothsByMode(PlayerEquipMode.Free);
        order.actorType = CharacterType.Player;
        return order;
    }

    protected IEnumerator CreateRole(CharacterOrder order)
    {
        // The loader is stepped by hand, one step per frame, so the role is only ready after
        // MoveNext returns false.
        var loader = mRoleManager.CreateRole(order);

        while (loader.MoveNext())
        {
            yield return null;
        }

        mainActor = loader.GetRole as Actor;
        // Attributes are attached before InitCloths runs. The level is then pushed to the platform
        // SDK, and the actor subscribes to attribute events itself.
        mainActor.RoleAttribute = mainActorAttr;

        mainActor.InitCloths();
        mainPlayer = mainActor.Body;

        this.UserInfo.RoleLevel = this.MainActorAttr.Level.ToString();
        PCommonLogic.SendUserInfoMessage(this.UserInfo);

        EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventPlayerAttrUpdate>>(EventId.Event_PlayerAttrUpdate, mainActor.HandleEventPlayerAttrUpdate);
    }
    
    void OnPlayerAttrUpdateNtf(Protocol proto)
    {
        PlayerAttrClientNtf ntf = proto.GetBody() as PlayerAttrClientNtf;
        // Each changed attribute is logged, written into mainActorAttr and announced with its own
        // update event. mainActorAttr must already exist from the login notification.
        ntf.Decode();

        foreach (var item in ntf.AttrsDict)
        {
            Logger.Log(string.Format("attr: {0} ==> {1}", item.Key, item.Value.ToString()));
            this.mainActorAttr.SetAttr(item.Key, item.Value);
            EventPlayerAttrUpdate eventUpdate = new EventPlayerAttrUpdate();
            eventUpdate.AttrKey = item.Key;
            EventController.Instance.EventSystem.SendEvent(eventUpdate);
        }
    }
    #endregion

    /// <summary>
    /// 接收恋人便签信息的更新
    /// </summary>
    /// <param name="proto"></param>
    void OnLoveNoteNtf(Protocol proto)
    {
        UpdateLoveNoteNtf ntf = NetworkLogic.ParseProtocol<UpdateLoveNoteNtf>(proto);
        if (ntf != null)
        {
            // Same version rule as the work update: only a version accepted by CheckIsNewVersion
            // is applied.
            if (boyFriendNetData.CheckIsNewVersion(ntf.version))
            {
                boyFriendNetData.Version = ntf.version;
                boyFriendNetData.UpdateLoveNote(ntf);
            }
           
        }
    }

	IEnumerator WaitingForNecessaryDatas()
	{
        if (necessaryRspProtos != null)
        {
            // Checks once per frame until all four gating responses have been handled. After 40
            // seconds of unscaled time it shows the login controller's timeout tip, or returns to
            // the third-party login scene if another controller is current. It then stops this
            // coroutine by name, so it ends at the next yield and the role is not created.
            while (necessaryRspProtos.Count > 0)
		    {
			    yield return null;

                // 40秒的连接超时时间
                if (Time.unscaledTime - enterGameTime >= 40.0f)
                {
                    // 表示的是时间超时， 提示网络连接超时
                    LoginController loginCtrl = SceneManager.Instance.CurSystemCtrl as LoginController;

                    if (null != loginCtrl)
                    {
                        loginCtrl.ShowTimeOutTips();
                    }
                    else
                    {
                        Logger.LogWarning("Can't SceneManager.CurSystemCtrl to LoginController");
                        SceneManager.Instance.ShowScene(GameScene.ThirdLogin);
                    }

                    StopCoroutine("WaitingForNecessaryDatas");
                }
            }
        }

        // mainActorOrder is set only by OnPlayerInfoNtf. If that notification has not arrived,
        // role creation is skipped with an error, but the UI and the hall still load.
        if (mainActorOrder != null)
        {
            IEnumerator itor = CreateRole(mainActorOrder);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        else
        {
            Logger.LogError("Main actor order is null !");
        }

        // Both UI prefabs are loaded on each game entry and handed to SpecialObjManager with
        // false, unlike the controller, which passes true.
        GameObject playerInfoUI = ResourceMgr.LoadAsset<GameObject>(AssetType.Prefab, "PlayerInfoUI");
        SpecialObjManager.DontDestroyOnLoad(playerInfoUI, false);

        GameObject NoticeUI = ResourceMgr.LoadAsset<GameObject>(AssetType.Prefab, "NoticeUI");
        SpecialObjManager.DontDestroyOnLoad(NoticeUI, false);

        // During a blocking novice flow the hall is not shown here. The guide starts in either
        // case, and SceneLoadComplete is sent last.
        if (!NoviceMgr.Instance.BlockNormalFlow)
        {
            SceneManager.Instance.ShowScene(GameScene.Hall,LoadingType.General);
        }
        NoviceMgr.Instance.StartGuide();

		CtrlLocator.Share.FetchData ();

        NetworkLogic.SendProto(new SceneLoadComplete(), true);
    }
        
	/// <summary>
	/// Gets or sets the main player.
	/// </summary>
	/// <value>The main player.</value>
	public GameObject MainPlayer
    {
        set
        {
            mainPlayer = value;
        }
        get
        {
            return mainPlayer;
        }
    }

    /// <summary>
	/// 剧情的自身属性
    /// </summary>
    /// <value>The current scenario info.</value>
    public ScenarioInfo CurScenarioInfo
    {
        set
        {
            scenarioInfo = value;
        }

        get
        {
            return scenarioInfo;
        }
    }

	public GameScene GetCurrentScene()
	{
		return m_CurScene;
	}

	/// <summary>
	/// 设置GameMain需要的值。
	/// 比如目标场景。
	/// </summary>
	/// <param name="eSet">E set.</param>
	public void SetCurrentScene( GameScene eSet )
	{
		m_CurScene = eSet;
	}

    /// <summary>
    /// Here is the total exit for the whole game.
    /// Clear all the datat , avoid to add a new data and cause crash
    /// 退出游戏清空数据
    /// 把数据全部清楚，避免加新数据的时候出错
    /// </summary>
    public void ClearDatas()
    {
        // Stops every coroutine on this object, including the startup wait and the dressing
        // routines, then resets the day flags, the state and the scene to their login values.
        StopAllCoroutines();
        newDaysInfo.Clear();
        gameState = GameState.Login;
        m_CurScene = GameScene.ThirdLogin;
     }
	#endregion

    #region 网络消息
    void OnQuestListNtf(Protocol msgEntry)
    {
        QuestUpdateNtf req = msgEntry.GetBody() as QuestUpdateNtf;
        QuestNetData.Instance.RefreshQuestInfo(req.quests);
    }

    void OnCollectionReachedNtf(Protocol proto)
    {
        CollectionReachedNtf msg = (CollectionReachedNtf)proto.GetBody();
        if (msg != null && msg.ErrorCode == (uint)ERROR_CODE.ERR_SUCCEED)
        {
            OtomeMapData mapData;
            // Unknown map ids are ignored. Of the collection types, only SuitCollection changes
            // local state.
            GlobalNetworkDB.Instance.MapDatas.TryGetValue(msg.MapId, out mapData);
            
            if (null == mapData)
            {
                return;
            }

            switch (msg.CollectionType)
            {
                case CollectionType.SuitCollection:
                    mapData.IsSuitCollectionCompleted = true;
                    break;

                case CollectionType.ClothesCollection:
                    break;

                case CollectionType.LevelProgressCollection:
                    break;
				default:
					break;
            }
        }
    }



    #region new day ref
    void UpdateNewDayNtf(Protocol protol)
    {
        // Clearing newDaysInfo makes GetSubjectStateIsInNewDay return true once more for every
        // key. The day's data is requested again before the NewDayNtf broadcast.
        newDaysInfo.Clear();
           
        DoNewDayMethod();
        Messenger<MsgGlobal>.Broadcast(MsgGlobal.NewDayNtf);
    }

    void DoNewDayMethod()
    {
        //需要重新请求所有内容的在这先弄好
        NetworkLogic.SendProto(new MapListReq(), needRsp : false);

        TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("DailyQuestNtf"));
        NetworkLogic.SendProto(new ActivityListReq(), needRsp : false);

        NetworkLogic.SendProto(new GetSignInRewardInfoReq(), true);

        // Red packet and daily pay details are fetched for the first configured id of each type.
        ReqActivityItemData(ActivityType.RedPacket);
        ReqActivityItemData(ActivityType.DailyPay);
        NetworkLogic.SendProto(new GetSignInRewardInfoReq(), false);

        SendMailInfoReq();
    }
    #endregion

    void OnMapUpdateNtf(Protocol protol)
    {
        MapListUpdataNtf msg = NetworkLogic.ParseProtocol<MapListUpdataNtf>(protol);
        GlobalNetworkDB.Instance.UpdateMapData(msg);

    }

    /// <summary>
    /// 新解锁关卡显示
    /// </summary>
    /// <param name="protol"></param>
    void OnLevelItemNtf(Protocol protol)
    {
        UnlockLevelNtf ntf = NetworkLogic.ParseProtocol<UnlockLevelNtf>(protol);

        if (ntf != null)
        {
            GlobalNetworkDB.Instance.UpdateNewLevelItemNtf(ntf.LevelIds);
        }
    }

    #endregion

	/// <summary>
	/// 退出现在的剧情
	/// </summary>
	public void ExitOldScenario()
	{
        // Tells the server the level has been left, restores free-mode clothes and marks the game
        // as back in the hall.
        NetworkLogic.SendProto(new Protocols.LeaveLevelReq(), false);
        ResetPlayerActorClothes2Free();
		this.CurGameState = GameState.Hall;
	}

	/// <summary>
	/// 更改打主角衣服为自由模式
	/// </summary>
	public void ResetPlayerActorClothes2Free()
	{
		// The dress mode is set first, so DressOrigialCloths runs under Free mode.
		// Instance.MainActor is this controller's actor whenever Instance is this object.
		MainActor.SetDressUpMode (PlayerEquipMode.Free);
		StartCoroutine (Instance.MainActor.DressOrigialCloths());
	}

    /// <summary>
    /// Listen to atrribute change.
    /// 监听属性值改变
    /// </summary>
    public void ListenAttrChange()
    {
        // Detaching the previous tag keeps a single registration, because OnPlayerInfoNtf calls
        // this on every login.
        if (attrEventTag != null)
        {
            EventController.Instance.EventSystem.DetachHandler(attrEventTag);
        }
        attrEventTag = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventPlayerAttrUpdate>>(EventId.Event_PlayerAttrUpdate, HandleEventPlayerAttrUpdate);
    }

    EventTag attrEventTag;

    /// <summary>
    /// Handle the event that attribute is updated.
    /// 处理属性改变
    /// </summary>
    /// <param name="ev"></param>
    void HandleEventPlayerAttrUpdate(EventPlayerAttrUpdate ev)
    {
        // CheckField receives the method name, the event and mainActorAttr; a false result skips
        // the SDK sync.
        if (!GlobalFunc.CheckField("GameMainController.HandleEventPlayerAttrUpdate", ev, this.mainActorAttr))
        {
            return;
        }
		#region communication with SDK
		// A Level change updates the SDK's role level and clears levelUpgradeInfos, so
		// GetUpGradeState reports true once more for each key. A Name change only updates UserInfo
		// locally.
		if (ev.AttrKey == "Level") {
			UserInfo.RoleLevel = this.mainActorAttr.Level.ToString ();
			ChannelInfo.SyncExtendData ();
			levelUpgradeInfos.Clear ();
		} else if (ev.AttrKey == "Name") {
            this.UserInfo.RoleName = this.mainActorAttr.Name;
		}
		#endregion
    }

    /// <summary>
    /// 用于和sdk通信的用户信息
    /// </summary>
    public PUserInfo UserInfo = new PUserInfo
    {
        AccountID = string.Empty,
        UserName = string.Empty,
        PUID = string.Empty,
        ServerID = "0",
        ServerName = string.Empty,
        RoleId = string.Empty,
        RoleName = string.Empty,
        RoleLevel = "0",
        PID = "0",
        PaymentString = string.Empty,
        Money = string.Empty,
        Group = string.Empty,
        VipLevel = string.Empty,
        IsFirstCreatRole = "0"
    };
    /// <summary>
    /// 检测某个系统升级（不在是升级特定状态的专用），获得升级信息，获得之后隐藏。
    /// </summary>
    /// <param name="newGradeKey"></param>
    /// <returns></returns>
    public bool GetUpGradeState(string newGradeKey)
    {
        bool IsNeedShowUpgradeInfo;

        // Reports true once per key until levelUpgradeInfos is cleared. For key A, the first call
        // stores true, flips it to false and returns true; the second call finds false and returns
        // false. After a Level update clears the dictionary, A returns true again.
        if (!levelUpgradeInfos.TryGetValue(newGradeKey, out IsNeedShowUpgradeInfo))
        {
            levelUpgradeInfos[newGradeKey] = true;

            IsNeedShowUpgradeInfo = true;
        }

        if (IsNeedShowUpgradeInfo)
        {
            levelUpgradeInfos[newGradeKey] = false;
        }

        return IsNeedShowUpgradeInfo;
    }

    /// <summary>
    /// 判断某个子系统的是否是“New”次数，每次查询之后将状态设置为false，重复查询则返回false
    /// </summary>
    /// <param name="subjectKey"></param>
    public bool GetSubjectStateIsInNewDay(string subjectKey)
    {
        bool IsInState;

        // Same one-shot pattern, scoped to newDaysInfo. UpdateNewDayNtf and ClearDatas clear that
        // dictionary, and ResetIsInNewDay removes single keys.
        if (!newDaysInfo.TryGetValue(subjectKey, out IsInState))
        {
            newDaysInfo[subjectKey] = true;

            IsInState = true;
        }

        if (IsInState)
        {
            newDaysInfo[subjectKey] = false;
        }

        return IsInState;
    }

    /// <summary>
    /// 重置为隐藏状态（用于保留在某个子界面，而游戏系统自动更新）
    /// </summary>
    /// <param name="subjectKey"></param>
    public void ResetIsInNewDay(string subjectKey)
    {
        // Removing the key instead of storing true sends the next query down the unseen path, so
        // it returns true.
        newDaysInfo.Remove(subjectKey);
    }

    void OnApplicationQuit()
    {
        // Saves the locally kept new-item markers when the application quits.
        PackageNetData data = this.GetPackageNetData;
        if (data != null)
        {
            data.SaveLocalNewItemData();
        }
    }

    /// <summary>
    /// 获取进度的最终状态(进度最大关卡，当前关卡最大地图)，背景资源已天成，默认地图已经进入，仅需找到进入地图中的大关后的关卡，默认不一定已进入(找到未通关大关，该大关的最小关卡 -1 ，或者是 最大关卡状态，如果都不符合返回常量)
    /// </summary>
    /// <param name="difficultyType"></param>
    /// <returns></returns>
    public void GetMaxLvelInfo( EDifficulty difficultyType, out int levelId, out int mapId )
    {
        // Walks the maps in ascending id order. Normal reads MaidenState and every other
        // difficulty reads PrincessState. The default level is FirstPrincessLevelId only for High
        // and FirstGirlLevelId otherwise.
        int defalutLevelId = difficultyType != EDifficulty.High ?
                                ConstValueDB.Instance.GetConstByKey("FirstGirlLevelId") : ConstValueDB.Instance.GetConstByKey("FirstPrincessLevelId");
        int defalutMapId = ConstValueDB.Instance.GetConstByKey("FirstMapId");
        int systemMaxMapId = ConstValueDB.Instance.GetConstByKey("NowMaxMapId");

        List<int> mapIds = new List<int>(GlobalNetworkDB.Instance.MapDatas.Keys);

        // The subtraction comparator sorts ascending: keys 3, 1, 2 become 1, 2, 3.
        mapIds.Sort((int x, int y) => { return x - y; });

        for (int i = 0; i < mapIds.Count; ++i)
        {
            OtomeMapData dicVal;

            GlobalNetworkDB.Instance.MapDatas.TryGetValue(mapIds[i], out dicVal);
            
            if (dicVal != null)
            {
                State state = difficultyType == EDifficulty.Normal ? dicVal.MaidenState : dicVal.PrincessState;

                // A map in passedlevels, or the NowMaxMapId map in passed, ends the search with
                // that map and level -1. With NowMaxMapId 5 and Normal, for example, map 1 in
                // passed is skipped, map 2 updates the defaults, and map 3 in passedlevels returns
                // map 3 with level -1.
                if (state == State.passedlevels || (mapIds[i] == systemMaxMapId && state == State.passed))
                {
                    mapId = mapIds[i];
                    levelId = -1;
                    return;
                }

                if (state == State.passed)
                {
                    continue;
                }

                foreach (var level in dicVal.Levels)
                {
                    // Branch levels (BranchID not 0) and levels of other difficulties never affect
                    // the result.
                    if (level.Value.BranchID == 0 && level.Value.Difficulties == (int)difficultyType)
                    {
                        if (difficultyType == EDifficulty.Normal)
                        {
                            if (level.Value.LevelState != Protocols.State.locked)
                            {
                                defalutLevelId = level.Key;
                                defalutMapId = level.Value.MapID;
                            }
                        }
                        else
                        {
                            // For any difficulty other than Normal, the first main level not yet
                            // passed is returned at once, following the enumeration order of the
                            // map's Levels.
                            if (level.Value.LevelState != Protocols.State.passed)
                            {
                                levelId = level.Key;

                                mapId = level.Value.MapID;

                                return;
                            }
                        }
                    }
                }
            }
        }
        
        // Reached when no map returned early. Normal gets the last unlocked main level seen; any
        // difficulty gets the configured first level and FirstMapId when nothing was found.
        levelId = defalutLevelId;
        mapId = defalutMapId;
    }

    public void SetMainPlayerTrans(Vector3 pos, Vector3 rotate)
    {
        // Unity's object test is false for a missing or destroyed player, so the call does nothing
        // in that case.
        if (mainPlayer)
        {
            mainPlayer.transform.position = pos;
            mainPlayer.transform.rotation = Quaternion.Euler(rotate);
        }
    }

    public MotionController GetMainPlayerMotionCtrl()
    {
        if (mainPlayer)
        {
            return mainPlayer.GetComponent<MotionController>();
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 返回系统解锁条件状态
    /// </summary>
    /// <param name="unlockType"></param>
    /// <returns></returns>
    public SystemUnlockConditionStruct GetSystemUnlockStatus(ESystemType unlockType)
    {
        // A missing key is logged and treated as unlocked, with IsFirst left at its default value.
        if (systemUnlockConditions.ContainsKey(unlockType))
        {
            return systemUnlockConditions[unlockType];
        }
        Logger.LogError(string.Format("SystemUnlockConditions  dont have key {0} ", unlockType));

        return new SystemUnlockConditionStruct() { IsUnlocked = true };
    }

    private void ChangeLoginAccout()
    {
    }

	/// <summary>
	/// Sets the state of the chang login button.
	/// 更改登陆切换按钮的状态 
	/// </summary>
	/// <param name="btn">切换登陆按钮</param>
	public void SetChangeLoginBtnState( UIButton btn )
	{
		// The switch-login button is hidden regardless of its current state.
		btn.gameObject.SetActive(false);
	}

    // Update is called once per frame
    void Update()
    {
        // On the Escape key, which Unity also reports for the Android back button, the platform
        // logout message is sent.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Logger.Log("Click Escape, Exit Game.");
            PCommonLogic.SendLoginOutMessage();
        }
    }

    /// <summary>
    /// 分享结果回调
    /// </summary>
    public void OnShareCompleted(string info)
    {
        OtomePlatformLogic.SubmitUmengEvent("fxwc");
        Logger.Log(string.Format("Share completed , info is {0}", info));
    }
    private bool IsShowSendRedPackage;

    /// <summary>
    /// Facebook好友邀请回调
    /// </summary>
    /// <param name="friendNums"></param>
    public void OnMessageFacebookInvitation(string friendNums)
    {
        // A null or non-numeric count leaves friendNum at 0, which is still sent as the reward
        // index.
        int friendNum = 0;
        if (friendNums != null)
        {
            int.TryParse(friendNums, out friendNum);
        }
        Logger.Log("[Activity]FacebookInvite" + friendNums + " Success.");

        //发送协议
        Protocols.ActivityPutRewardReq req = new Protocols.ActivityPutRewardReq();
        req.index = friendNum;
        req.id = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetLocalDataByType(ActivityType.FacebookInvite).Id;
        NetworkLogic.SendProto(req, needRsp: false);
    }
    /// <summary>
    /// Facebook内购好朋友邀请返回
    /// </summary>
    /// <param name="msgentry"></param>
    void OnFacebookInviteDetailNtf(Protocol msgentry)
    {
        FacebookInviteDetailNtf ntf = NetworkLogic.ParseProtocol<FacebookInviteDetailNtf>(msgentry);
        if (ntf == null) return;
        // A NeedInviteNum of 0 with a non-empty reward list shows the rewards followed by a
        // success tip. A positive count shows how many more invites are needed. Any other case
        // shows nothing.
        if (ntf.NeedInviteNum == 0 && ntf.Rewards != null)
        {
            if (ntf.Rewards.Count > 0)
            {
                AwardItemController.Show(ntf.Rewards, () => { TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("FacebookInviteSuccess")); }, true, 6, false);
            }
        }
        else if (ntf.NeedInviteNum > 0)
        {
            TipsManager.Instance.ShowSmallTips(string.Format(GameConstDB.Instance.GetConstByKey("FacebookInviteFalse"), ntf.NeedInviteNum));
        }
    }

    public void ShowVNFaceBook(ActivityType type)
    {
        // Unlisted activity types return before any request. The three Facebook types hand off to
        // the platform first and then send a detail request for that activity.
        switch (type)
        {
            case ActivityType.FacebookFansGroup:
                PCommonLogic.SendFacebookCircleMessage();
                Logger.Log("[Activity]FacebookFansGroup Success.");
                break;
            case ActivityType.FacebookTribeGrid:
                PCommonLogic.SendFacebookFacebookTribeMessage();
                Logger.Log("[Activity]FacebookTribeGrid Success.");
                break;
            case ActivityType.FacebookInvite:
                PCommonLogic.SendFacebookInvitationMessage(OnMessageFacebookInvitation);
                Logger.Log("[Activity]FacebookInvite Success.");
                break;
            default:
                return;
        }
        SendFacebookNoticeState(type);
    }

    void SendFacebookNoticeState(ActivityType mType)
    {
        ActivityDetailReq req = new ActivityDetailReq();
        // The activity id is looked up by type in local data, and its detail is requested without
        // needRsp.
        req.id = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetLocalDataByType(mType).Id;
        NetworkLogic.SendProto(req, needRsp: false);
    }
}

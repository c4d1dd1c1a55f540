/*
 * Runs the guild module's screens. On a normal entry, a player without a guild sees the rank view,
 * and the module waits for a re-enter message. A player with a guild gets message and network
 * handlers registered first, and then building-list and member-list requests are sent. The
 * member-list response asks for guild info, and the guild-info response stores the data and
 * reopens the sub-screen that SaveSystemInfo last recorded in curSociatyScene. Sub-views are
 * loaded as prefabs on first use and cached. Mall and goddess views wait for a building-list
 * response through callBackHandler, and map views wait for a map-list response through
 * ShowMapCallBackAction.
 */
using System;
using UnityEngine;
using Protocols;

public class SociatyCtrl : UiLogicBase
{
    /// <summary>
    /// Values are stored in curSociatyScene and saved by SaveSystemInfo. ShowHistoryScene turns
    /// them back into views, and Goddess falls back to the main view there.
    /// </summary>
    public enum SociatyScene
    {
        Default,
        Map,
        Manager,
        Goddess,
        MsgQuest,
        Mall,
    }

    public class SociatyDecorator : AbsModuleInOutDecorator
    {
        /// <summary>
        /// The number comes straight from the first InternalSrcIds entry by cast. A value outside
        /// these four matches no case in SitchToShowSociatyJumpScene, so nothing beyond InitSociaty
        /// runs.
        /// </summary>
        public enum DecoratorJumpScene
        {
            Main = 1,
            TaoleleView = 2,
            JumboCourt = 3,
            MapExhange = 4,
        }

        SociatyCtrl sociatyCtrl;

        public SociatyDecorator()
            : base()
        {
        }

        /// <summary>
        /// Acts only when the controller really is a SociatyCtrl. Setting IsOriginalEnter makes
        /// OnGuildInfoRsp skip ShowHistoryScene and makes ShowMallView install the decorator back
        /// action.
        /// </summary>
        public override void DecorateModule(IModuleInOutCtrl ctrl)
        {
            sociatyCtrl = ctrl as SociatyCtrl;

            if (sociatyCtrl == null)
            {
                return;
            }

            canHideLoading = false;

            sociatyCtrl.IsOriginalEnter = true;

            sociatyCtrl.mainActorAttr = GameMainController.Instance.MainActorAttr;
        }

        public override void InitSync(params object[] args)
        {
            // The item source info is expected at argument index 0. A missing object or an empty
            // id array leaves the default jump to Main.
            ItemSourceInfo itemInfo = GlobalFunc.ArgsParse<ItemSourceInfo>(0, args);

            DecoratorJumpScene jumpScene = DecoratorJumpScene.Main;

            if (itemInfo != null && itemInfo.InternalSrcIds.Length > 0)
            {
                jumpScene = (DecoratorJumpScene)itemInfo.InternalSrcIds[0];
            }

            SitchToShowSociatyJumpScene(jumpScene);
        }

        /// <summary>
        /// Stays a no-op when DecorateModule was given a controller of another type, because
        /// sociatyCtrl is then null.
        /// </summary>
        public override void FinilizeSync()
        {
            if (sociatyCtrl != null)
            {
                sociatyCtrl.FinilizeSync();
            }
        }

        /// <summary>
        /// 显示跳转场景
        /// </summary>
        /// <param name="jumpTarget">跳转的目标场景</param>
        void SitchToShowSociatyJumpScene(DecoratorJumpScene jumpTarget)
        {
            sociatyCtrl.HideAll();

            // InitSociaty registers listeners and sends the building and member list requests
            // before the chosen jump target installs its pending callback.
            sociatyCtrl.InitSociaty();

            switch (jumpTarget)
            {
                case DecoratorJumpScene.Main:
                    // Main clears IsOriginalEnter, so the later guild-info response restores the
                    // saved scene as on a normal entry.
                    sociatyCtrl.DecoratorToMain();
                    break;
                case DecoratorJumpScene.JumboCourt:
                    sociatyCtrl.DecoratorToJumboCourt();
                    break;
                case DecoratorJumpScene.MapExhange:
                    sociatyCtrl.DecoratorShowMapExchangeView();
                    break;
                case DecoratorJumpScene.TaoleleView:
                    sociatyCtrl.DecoratorShowTaoleleView();
                    break;
            }
        }
    }

    /// <summary>
    /// Last shown sub-screen, Default until a Show method sets it. The member-list response, the
    /// building level-up display and SaveSystemInfo all read it.
    /// </summary>
    SociatyScene curSociatyScene;

    /// <summary>
    /// 是否是由其他模块跳转而来
    /// </summary>
    bool IsOriginalEnter = false;

    [SerializeField]
    UISociatyView mainView;

    SociatyDefaultCtrl defaultCtrl;
    SociatyManageCtrl manageCtrl;
    SociatyMsgBoardCtrl msgBoardCtrl;
    SociatyCouncilCtrl councilCtrl;

    UISociatyBuildingUpgradeView buildingUpgradeView;

    SociatyMallCtrl mallCtrl;
    SocialtyMapCtrl mapCtrl;
    SociatyGoddessStatueCtrl goddessCtrl;

    // 公会数据
    SociatyNetDatas netDatas;
    // 公会组织Db
    SociatyOrganizationDB orgDB;
    // 公会数据Db
    SociatyBaseDB baseData;
    // 捐献数据Db
    SociatyDonateDB donateDB;

    // 玩家自身属性(用于区别当前玩家有无公会)
    PlayerAttribute mainActorAttr;

    SociatyRuntimeSceneData sceneData;

    /// <summary>
    /// Keeps the member award popup to one showing per controller instance. Only ShowMemberAward
    /// sets it, and this class does not reset it.
    /// </summary>
    bool isShowedMemberAward = false;

    /// <summary>
    /// Pending action run by OnGuildMapListRsp on a successful map list. Each new map request
    /// overwrites the earlier one.
    /// </summary>
    System.Action ShowMapCallBackAction;
    /// <summary>
    /// Pending action run by OnGuildBuildingListRsp. Each ShowMall or ShowGoddess call replaces any
    /// earlier one, so only the latest request opens a view.
    /// </summary>
    System.Action callBackHandler;

    /// <summary>
    /// StartTimers adds each scheduled timer here, and StopTimers removes them from the Timer
    /// system.
    /// </summary>
    System.Collections.Generic.List<Timer.TimerHandler> handlers = new System.Collections.Generic.List<Timer.TimerHandler>();

    /// <summary>
    /// Records every prefab name that LoadView requests, so FinilizeSync can unload them together.
    /// </summary>
    AssetNameCache assetCache = new AssetNameCache();

    protected override GameScene CurLogicScene
    {
        get { return GameScene.Sociaty; }
    }

    /// <summary>
    /// Builds the twelve positional values passed with the guild info to mainView.Show, so their
    /// order must match what the view expects. It needs InitDataAndEvent to have run and
    /// MySociatyInfo to be filled by a guild-info response. At level 3, the member count is orgDB's
    /// difference between levels 3 and 4, followed by donate tiers 1 and 2 and the stone act value.
    /// </summary>
    string[] Statements
    {
        get
        {
            SociatyNetInfo _sociatyInfo = netDatas.MySociatyInfo;
            int _curLv = _sociatyInfo.RawInfo.level;
            int _curLvMemberCount = orgDB.GetMemberDiff(_curLv, _curLv + 1);
            Otome.SocialDatas.SociatyDonateData _donateData1 = donateDB.GetSociatyCostData (1);
            Otome.SocialDatas.SociatyDonateData _donateData2 = donateDB.GetSociatyCostData (2);

            return new string[]
            {
                _curLv.ToString (),
                _sociatyInfo.Exp.ToString(),
                _sociatyInfo.MaxExp.ToString (),
                _curLvMemberCount.ToString (),
                GameConstDB.Instance.GetConstByKey("SociatyTaskAct"),
                _donateData1.GuildExp.ToString (),
                _donateData1.Act.ToString (),
                _donateData1.DailyCount.ToString (),
                _donateData2.GuildExp.ToString (),
                _donateData2.Act.ToString (),
                _donateData2.DailyCount.ToString(),
                baseData.StoneAct.ToString(),
            };
        }
    }

    /// <summary>
    /// The saved LastSaveScene is what ShowHistoryScene reads back on the next normal entry.
    /// </summary>
    public override void SaveSystemInfo(bool isRestore = false)
    {
        SociatyRuntimeSceneData _runtimeData = new SociatyRuntimeSceneData(GameScene.Sociaty, isRestore);
        _runtimeData.LastSaveScene = curSociatyScene;
        SceneManager.Instance.SaveSystemData(_runtimeData);
    }

    public override void InitSync(params object[] args)
    {
        // Sets the daily flag and saves the records only on the first open, so later opens write
        // nothing.
        if (!GameRecordConfig.TodayOpenSociaty)
        {
            GameRecordConfig.TodayOpenSociaty = true;
            GameRecordConfig.SaveRecords();
        }

        HideAll();

        IsOriginalEnter = false;

        mainActorAttr = GameMainController.Instance.MainActorAttr;

        // Guild 0 means no guild. The RenterSociaty listener runs InitSociaty later, for example
        // after joining, while the rank view is shown now.
        if (mainActorAttr.Guild == 0)
        {
            Messenger<MsgSociaty>.Listen(MsgSociaty.RenterSociaty, InitSociaty);
            ShowRank();
        }
        else
        {
            // Keeps the loading screen up until OnGuildInfoRsp allows hiding it.
            m_CanHideLoading = false;
            InitSociaty();
        }
    }

    /// <summary>
    /// UI的注册事件前置于数据的请求, 防止快速返回响应数据在这里被忽略
    /// </summary>
    void InitSociaty()
    {
        // The loading screen stays up here as well, since the first screen only appears after the
        // guild-info response.
        m_CanHideLoading = false;
        InitDataAndEvent();
        ReqNecessaryNetData();
    }

    void InitDataAndEvent()
    {
        // 初始化数据
        netDatas = NetDataMgr.GetNetData<SociatyNetDatas>();
        orgDB = DatabaseMgr.GetGameDB<SociatyOrganizationDB>(false);
        donateDB = DatabaseMgr.GetGameDB<SociatyDonateDB>(false);
        baseData = DatabaseMgr.GetGameDB<SociatyBaseDB>(false);

        ListenEvents();
    }

    /// <summary>
    /// The building-list response fills building info and runs any pending callBackHandler. The
    /// member-list response then chains into a guild-info request that finally shows a view.
    /// </summary>
    void ReqNecessaryNetData()
    {
        NetworkLogic.SendProto(new GuildBuildingListReq(), false);
        NetworkLogic.SendProto(new GuildMemberListReq(), false);

        StartTimers();
    }

    public override void FinilizeSync()
    {
        // Timers are stopped first so no scheduled member-list request fires after the data is
        // cleared.
        StopTimers();

        if (netDatas != null)
        {
            netDatas.Clear();
        }

        // Drops every MsgSociaty listener, including the RenterSociaty one added in InitSync.
        Messenger<MsgSociaty>.CleanEvents();

        assetCache.UnloadAll();
    }

    void ListenEvents()
    {
        Messenger<MsgSociaty>.Listen(MsgSociaty.Quit, Quit);
        Messenger<MsgSociaty>.Listen(MsgSociaty.QuitModule, BackCommonMethod);
        Messenger<MsgSociaty>.Listen(MsgSociaty.ShowRank, ShowRank);
        Messenger<MsgSociaty>.Listen(MsgSociaty.ShowManage, ShowManage);
        Messenger<MsgSociaty>.Listen(MsgSociaty.ShowMsgBoard, ShowMsgBoard);
        Messenger<MsgSociaty>.Listen(MsgSociaty.ShowCouncil, ShowCouncil);
        // The wrapper is needed because ShowMall takes a page argument. Opening from the message
        // always targets the main mall page.
        Messenger<MsgSociaty>.Listen(MsgSociaty.ShowMall, () => { ShowMall(SociatyMallCtrl.MallPage.Main); });
        Messenger<MsgSociaty>.Listen(MsgSociaty.ShowMap, ShowMap);
        Messenger<MsgSociaty>.Listen(MsgSociaty.ShowGoddess, ShowGoddess);
        Messenger<MsgSociaty>.Listen(MsgSociaty.QuitSociaty, QuitSociaty);
        Messenger<MsgSociaty>.Listen(MsgSociaty.DisbandSociaty, DisbandSociaty);

        // Each protocol id is routed to one handler here. The request side is spread across the
        // Show and Req methods below.
        AddNetworkHandler(ProtoID.CMD_GUILD_INFO_RSP, OnGuildInfoRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_QUIT_RSP, OnGuildQuitRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_DISBAND_RSP, OnGuildDisbandRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_QUIT_NTF, OnGuildQuitNef);
        AddNetworkHandler(ProtoID.CMD_GUILD_MEMBERLIST_RSP, OnGuildMemberListRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_BUILDINGLIST_RSP, OnGuildBuildingListRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_GETMAPLIST_RSP, OnGuildMapListRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_APPLYLIST_RSP, OnGuildApplyListRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_REDENVELOPELIST_RSP, OnGuildRedEnvelopeListRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_BUILDINGLEVELUPREWARDLIST_RSP, OnBuildingLevelupRewardListRsp);
    }

    void OnGuildQuitNef(Protocol msgentry)
    {
        GuildQuitNtf _guildNtf = NetworkLogic.ParseProtocol<GuildQuitNtf>(msgentry);

        // The tip text key is built from the notification's reason, so reason 2 reads the constant
        // "Sociaty2". Confirming the tip calls Quit.
        string keyName = "Sociaty" + _guildNtf.reason;

        TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey(keyName), Quit);
    }

    void OnGuildDisbandRsp(Protocol msgentry)
    {
        DisbandGuildRsp _disbandRsp = NetworkLogic.ParseProtocol<DisbandGuildRsp>(msgentry);

        // Error 0 means success: the local guild info is removed before leaving. Any other code
        // only shows the network error and keeps the module open.
        if (_disbandRsp.error == 0)
        {
            // 移除公会本地数据
            NetDataMgr.Remove<SociatyNetInfo>();

            Quit();
            return;
        }

        GlobalFunc.ShowNetworkError(_disbandRsp.error);
    }

    void OnGuildQuitRsp(Protocol msgentry)
    {
        QuitGuildRsp _quitRsp = NetworkLogic.ParseProtocol<QuitGuildRsp>(msgentry);

        // Follows the same success and error handling as the disband response.
        if (_quitRsp.error == 0)
        {
            // 移除公会本地数据
            NetDataMgr.Remove<SociatyNetInfo>();

            Quit();
            return;
        }

        GlobalFunc.ShowNetworkError(_quitRsp.error);
    }

    void OnGuildInfoRsp(Protocol msgentry)
    {
        GuildInfoRsp _rospBody = NetworkLogic.ParseProtocol<GuildInfoRsp>(msgentry);

        if (_rospBody == null)
        {
            return;
        }

        netDatas.SerializeMyInfo(_rospBody);

        // Hiding is allowed by default. ShowHistoryScene sets it back to false for the Map case,
        // so loading stays up until ShowMapView runs after the map list arrives.
        m_CanHideLoading = true;

        // A decorator entry has already chosen its own screen, so the saved scene is not restored.
        if (!IsOriginalEnter)
        {
            ShowHistoryScene();
        }

        if (m_CanHideLoading)
        {
            SceneManager.Instance.HideLoading();
        }
    }

    void OnGuildMemberListRsp(Protocol msgentry)
    {
        GuildMemberListRsp _rspBody = NetworkLogic.ParseProtocol<GuildMemberListRsp>(msgentry);

        if (_rspBody == null)
        {
            return;
        }

        netDatas.SerializeMember(_rspBody);

        // Members are stored first so the rank sync works on the new list.
        netDatas.SyncMemberRank();

        // On first entry curSociatyScene is still Default, so this request is what leads to
        // OnGuildInfoRsp showing the first screen.
        if (curSociatyScene != SociatyScene.Manager)
        {
            // 再次请求最新的公会数据
            NetworkLogic.SendProto(new GuildInfoReq(), false);
        }
    }

    void OnGuildApplyListRsp(Protocol msgentry)
    {
        GuildApplyListRsp _roleRsp = NetworkLogic.ParseProtocol<GuildApplyListRsp>(msgentry);

        if (_roleRsp == null)
        {
            return;
        }

        netDatas.SerializeApply(_roleRsp);
    }

    void ShowMemberAward()
    {
        // The popup appears when either reward list has entries. If the prefab fails to load, the
        // flag stays false and the next ShowMain tries again.
        if (isShowedMemberAward) return;

        if (netDatas.MemberActRewards.Count > 0 || netDatas.MemberRankRewards.Count > 0)
        {
            UIMemberActAward awardView = null;
            LoadView("MemberActAward", ref awardView);

            if (awardView != null)
            {
                // Caps the top ranks at three. With two members, GetRange(0, 2) is used, which
                // avoids an out-of-range request.
                int maxLength = Mathf.Min(3, netDatas.MemberRank.Count);

                awardView.Show(new MemberActAward()
                {
                    ActRewards = netDatas.MemberActRewards,
                    RankRewards = netDatas.MemberRankRewards,
                    MyInfo = netDatas.MyMemberInfo,
                    TopRanks = netDatas.MemberRank.GetRange(0, maxLength)
                });

                isShowedMemberAward = true;
            }
        }
    }

    void StartTimers()
    {
        // Schedules a member-list refresh at the next 05:00 server time. At 04:30 the target is
        // 05:00 today, while at 05:00 or 14:00 it is 05:00 tomorrow.
        DateTime _now = SyncTime.CurServerTime;
        DateTime _tempTime = _now;

        if (_now.Hour >= 5)
        {
            _tempTime = _now.AddDays(1);
        }

        DateTime _tmrTime = new DateTime(_tempTime.Year, _tempTime.Month, _tempTime.Day, 5, 0, 0);

        Timer.TimerHandler _handler = null;

        _handler = Timer.RegFixedSchedule(SyncTime.DiffSecondsTime(_tmrTime), () =>
        {
            NetworkLogic.SendProto(new GuildMemberListReq(), true);
        });

        handlers.Add(_handler);
    }

    void StopTimers()
    {
        for (int i = 0; i < handlers.Count; i++)
        {
            handlers[i].RemoveTimer();
        }
    }

    void Quit()
    {
        // IsCameFromOri already navigates back when origin data exists. The hall is shown only
        // otherwise.
        if (!IsCameFromOri())
        {
            SceneManager.Instance.ShowScene(GameScene.Hall);
        }
    }

    /// <summary>
    /// mainView is serialized and hidden directly. The other views are hidden only once loaded, and
    /// defaultCtrl, mallCtrl and goddessCtrl are not touched here.
    /// </summary>
    void HideAll()
    {
        mainView.Hide();

        if (null != manageCtrl) manageCtrl.Hide();
        if (null != msgBoardCtrl) msgBoardCtrl.Hide();
        if (null != councilCtrl) councilCtrl.Hide();
        if (mapCtrl != null) mapCtrl.Hide();
    }

    void ShowHistoryScene()
    {
        // Without saved runtime data the module opens the main view.
        SociatyScene targetScene = SociatyScene.Default;

        if (SceneManager.Instance.GetRuntimeSceneData(GameScene.Sociaty, ref sceneData) && sceneData != null)
        {
            targetScene = sceneData.LastSaveScene;
        }

        switch (targetScene)
        {
            case SociatyScene.Manager:
                ShowManage();
                break;
            case SociatyScene.Map:
                m_CanHideLoading = false;
                ShowMap();
                break;
            case SociatyScene.Mall:
                ShowMall(SociatyMallCtrl.MallPage.Main);
                break;
            case SociatyScene.Default:
            case SociatyScene.Goddess:
                // Default and Goddess both request building level-up rewards, whose response may
                // add an upgrade popup over the main view.
                NetworkLogic.SendProto(new BuildingLevelupRewardListReq(), false);
                ShowMain();
                break;
            case SociatyScene.MsgQuest:
                ShowMsgBoard();
                break;
        }
    }

    /// <summary>
    /// Returns at once when the view is already loaded, so each prefab is instantiated at most
    /// once. The name is cached even if loading returns null.
    /// </summary>
    void LoadView<T>(string prefabName, ref T ctrl) where T : MonoBehaviour
    {
        if (null != ctrl)
        {
            return;
        }

        ctrl = ResourceMgr.LoadAsset<T>(AssetManage.AssetType.Prefab, prefabName);

        assetCache.Cache(AssetManage.AssetType.Prefab, prefabName);

        if (ctrl != null)
        {
            ctrl.transform.parent = transform;
            ctrl.transform.ResetTransform();
        }
    }

    void ShowMain()
    {
        // The apply list and red envelopes are requested again on each return to the main view.
        NetworkLogic.SendProto(new GuildApplyListReq(), false);
        ReqRedPackageInfo();

        HideAll();

        // Statements needs MySociatyInfo, so this must run after a guild-info response.
        mainView.Show(netDatas.MySociatyInfo, Statements);

        ShowMemberAward();

        curSociatyScene = SociatyScene.Default;
    }

    void BackCommonMethod()
    {
        if (!IsCameFromOri ())
        {
            ShowMain();
        }
    }

    /// <summary>
    /// 判断是否是从其它模块跳转来
    /// </summary>
    bool IsCameFromOri()
    {
        if (SceneManager.Instance.IsHaveOriginalData)
        {
            SceneManager.Instance.BackToPrevSystem();
            return true;
        }

        return false;
    }

    void ShowRank()
    {
        LoadView("SociatyDefault", ref defaultCtrl);

        if (null == defaultCtrl)
        {
            return;
        }

        HideAll();

        // Does not change curSociatyScene, so a saved scene is unaffected by showing the rank
        // view.
        defaultCtrl.Show(mainActorAttr.Guild != 0);
    }

    void ShowManage()
    {
        LoadView("SociatyManage", ref manageCtrl);

        if (null == manageCtrl)
        {
            return;
        }

        HideAll();

        manageCtrl.Show();

        curSociatyScene = SociatyScene.Manager;
    }

    void ShowMsgBoard()
    {
        LoadView("SociatyMsgBoard", ref msgBoardCtrl);

        if (null == msgBoardCtrl)
        {
            return;
        }

        HideAll();

        curSociatyScene = SociatyScene.MsgQuest;

        msgBoardCtrl.Show();
    }

    void ShowCouncil()
    {
        LoadView("SociatyCouncil", ref councilCtrl);
         
        if (null == councilCtrl)
        {
            return;
        }

        HideAll();

        councilCtrl.Show();

        // The council is recorded as Default, so a restore reopens the main view instead.
        curSociatyScene = SociatyScene.Default;
    }

    void ShowMap()
    {
        // Nothing is shown yet. ShowMapView runs only when the map-list response succeeds.
        NetworkLogic.SendProto(new GuildMapListReq(), true);

        ShowMapCallBackAction = ShowMapView;
    }

    void ShowMapView()
    {
        // Releases the loading screen held by ShowHistoryScene's Map case.
        if (!m_CanHideLoading)
        {
            m_CanHideLoading = true;
            SceneManager.Instance.HideLoading();
        }

        LoadView("SociatyMap", ref mapCtrl);

        if (mapCtrl == null) return;

        HideAll();

        mapCtrl.ShowMainMap();

        curSociatyScene = SociatyScene.Map;
    }

    void OnGuildMapListRsp(Protocol proto)
    {
        GuildMapListRsp _ntfBody = proto.GetBody() as GuildMapListRsp;

        // On success the map data is stored before the pending callback runs once and is cleared.
        // On an error the callback stays pending for the next successful response.
        if (_ntfBody != null && _ntfBody.ErrCode == 0)
        {
            SociatyMapOnLineData _mapOnLineData = NetDataMgr.GetNetData<SociatyMapOnLineData>();

            _mapOnLineData.SerializeMapDatas(_ntfBody);

            GlobalFunc.InvokeCallback(ShowMapCallBackAction);
            ShowMapCallBackAction = null;
        }
        else if (_ntfBody != null)
        {
            GlobalFunc.ShowNetworkError(_ntfBody.ErrCode);
        }
    }

    void ShowMall(SociatyMallCtrl.MallPage targetPage)
    {
        NetworkLogic.SendProto(new GuildBuildingListReq(), false);

        // The page is captured in the closure so the mall opens it once the building list arrives.
        callBackHandler = delegate { ShowMallView(targetPage); };
    }

    void ShowMallView(SociatyMallCtrl.MallPage targetPage)
    {
        LoadView("SociatyMall", ref mallCtrl);

        if (null == mallCtrl)
        {
            return;
        }

        HideAll();

        curSociatyScene = SociatyScene.Mall;

        mallCtrl.ShowMallPage(targetPage);

        // On a decorator entry the mall gets its own back action for the Taolele and Jumbo Court
        // pages.
        if (IsOriginalEnter)
        {
            mallCtrl.SetDecoratorTaoAndJumboCourtBackAction();
        }
    }

    void ShowGoddess()
    {
        NetworkLogic.SendProto(new GuildBuildingListReq(), false);

        callBackHandler = ShowGoddessView;
    }

    void OnGuildBuildingListRsp(Protocol protol)
    {
        GuildBuildingListRsp _ntfBody = protol.GetBody() as GuildBuildingListRsp;

        if (_ntfBody != null)
        {
            // Building info is updated before the callback, so the mall or goddess view reads
            // fresh building data. A null body leaves the callback pending.
            netDatas.UpdateBuildingInfo(_ntfBody.buildings);

            if (callBackHandler != null)
            {
                callBackHandler();
                callBackHandler = null;
            }
        }
    }

    void ShowGoddessView()
    {
        LoadView("SociatyGoddess", ref goddessCtrl);

        if (goddessCtrl == null) return;

        HideAll();

        goddessCtrl.ShowGoddessView();

        curSociatyScene = SociatyScene.Goddess;
    }

    void OnBuildingLevelupRewardListRsp(Protocol protocol)
    {
        BuildingLevelupRewardListRsp _rspBody = protocol.GetBody() as BuildingLevelupRewardListRsp;

        // Empty or missing reward lists are ignored, so no upgrade popup appears.
        if (_rspBody != null && _rspBody.rewards != null && _rspBody.rewards.Count > 0)
        {
            netDatas.UpdateBuildingLevelUpInfo(_rspBody.rewards);

            ShowBuildingLevelUpgradeDatas();
        }
    }

    void ShowBuildingLevelUpgradeDatas()
    {
        if (netDatas.BuildingLevelUpInfos.Count > 0)
        {
            BuildingLevelupRecord upgradeInfo = null;

            // The upgrade view is loaded once and starts hidden. The sub-controllers receive it to
            // display.
            if (buildingUpgradeView == null)
            {
                LoadView("SociatyBuildingUpgrade", ref buildingUpgradeView);
                buildingUpgradeView.gameObject.SetActive(false);
            }

            switch (curSociatyScene)
            {
                case SociatyScene.Goddess:

                    // Picks the statue record whose level equals the goddess building's current
                    // level.
                    upgradeInfo = netDatas.BuildingLevelUpInfos.Find(m =>
                    {
                        return m.level == netDatas.GoddessBuildingInfo.level &&
                            m.type == BuildingType.Statue;
                    });

                    if (upgradeInfo != null)
                    {
                        goddessCtrl.ShowUpgradeInfo(buildingUpgradeView, upgradeInfo);
                    }

                    break;
                case SociatyScene.Mall:

                    // For example, a mall at level 4 matches a record with level 4 and type Mall.
                    upgradeInfo = netDatas.BuildingLevelUpInfos.Find(m =>
                    {
                        return m.level == netDatas.MallBuildingInfo.level &&
                            m.type == BuildingType.Mall;
                    });

                    if (upgradeInfo != null)
                    {
                        mallCtrl.ShowBuildingUpgradeInfo(buildingUpgradeView, upgradeInfo);
                    }

                    break;
                case SociatyScene.Default:

                    // 默认显示皇宫升级信息
                    if (netDatas.BuildingLevelUpInfos.Count > 0)
                    {
                        // The Default scene simply takes the first record. Scenes other than these
                        // three show nothing.
                        upgradeInfo = netDatas.BuildingLevelUpInfos[0];
                    }

                    if (upgradeInfo != null)
                    {
                        buildingUpgradeView.ShowBuildingUpgradeView(upgradeInfo);
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// 请求数据减少客户端请求压力( 仅供打开一次界面时请求一次 )
    /// </summary>
    void ReqRedPackageInfo()
    {
        NetworkLogic.SendProto(new GuildRedEnvelopeListReq(), false);
    }

    void OnGuildRedEnvelopeListRsp(Protocol proto)
    {
        GuildRedEnvelopeListRsp _rspBody = proto.GetBody() as GuildRedEnvelopeListRsp;

        if (_rspBody != null)
        {
            netDatas.UpdateRedPackageDatas(_rspBody);
        }
    }

    void QuitSociaty()
    {
        string _tipsContent = GameConstDB.Instance.GetConstByKey ("QuitGuildLimit");

        // The request is sent only after the player confirms. OnGuildQuitRsp handles the result.
        TipsManager.Instance.ShowTips(TipsType.YesNo, _tipsContent, () =>
        {
            NetworkLogic.SendProto(new QuitGuildReq(), true);
        });
    }

    void DisbandSociaty()
    {
        int _canDisbandLevel = ConstValueDB.Instance.GetConstByKey("SociatyDiabandLimit");

        // Disbanding is allowed only below the limit level. With a limit of 5, level 3 asks for
        // confirmation, while level 5 shows CannotDisband formatted with 5.
        if (netDatas.MySociatyInfo.RawInfo.level < _canDisbandLevel)
        {
            TipsManager.Instance.ShowTips(TipsType.YesNo,
                GameConstDB.Instance.GetConstByKey("ConfirmDisband"), () =>
                {
                    NetworkLogic.SendProto(new DisbandGuildReq(), true);
                });
            return;
        }

        string _tipsStr = string.Format(GameConstDB.Instance.GetConstByKey("CannotDisband"), _canDisbandLevel);
        TipsManager.Instance.ShowTips(TipsType.Sure, _tipsStr);
    }

    void DecoratorToMain()
    {
        IsOriginalEnter = false;
    }

    void DecoratorToJumboCourt()
    {
        ShowMall(SociatyMallCtrl.MallPage.JumpoCourt);
    }

    void DecoratorShowTaoleleView()
    {
        ShowMall(SociatyMallCtrl.MallPage.Taolele);
    }

    void DecoratorShowMapExchangeView()
    {
        // Guild info is refreshed along with the map list. The callback opens the map and then its
        // chapter exchange award view.
        NetworkLogic.SendProto(new GuildInfoReq(), false);
        NetworkLogic.SendProto(new GuildMapListReq(), true);
        ShowMapCallBackAction = () =>
        {
            ShowMapView();
            mapCtrl.ShowChapterExchangeAwardView();
        };
    }
}

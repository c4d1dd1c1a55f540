/*
 * Controls the hall scene. It registers handlers for workshop, mail, suit, treasure box and gift
 * pack responses, and InitSync sends the matching requests so the results can drive notice dots
 * and tips in uiCtrl. InitSync also decides whether the seven-day login activity shows
 * automatically; if it does, the red-packet view waits until the activity push list hides. Mail
 * state lives in AllMails, OtherMails, MailMaxCount and wenJuanCounter. The list response rebuilds
 * these and new-mail notifications extend them. OnClosePopup and OnActivityShowed share
 * blockedActivity, so a seven-day activity that appears after its popup was closed gets hidden.
 */
using UnityEngine;
using Protocols;
using System.Collections.Generic;
using System;

/// <summary>
/// 游戏大厅场景控制类。
/// </summary>
public class HallCtrlVertical : UiLogicBase
{
    #region 公开成员类 成员函数

    #region 公开类

    #endregion

    #region 公开成员

    [SerializeField]
    private UIHallCtrlVertical uiCtrl;

    [SerializeField]
    private UIHallManufacture manufactureMenuCtrl;

    /// <summary>
    /// This field is static, so it is shared across instances and reset to false on every InitSync.
    /// </summary>
    public static bool IsDayliyQuestOpen = false;

    /// <summary>
    /// Mails placed in the main list by the split in OnGetMailListRSP and OnReceivedMailNtf; the
    /// rest go to OtherMails.
    /// </summary>
    public List<MailBriefBody> AllMails = new List<MailBriefBody>();
    public List<MailBriefBody> OtherMails = new List<MailBriefBody>();

    /// <summary>
    /// Taken from the list response, falling back to 50 when the server sends 0.
    /// </summary>
    public int MailMaxCount = 0;

    private int wenJuanCounter;//文卷信件的数量
    private static bool IsFristEnter = true;
    #endregion

    #region 函数

    #endregion

    #endregion

    #region 私有成员类 成员函数
    #region 成员类
    #endregion

    #region 成员变量

    [SerializeField]
    private PlayerShowController playerShowCtrl;

    /// <summary>
    /// Key for the new-day check. ShowSevenDayLogin reads it and OnClosePopup resets it.
    /// </summary>
    private string newDaykey = "hall";
    /// <summary>
    /// A mail whose contents contain this character is counted as a questionnaire mail in
    /// wenJuanCounter.
    /// </summary>
    private char mailTypeSplitChar = '|';
    /// <summary>
    /// Id of a seven-day login activity to hide as soon as it is shown; null means none is pending.
    /// </summary>
    private int? blockedActivity = null;
    AssetNameCache assetCache = new AssetNameCache();
    /// <summary>
    /// Result of the new-day check in ShowSevenDayLogin. When it is false, OnClosePopup returns
    /// early.
    /// </summary>
    bool autoShowSevenLogin = true;

    #endregion

    #region 函数

    private void Awake()
    {
        OnEnableEx();
        //预加载换装模型
        GameObject go = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, "RoleTouchController");
        // Caching the name lets OnDestroyEx unload this preloaded prefab through
        // assetCache.UnloadAll.
        assetCache.Cache(AssetManage.AssetType.Prefab, "RoleTouchController");
    }

    public override void OnDestroyEx()
    {
        base.OnDestroyEx();
        assetCache.UnloadAll();
    }

    #endregion

    #region 网络中行消息响应
    /// <summary>
    /// 工坊信息返回
    /// </summary>
    /// <param name="proto"></param>
    private void OnManufactureInfoRsp(Protocol proto)
    {
        ManufactureInfoRsp rsp = NetworkLogic.ParseProtocol<ManufactureInfoRsp>(proto);
        if (null != rsp)
        {
            // Only a zero error code saves hall data and opens the workshop subsystem chosen in
            // the menu. UnDefine means nothing was chosen, so the hall stays.
            if (0 == rsp.errCode)
            {
                SaveSystemInfo();

                if (SceneFSM.SubSystem.UnDefine != manufactureMenuCtrl.EnterSystem)
                {
                    SceneManager.Instance.ShowScene(manufactureMenuCtrl.EnterSystem);
                }
            }
            else
            {
                GlobalFunc.ShowNetworkError(rsp.errCode);
            }
        }
    }

    /// <summary>
    /// 邮件列表获取返回
    /// </summary>
    /// <param name="proto"></param>
    private void OnGetMailListRSP(Protocol proto)
    {
        GetRoleMailListRsp rsp = (GetRoleMailListRsp)proto.GetBody();
        if (rsp.mailMaxCount != 0)
            MailMaxCount = rsp.mailMaxCount;
        else
            MailMaxCount = 50;
        // Both lists and the questionnaire counter are rebuilt from scratch on every list
        // response.
        int mailCount = 0;
        AllMails.Clear();
        OtherMails.Clear();
        wenJuanCounter = 0;
        foreach (List<MailBriefBody> mailList in rsp.mails.Values)
        {
            for (int i = 0; i < mailList.Count; i++)
            {
                //如果是问卷邮件 则增加其中文卷数量
                if (mailList[i].contents.IndexOf(mailTypeSplitChar) > -1)
                {
                    wenJuanCounter++;
                }
                mailCount++;
                // The condition equals i >= Count - MailMaxCount, so the last MailMaxCount entries
                // of each list go to AllMails and earlier ones to OtherMails. For example, with 60
                // mails and a limit of 50, indices 0 to 9 go to OtherMails and 10 to 59 to
                // AllMails.
                if (MailMaxCount + i >= mailList.Count)
                {
                    AllMails.Add(mailList[i]);
                }
                else
                {
                    OtherMails.Add(mailList[i]);
                }
            }
        }

        // The first flag is set when at least one mail is not a questionnaire. The second is set
        // once the total reaches the limit, for example 50 mails with a limit of 50.
        uiCtrl.SetMailTips(mailCount - wenJuanCounter > 0, mailCount >= MailMaxCount);
        if (mailCount >= MailMaxCount && MailMaxCount > 0)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("MailOverstepLimit"));
        }
    }

    /// <summary>
    /// 收到邮件
    /// </summary>
    /// <param name="proto"></param>
    private void OnReceivedMailNtf(Protocol proto)
    {
        ReceivedMailNtf ntf = (ReceivedMailNtf)proto.GetBody();
        // A new mail goes to the front of AllMails while it holds fewer than MailMaxCount entries;
        // otherwise it goes to the front of OtherMails.
        if (AllMails.Count < MailMaxCount)
        {
            AllMails.Insert(0, ntf.MailItem);
        }
        else
        {
            OtherMails.Insert(0, ntf.MailItem);
        }
        //如果是问卷邮件，则需要加上文卷数量
        if (ntf.MailItem.contents.IndexOf(mailTypeSplitChar) > -1)
        {
            wenJuanCounter++;
        }

        // The full flag is true only when AllMails alone holds more than MailMaxCount. The tip
        // below fires once both lists together reach the limit, for example 30 plus 20 with a
        // limit of 50.
        uiCtrl.SetMailTips(AllMails.Count - wenJuanCounter > 0, AllMails.Count > MailMaxCount);
        if (AllMails.Count + OtherMails.Count >= MailMaxCount)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("MailOverstepLimit"));
        }
    }

    /// <summary>
    /// 返回 已开启套装 及 已达成但未领取的套装
    /// </summary>
    /// <param name="msgEntry"></param>
    private void OnGetSuitsState(Protocol msgEntry)
    {
        bool complated = false;
        SuitStateListRsp rsp = msgEntry.GetBody() as SuitStateListRsp;
        if (null != rsp)
        {
            // Any single suit in the COMPLETED state turns the notice on; later items cannot turn
            // it off again.
            foreach (var item in rsp.sates)
            {
                if (item.Value == (int)SuitStatus.COMPLETED)
                {
                    complated = true;
                }
            }
        }

        uiCtrl.SetSuitBtnNotice(complated);
    }

    /// <summary>
    /// 宝箱红点状态
    /// </summary>
    /// <param name="proto"></param>
    private void OnTreasureBoxInfoRsp(Protocol proto)
    {
        bool treasureBoxYellowTips = false;
        TreasureBoxInfoRsp rsp = proto.GetBody() as TreasureBoxInfoRsp;
        // The notice turns on at the first box with free opens left and no remaining wait time. A
        // non-zero error code leaves it off.
        if (0 == rsp.errCode)            
        {
            foreach (TreasureBoxInfoCustomer item in rsp.treasureBoxInfos.Values)
            {
                if (item.RemainFreeTimes > 0 && item.RemainWaitTime <= 0)
                {
                    treasureBoxYellowTips = true;
                    break;
                }
            }
        }

        uiCtrl.SetTreasureBoxTipsNotice(treasureBoxYellowTips);
    }

    /// <summary>
    /// 铁匠新锻造红点接收
    /// </summary>
    /// <param name="proto"></param>
    private void OnGiftPackHasNewSateRsp(Protocol proto)
    {
        bool tips = false;
        GiftPackHasNewSateRsp rsp = proto.GetBody() as GiftPackHasNewSateRsp;
        tips = rsp.bNewGift;
        // This drives the same suit button notice as OnGetSuitsState, so whichever response
        // arrives last decides it.
        uiCtrl.SetSuitBtnNotice(tips);
    }
    #endregion

    protected override GameScene CurLogicScene
    {
        get
        {
            return GameScene.Hall;
        }
    }

    protected override void RegNetworkHandlers()
    {
        AddNetworkHandler(ProtoID.CMD_MANUFACTURE_INFO_RSP, OnManufactureInfoRsp);

        AddNetworkHandler(ProtoID.CMD_MAIL_GETLIST_RSP, OnGetMailListRSP);
        AddNetworkHandler(ProtoID.CMD_MAIL_RECEIVEMAIL_NTF, OnReceivedMailNtf);
        AddNetworkHandler(ProtoID.CMD_SUIT_STATELIST_RSP, OnGetSuitsState);
        AddNetworkHandler(ProtoID.CMD_TREASUREBOX_INFO_RSP, OnTreasureBoxInfoRsp);
        AddNetworkHandler(ProtoID.CMD_GIFT_PACK_HAS_NEW_STATE_RSP, OnGiftPackHasNewSateRsp);
    }

    public override void InitSync(System.Object[] args)
    {
        GameMainController controller = GameMainController.Instance;
        IsDayliyQuestOpen = false;
        Messenger<MsgNovice>.Listen<GameScene>(MsgNovice.ClosePopup,OnClosePopup);
        Messenger<MsgActivity>.Listen<int>(MsgActivity.ActivityShowed, OnActivityShowed);
#region 翻牌-七天登录-大厅MessageBox-功能
        // If the seven-day login is not shown, the red-packet view opens now. Otherwise it waits
        // for the activity push list to hide, and ShowSendRedPackagAfterActivity removes that
        // listener after one use.
        if (!ShowSevenDayLogin())
        {
            ShowSendRedPackageView();
        }
        else
        {
            Messenger<MsgActivity>.Listen(MsgActivity.ActivityPushListHide, ShowSendRedPackagAfterActivity);
        }
#endregion
        // Mail, suit, treasure box and gift pack requests go out only when a main controller and
        // main player exist. The sign-in reward request below is sent either way.
        if (null != controller && GlobalFunc.CheckField("HallCtrl.InitSync", controller.MainPlayer))
        {
            playerShowCtrl.TargetPlayer = controller.MainPlayer;
            uiCtrl.InitUiCtrl(this, controller.MainActorAttr);
            ManagerIdentityBody managerId = new ManagerIdentityBody();
            managerId.gameId = 1;
            managerId.zoneId = 1;
            GetRoleMailListReq mailListReq = new GetRoleMailListReq();
            mailListReq.managerId = managerId;
            NetworkLogic.SendProto(mailListReq, true);
            NetworkLogic.SendProto(new SuitStateListReq(), false);
            NetworkLogic.SendProto(new TreasureBoxInfoReq(), false);
            NetworkLogic.SendProto(new GiftPackHasNewSateReq(),false);
            controller.SetCurrentScene(GameScene.Hall);
        }
        NetworkLogic.SendProto(new GetSignInRewardInfoReq(), false);

        // Suit and achievement popups are held back while the novice guide is running.
        if (!NoviceMgr.Instance.IsNoviceRuning)
        {
            GameMainController.Instance.ShowSuitComplated();
            GameMainController.Instance.ShowAchievementReached();
        }
    }

    private bool ShowSevenDayLogin()
    {
        // The new-day result is stored here; false skips the activity and also makes OnClosePopup
        // return early.
        autoShowSevenLogin = GameMainController.Instance.GetSubjectStateIsInNewDay(newDaykey);
        if (!autoShowSevenLogin)
        {
            return false;
        }
        List<ActivityLocalData> localDatas = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetActivityDataListByType(ActivityType.SevenDayLogin, true);
        // The result is whatever ActivityCtrl reports, so an activity list that is not shown lets
        // the red-packet view open right away.
        bool showActivity = ActivityCtrl.Instance.ShowActivityList(localDatas);
        return showActivity;
    }

    private void ShowSendRedPackagAfterActivity()
    {
        ShowSendRedPackageView();
        Messenger<MsgActivity>.RemoveListener(MsgActivity.ActivityPushListHide, ShowSendRedPackagAfterActivity);
    }

    private void ShowSendRedPackageView()
    {
        // The event is cleared before the listener is added again, and the view is then checked
        // once right away for data already queued.
        Messenger<MsgSociaty>.RemoveEvent(MsgSociaty.SendRedPackageNtf);
        Messenger<MsgSociaty>.Listen(MsgSociaty.SendRedPackageNtf, ShowSendPackageView);

        ShowSendPackageView();
    }

    private static void ShowSendPackageView()
    {
        SociatyNetDatas sociatyNetData = NetDataMgr.GetNetData<SociatyNetDatas>();
        // Each call dequeues at most one queued red-envelope notification; any others wait for a
        // later SendRedPackageNtf.
        if (sociatyNetData != null && sociatyNetData.SendRedPackageInfoDatas.Count > 0)
        {
            GuildRedEnvelopeNtf ntf = sociatyNetData.SendRedPackageInfoDatas.Dequeue();
            if (ntf != null)
            {
                // A count of 0 shows a confirm tip about the send condition and runs the
                // achievement check on confirm. Any other count opens the send view with diamond,
                // minimum count and count.
                if (ntf.count == 0)
                {
                    TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("NeedConditionToSendRedPackage"), () =>
                    {
                        GameMainController.Instance.CheckShowAchieveMent();
                    }, null, true);
                }
                else
                {
                    UISociatySendRedPackageCtrl.ShowSociatySendRedPackageView(ntf.diamond, ntf.minCount, ntf.count);
                }
            }
        }
    }

    public void UpdateAchiReachTips() { uiCtrl.UpdateAchiReachTips(); }

    public override void FinilizeSync()
    {
        uiCtrl.OnRelease();
        Messenger<MsgNovice>.RemoveListener<GameScene>(MsgNovice.ClosePopup, OnClosePopup);
        Messenger<MsgActivity>.RemoveListener<int>(MsgActivity.ActivityShowed, OnActivityShowed);
    }

    /// <summary>
    /// isRestore goes into the saved hall data; the workshop handler calls this with the default
    /// false.
    /// </summary>
    public override void SaveSystemInfo(bool isRestore = false)
    {
        HallRuntimeSceneData data = new HallRuntimeSceneData(GameScene.Hall, isRestore);
        SceneManager.Instance.SaveSystemData(data);
    }

    private void OnClosePopup(GameScene scene)
    {
        // Only a popup closed in the hall during a new-day auto show gets past these checks; it
        // then resets the new-day state for the hall key.
        if (scene != GameScene.Hall)
        {
            return;
        }
        if (!autoShowSevenLogin)
        {
            return;
        }
        GameMainController.Instance.ResetIsInNewDay(newDaykey);
        // If the seven-day component is already under this object, its detail is hidden. Otherwise
        // the first seven-day activity id is stored so OnActivityShowed hides it when it appears.
        ActivitySevenDayLogin sevenDayLoginCom = GetComponentInChildren<ActivitySevenDayLogin>();
        if (null != sevenDayLoginCom)
        {
            sevenDayLoginCom.HideSevenDayLoginDetail();
        }
        else
        {
            blockedActivity = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetFirstTypeActivityId(ActivityType.SevenDayLogin);
        }
    }

    private void OnActivityShowed(int activityId)
    {
        // The stored id is cleared after one hide, so later shows of the same activity stay
        // visible.
        if (null != blockedActivity && blockedActivity.GetValueOrDefault() == activityId)
        {
            ActivityCtrl.Instance.HideActivity(activityId);
            blockedActivity = null;
        }
    }
    #endregion
}

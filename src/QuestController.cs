/*
 * Runs the quest list panel. OnEnableEx registers handlers for quest list, quest update, reward
 * claim and month-card responses, listens for the new-day message and builds the list. Each
 * response ends in RefreshGrid, which filters the stored QuestNetData list against QuestDB, orders
 * it and hands it to a recycling wrap list whose items call back here to claim rewards, open the
 * pay panel or jump to another scene. Claim callbacks store currentQuestId, and VIPGrade for VIP
 * daily gifts, before sending, so the reward response knows what to show. OnHideClick and Hide
 * drop the new-day listener.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;

internal class QuestController : NetworkBehaviour
{
    // Wrap部分的支持
    public QuestItem m_QuestPrefab;
    public UIWrapContent wrapContent;
    public Transform temporyNullTrans;
    /// <summary>
    /// Built lazily by InitWrapInfo from the prefab, count, wrap content and holder fields above,
    /// so those must be assigned before the first RefreshGrid.
    /// </summary>
    private WrapShowItemsInfo<QuestItem, QuestInfo> questListWrap;
    public int wrapCount = 8;
    private List<QuestItem> m_QuestList = new List<QuestItem>();

    private Camera effectCamera;
    public UIPanel scrollPanel;
    public UIScrollView scrollView;

    /// <summary>
    /// Set by the claim callbacks and the month-card gift response, and read by the reward code to
    /// find the QuestDB row.
    /// </summary>
    public int currentQuestId = 0;
    /// <summary>
    /// -1 means no VIP daily gift claim is pending; it is set when one is requested and reset once
    /// its reward is shown.
    /// </summary>
    private int VIPGrade = -1;
    public override void OnEnableEx()
    {
        AddNetworkHandler(ProtoID.CMD_QUEST_PUTREWARD_RSP, OnQuestPutrewardRsp);
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_MONTHCARDINFO_RSP, OnActivityMonthCardInfoRsp);
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_MONTHCARDGIFT_RSP, OnActivityMonthCardGiftRsp);
        AddNetworkHandler(ProtoID.CMD_QUEST_LIST_NTF, OnQuestListNtf);
        AddNetworkHandler(ProtoID.CMD_QUEST_LIST_RSP, OnQuestListRsp);

        // 注册0点零分的协议
       Messenger<MsgGlobal>.Listen(MsgGlobal.NewDayNtf, RequestNewDayInfo);

        TweenControlTips.ShowTweenControl(gameObject, scrollView.ResetPosition);

        RefreshGrid();
    }

    private void OnQuestListRsp(Protocol proto)
    {
        var rsp = proto.GetBody() as QuestListRsp;
        var info = rsp.quests;
        // A list response replaces the stored list wholesale, whereas the update notification
        // below only merges into existing entries.
        QuestNetData.Instance.QuestData = info;

        RefreshGrid();
    }

    private void OnQuestListNtf(Protocol msgEntry)
    {
        var rsp = msgEntry.GetBody() as QuestUpdateNtf;

        QuestNetData.Instance.RefreshQuestInfo(rsp.quests);

        RefreshGrid();
    }
    public void OnHideClick()
    {
        TweenControlTips.HideTweenControl(gameObject);

        // 注册0点零分的协议
        Messenger<MsgGlobal>.RemoveListener(MsgGlobal.NewDayNtf, RequestNewDayInfo);
    }

    private void RequestNewDayInfo()
    {
        // On the new-day message, both the quest list and the month-card activity detail are
        // requested again; their responses refresh the grid.
        NetworkLogic.SendProto(new QuestListReq());
        ActivityDetailReq req = new ActivityDetailReq();
        req.id = GetMonthCartActivityId;
        NetworkLogic.SendProto(req);
    }

    private void OnActivityMonthCardInfoRsp(Protocol proto)
    {
        var rsp = proto.GetBody() as ActivityMonthCardInfoRsp;
        if (rsp != null && rsp.ErrCode == 0)
        {
            RefreshGrid();
        }
    }

    private int GetMonthCartActivityId
    {
        get
        {
            // The first activity of month-card type supplies the id for requests and for matching
            // gift responses.
            return ActivityLocalDB.Instance.GetFirstTypeActivityId(ActivityType.MonthCard);
        }
    }
    public void OnActivityMonthCardGiftRsp(Protocol msgentry)
    {
        var rsp = msgentry.GetBody() as ActivityMonthCardGiftRsp;
        // Gift responses with an error, or for any other activity id, are ignored.
        if (rsp != null && rsp.ErrCode == 0 && rsp.id == GetMonthCartActivityId)
        {
            // The month-card quest is found by name so the reward dialog can show it, and the
            // detail is re-requested so the row's remaining count updates.
            var quest = QuestDB.instance.QuestItemList.Find(m => m.Name == TaskType.MonthCard.ToString());
            currentQuestId = quest.Id;
            ShowRewardAndRefresh();

            ActivityDetailReq req = new ActivityDetailReq();
            req.id = GetMonthCartActivityId;
            NetworkLogic.SendProto(req);
        }
    }

    private void OnQuestPutrewardRsp(Protocol proto)
    {
        var rsp = proto.GetBody() as QuestPutRewardRsp;

        if (rsp.error == 0)
        {
            // VIP daily gifts show the grade's gift list; every other quest shows a single reward
            // built from its QuestDB row.
            var quest = QuestDB.instance.QuestItemList.Find(m => m.Id == currentQuestId);
            if (quest.Name == TaskType.VipDaysGift.ToString())
            {
                ShowVipDailyGiftReward();
            }
            else
            {
                ShowRewardAndRefresh();
            }
        }
    }

    private void ShowRewardAndRefresh()
    {
        var rl = new List<RewardItem>();
        var r = new RewardItem();
        var quest = QuestDB.instance.QuestItemList.Find(m => m.Id == currentQuestId);
        r.type = (RewardType)quest.RewardType;
        // Item rewards carry the item id and a count of at least 1, so a RewardCount of 0 shows as
        // 1. Other types use value 1 and the quest's count, except the month card, whose count
        // comes from the first month-card config row's RewardDiamond.
        if (r.type == RewardType.Item)//RewardItem
        {
            r.value = quest.RewardItem;
            r.count = quest.RewardCount == 0 ? 1 : quest.RewardCount;
        }
        else
        {
            r.value = 1;
            r.count = quest.RewardCount;
            if (quest.Name == TaskType.MonthCard.ToString())
            {
                r.count = ActivityMonthCardDB.Instance.activityMonthCardData[0].RewardDiamond;
            }
        }
        rl.Add(r);
        AwardItemController.Show(rl, RefreshGrid, true);
    }

    private void ShowVipDailyGiftReward()
    {
        // Only grades 1 to the gift table's length are shown, mapped to index grade-1, so grade 3
        // reads row 2; resetting to -1 stops a repeated response from showing it twice.
        if (VIPGrade > 0 && VIPGrade <= VipDailyGiftDB.Instance.VipDailyGiftDataList.Count)
        {
            AwardItemController.Show(VipDailyGiftDB.Instance.GetAllRewardItem(VIPGrade - 1), RefreshGrid, true);
            VIPGrade = -1;
        }
    }
    // 刷新任务列表
    public void RefreshGrid()
    {
        InitWrapInfo();

        var questInfoList = QuestNetData.Instance.QuestData;
        var showList = new List<QuestInfo>();
        // Quests missing from QuestDB are dropped, as are VIP daily gifts with progress 0 and the
        // month-card quest while no month-card detail data exists.
        foreach (var temp in questInfoList)
        {
            var data = QuestDB.instance.QuestItemList.Find(m => m.Id == temp.Id);
            if (data != null)
            {
                if (data.Name == TaskType.VipDaysGift.ToString() && temp.Progress == 0)
                {
                    continue;
                }
                if (data.Name == TaskType.MonthCard.ToString() && !IsHaveMonthCard())
                {
                    continue;
                }
                showList.Add(temp);
            }
        }
        // Sorting by id first fixes the order within each group that SortShowList then builds.
        showList.Sort(SortQuestListById);
        UI_CommonLogic.ShowWrapItems(questListWrap, SortShowList(showList));

        ShowEffectCamera();
    }

    private bool IsHaveMonthCard()
    {
        var an = NetDataMgr.GetNetData<ActivityNetData>();
        ActivityMonthCardDetailInfo Data = an.GetActivityDetailDataByType<ActivityMonthCardDetailInfo>(ActivityType.MonthCard);
        return Data != null;
    }

    private void ShowEffectCamera()
    {
        var show = false;
        // The check runs over the full stored list, not the filtered one, so a hidden quest in
        // Reach also turns the camera on.
        for (int i = 0; i < QuestNetData.Instance.QuestData.Count; i++)
        {
            if (QuestNetData.Instance.QuestData[i].State == QuestState.Reach)
            {
                show = true;
                break;
            }
        }

        // The camera is created once and parented here; afterwards it is only enabled or disabled.
        if (show && effectCamera == null)
        {
            effectCamera = GlobalFunc.GetNewEffectCamera(UICamera.currentCamera, scrollPanel);
            effectCamera.transform.parent = transform;
        }

        if (effectCamera != null)
        {
            effectCamera.enabled = show;
        }
    }
    private void InitWrapInfo()
    {
        if (questListWrap == null)
        {
            questListWrap = new WrapShowItemsInfo<QuestItem, QuestInfo>(m_QuestPrefab, wrapCount, wrapContent, temporyNullTrans, m_QuestList);
            // Each time the wrap fills an item with data, the item is initialised and its click
            // callbacks are pointed back at this controller.
            questListWrap.InitCallback = (Ctrl, Data) =>
            {
                Ctrl.InitItem(Data);
                Ctrl.ClickHandler = DrawReachedItem;
                Ctrl.GoClickHandler = GoClickAction;
                Ctrl.MonthCardGoBtn = ActivityMonthGoBtnClick;
                Ctrl.VipDaysGiftClick = VipDaysGiftDrawReachedItem;
                Ctrl.DrawMonthCardHandler = DrawMonthCard;
            };
        }
    }
    private void DrawReachedItem(int DrawQuestId)
    {
        // The id is stored before sending so the reward response can look up what was claimed.
        currentQuestId = DrawQuestId;
        var req = new QuestPutRewardReq();
        req.questId = DrawQuestId;
        NetworkLogic.SendProto(req);
    }
    private void VipDaysGiftDrawReachedItem(int DrawQuestId, int vipGrade)
    {
        currentQuestId = DrawQuestId;
        VIPGrade = vipGrade;
        var req = new QuestPutRewardReq();
        req.questId = DrawQuestId;
        NetworkLogic.SendProto(req);
    }

    private void DrawMonthCard()
    {
        var req = new ActivityMonthCardGiftReq();
        req.id = GetMonthCartActivityId;
        NetworkLogic.SendProto(req);
    }
    private void GoClickAction( string targetScreen )
    {
        if (!string.IsNullOrEmpty(targetScreen))
        {
            // Defaults are Hall and Pk. "resolve" and unknown names keep sysType Pk, and unknown
            // names also keep Hall after logging an error.
            GameScene toScene = GameScene.Hall;
            ESystemType sysType = ESystemType.Pk;
            var ifEnd = false;
            switch (targetScreen)
            {
                case "map":
                    toScene = GameScene.Map;
                    ifEnd = true;
                    break;

                case "mall":
                    toScene = GameScene.Mall;
                    ifEnd = true;
                    break;

                case "match":
                    sysType = ESystemType.Pk;
                    toScene = GameScene.Match;
                    break;

                case "manufacture":
                    sysType = ESystemType.Make;
                    toScene = GameScene.ClothManufacture;
                    break;

                case "coloration":
                    sysType = ESystemType.Dye;
                    toScene = GameScene.ClothColouration;
                    break;

                case "friends":
                    sysType = ESystemType.Friend;
                    toScene = GameScene.Friends;
                    break;

                case "treasurebox":
                    sysType = ESystemType.TreasureBox;
                    toScene = GameScene.TreasureBox;
                    break;
                case "achievement":
                    sysType = ESystemType.Achievement;
                    toScene = GameScene.Achievement;
                    break;

                case "guild":
                    sysType = ESystemType.Guild;
                    toScene = GameScene.Sociaty;
                    break;
                case "resolve": //资源找回
                    toScene = GameScene.Resolve;
                    break;
                default:
                    Logger.LogError(targetScreen + " is  not Defined");
                    break;
            }
            // Only map and mall skip the unlock check; every other target opens only if its system
            // type is unlocked.
            if (!ifEnd)
            {
                SystemUnlockConditionStruct unlockStatus = GameMainController.Instance.GetSystemUnlockStatus(sysType);
                ifEnd = unlockStatus.IsUnlocked;
            }
            if (ifEnd)
            {
                // The current system's info is saved before the panel hides, and the target scene
                // is requested from the delegate given to the hide tween.
                var curController = SceneManager.Instance.CurSystemCtrl;
                if (curController != null)
                {
                    curController.SaveSystemInfo();
                }
                TweenControlTips.HideTweenControl(gameObject, () =>
                {
                    SceneManager.Instance.ShowScene(toScene);
                });
            }
            else
            {
                // A locked target shows the unlock description for its system type instead.
                TipsManager.Instance.ShowSmallTips(SystemUnlockDB.Instance.GetUnlockDesBySystemType(sysType));
            }
        }
    }

    private int SortQuestList(Protocols.QuestInfo x, Protocols.QuestInfo y)
    {
        // Ranks Reach and any other state 0, Running 1 and Finish 2, giving ascending order by
        // that weight.
        var xRank = GetQuestItemWeight(x.State);
        var yRank = GetQuestItemWeight(y.State);
        return xRank - yRank;
    }

    private int SortQuestListById(Protocols.QuestInfo x, Protocols.QuestInfo y)
    {
        var xRank = (int)x.Id;
        var yRank = (int)y.Id;
        return xRank - yRank;
    }

    private List<QuestInfo> SortShowList(List<QuestInfo> ShowList)
    {
        // Rebuilds the list as Reach, then Running, then Finish, keeping input order within each
        // group. For example, Reach A, Running B, Reach C, Finish D becomes A, C, B, D, since C is
        // inserted at index 1 ahead of B. Items in any other state are left out.
        var tempList = new List<QuestInfo>();
        var reachNum = 0;
        var progressNum = 0;
        foreach (var item in ShowList)
        {
            if (item.State == QuestState.Reach)
            {
                tempList.Insert(reachNum, item);
                reachNum++;
            }
            else if (item.State == QuestState.Finish)
            {
                tempList.Add(item);
            }
            else if (item.State == QuestState.Running)
            {
                tempList.Insert(reachNum + progressNum, item);
                progressNum++;
            }
        }
        return tempList;
    }

    private int GetQuestItemWeight(QuestState qusetState)
    {
        var weight = 0;
        weight = qusetState != QuestState.Finish ? (qusetState == QuestState.Running ? 1 : 0) : 2;
        return weight;
    }

    private void ActivityMonthGoBtnClick()
    {
        // ReshowQuest is given to Hide as its callback, and the pay panel opener goes to a second
        // hide tween on the same object.
        Hide(ReshowQuest);
        TweenControlTips.HideTweenControl(gameObject, UIPayCtrl.ShowPayInfoPanel);
    }

    private void ReshowQuest()
    {
        gameObject.SetActive(true);
    }


    private void Hide(System.Action callback)
    {
        // The callback runs through GlobalFunc.InvokeCallback from the delegate given to the hide
        // tween, and the new-day listener is dropped as in OnHideClick.
        TweenControlTips.HideTweenControl(gameObject, () =>
        {
            GlobalFunc.InvokeCallback(callback);
        });

        // 注册0点零分的协议
        Messenger<MsgGlobal>.RemoveListener(MsgGlobal.NewDayNtf, RequestNewDayInfo);
    }
}

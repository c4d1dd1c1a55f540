/*
 * Lazily loaded singleton controller that routes requests to show activity panels. ShowActivity
 * checks timeout and type, and handles month card and Facebook types separately. For other types
 * it creates and caches one ActivityItem per id through the factory. It then either shows the item
 * directly or sends a detail request and stores a callback, which NetDetailDataUpdate runs when
 * the matching detail update message arrives. Entrance refresh works the same way: an
 * ActivityListReq is sent and the list is rebuilt when the list-response message arrives. A push
 * queue plays activities one at a time.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ActivityCtrl : NetworkBehaviour
{
    #region [Attribute]
    public const string PrefabName = "UI_Activity";
    /// <summary>
    /// Cleared in Release when the object is destroyed, so the next Instance access loads the
    /// prefab again.
    /// </summary>
    static ActivityCtrl m_Instance;

    [SerializeField]
    private UIActivityView mainView;
    [SerializeField]
    private ActivityProtoTypeFactory factory;
    [SerializeField]
    private Protocols.ActivityType[] noNetBodyTypes;

    /// <summary>
    /// Created panels keyed by activity id; entries are added in ShowActivity and never removed
    /// here, and UnloadAsset walks them on destroy.
    /// </summary>
    private Dictionary<int, ActivityItem> curActivityItems = new Dictionary<int, ActivityItem>();

    private ActivityNetData netData;
    /// <summary>
    /// Id of the most recently requested activity; the deferred callback, ToShowActivityItem and
    /// the ActivityShowed broadcast all read it, so a later ShowActivity call redirects them.
    /// </summary>
    private int curId;
    /// <summary>
    /// Pending show action set when a detail request was sent; NetDetailDataUpdate runs it only if
    /// the updated id equals curId, and clears it either way.
    /// </summary>
    private Action NetCallBack;
    /// <summary>
    /// Set by ShowActivityEntrancesView(true) and consumed once by NetDataRestUpdate.
    /// </summary>
    private bool isRefreshEntrance;
    
    #endregion

    #region [Outward Property]
    public static ActivityCtrl Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Init only runs for a freshly loaded instance, so the message listeners are
                // registered once per instance.
                m_Instance = ResourceMgr.LoadAsset<ActivityCtrl>(AssetManage.AssetType.Prefab, PrefabName);

                if (m_Instance == null)
                {
                    Logger.LogError("UIActivityCtrl has Not Load Success ! please reCheck!");
                }
                else
                {
                    m_Instance.transform.parent = SceneManager.Instance.CurSystemCtrl.transform;
                    m_Instance.Init();
                }
            }

            return m_Instance;
        }
    }
    #endregion

    #region [Oward Method]

    public void ShowActivityEntrancesView(bool isRefresh = false)
    {
        // With isRefresh the entrance view is not shown now; NetDataRestUpdate rebuilds it from
        // this flag after the list response message arrives.
        isRefreshEntrance = isRefresh;
        if (isRefresh)
        {
            NetworkLogic.SendProto(new Protocols.ActivityListReq(), false);
        }
        else
        {
            ShowEntranceView();
        }
    }

    private void ShowEntranceView()
    {
        gameObject.SetActive(true);
        List<ActivityLocalData> list = new List<ActivityLocalData>();
        // Ids from the network active list with no local data are dropped; the kept entries are
        // sorted with the local DB's comparer before going to the view.
        for (int i = 0; i < netData.ActiveActivities.Count; i++)
        {
            int id = netData.ActiveActivities[i];
            ActivityLocalData localdata = ActivityLocalDB.Instance.GetLocalDataById(id);
            if (localdata != null)
            {
                list.Add(localdata);
            }
            list.Sort(ActivityLocalDB.Instance.SortData);
        }
        mainView.ShowEntranceView(list);
    }

    public void ShowActivity(ShowActivityType showType, int Id)
    {
        // A timed-out activity shows a tip and, in Push mode, advances the queue so an expired
        // entry does not stall the rest.
        if (CheckIsTimeOut(Id))
        {
            if (showType == ShowActivityType.Push)
                PlayActivityPushList();
            return;
        }

        // Ids unknown to the local DB get the Type of a default ActivityLocalData.
        Protocols.ActivityType type = GetActivityType(Id);
        curId = Id;

        // Month card never goes through the factory: from a button it opens the pay panel, and
        // from other entry points the entrance view's show method is passed as the argument.
        if (type == Protocols.ActivityType.MonthCard && showType == ShowActivityType.Button)
        {
            ShowMonthCard();
            return;
        }

        if (type == Protocols.ActivityType.MonthCard)
        {
            ShowMonthCard(mainView.ShowEntranceViewObject);
            return;
        }

        // Facebook-related types hand off to the main controller and hide the common view with no
        // callback.
        if (type == Protocols.ActivityType.FacebookTribeGrid || type == Protocols.ActivityType.FacebookInvite || type == Protocols.ActivityType.FacebookFansGroup)
        {
            GameMainController.Instance.ShowVNFaceBook(type);
            mainView.HideCommonView(null);
            return;
        }

        ActivityItem activityItemCtrl = null;

        // Panels are created once per id; a null factory result ends the call, again advancing the
        // push queue in Push mode.
        if (!curActivityItems.ContainsKey(Id))
        {
            activityItemCtrl = factory.Create(type);

            if (activityItemCtrl == null)
            {
                if (showType == ShowActivityType.Push)
                    PlayActivityPushList();
                return;
            }

            curActivityItems.Add(Id, activityItemCtrl);
            mainView.SetActivityItemTrans(activityItemCtrl.transform);
            activityItemCtrl.Init(Id);
        }

        // When detail data is needed the show is deferred until the matching
        // ActivityDetailDataUpdate message; daily sign-in uses its own request type instead of
        // ActivityDetailReq.
        if (CheckIsNeedToReqNetInfo(Id, type))
        {
            if (type == Protocols.ActivityType.DailySignInReward)
            {
                NetworkLogic.SendProto(new Protocols.GetSignInRewardInfoReq());
            }
            else
            {
                Protocols.ActivityDetailReq req = new Protocols.ActivityDetailReq();
                req.id = Id;
                NetworkLogic.SendProto(req);
            }
            NetCallBack = () =>
            {
                ToShowActivityItem(showType);
            };
        }
        else
        {
            ToShowActivityItem(showType);
        }
    }

    public void HideActivity(int activityId)
    {
        ActivityItem activityItem;
        if (curActivityItems.TryGetValue(activityId, out activityItem))
        {
            activityItem.HideActivity();
        }
    }

    /// <summary>
    /// Hides the common view, then opens the pay info panel and broadcasts ActivityShowed for
    /// curId.
    /// </summary>
    private void ShowMonthCard(Action action = null)
    {
        mainView.HideCommonView(()=>
                {
                    UIPayCtrl.ShowPayInfoPanel();
                    Messenger<MsgActivity>.Broadcast(MsgActivity.ActivityShowed, curId);
                });
    }

    private void ToShowActivityItem(ShowActivityType showType)
    {
        ActivityItem item;
        // Looks the panel up by curId rather than by a parameter, so it shows whichever activity
        // was requested last.
        if (curActivityItems.TryGetValue(curId, out item))
        {
            if (!CheckNeedShow(item))
                return;
            mainView.HideCommonView(() =>
            {
                item.Show(showType);
                Messenger<MsgActivity>.Broadcast(MsgActivity.ActivityShowed, curId);
            });
        }

    }

    private bool CheckNeedShow(ActivityItem item)
    {
        // A daily sign-in panel whose rewards are all drawn is not shown; a tip appears instead.
        if (item.ActivityType == Protocols.ActivityType.DailySignInReward)
        {
            ActivityDailySignInDetailData dailySignInDetail = item.activityDetailInfo as ActivityDailySignInDetailData;
            if (dailySignInDetail.IsAllDrawed())
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("SignInOver"));
                return false;
            }
        }

        return true;
    }

    #endregion

    #region [Inner Method]
    private Protocols.ActivityType GetActivityType(int itemId)
    {
        ActivityLocalData item = ActivityLocalDB.Instance.GetLocalDataById(itemId);

        // An id missing from the local DB yields the default object's Type instead of a null
        // dereference.
        item = item ?? new ActivityLocalData();
        return item.Type;
    }

    private bool CheckIsTimeOut(int id)
    {
        if (ActivityLocalDB.Instance.IsActivityTimeOut(id))
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("ActivityItemFinished"));
            return true;
        }

        return false;
    }

    private bool CheckIsNeedToReqNetInfo(int id, Protocols.ActivityType type)
    {
        // A request is needed only when the type is not in noNetBodyTypes and the net data reports
        // that this id still requires data.
        return !Array.Exists(noNetBodyTypes, m => m == type) && netData.CheckIsRequirReqNetData(id);
    }

    private void NetDetailDataUpdate(int id)
    {
        // A detail update for a different id still clears the pending callback, so the deferred
        // show for curId is dropped.
        if (curId == id)
        {
            GlobalFunc.InvokeCallback(NetCallBack);
        }
        NetCallBack = null;
    }
    private void NetDataRestUpdate()
    {
        if (isRefreshEntrance)
        {
            isRefreshEntrance = false;
            ShowEntranceView();
        }
    }

    /// <summary>
    /// Reacts to a panel being hidden according to how it was entered. Button hides this whole
    /// controller. Entrance either refreshes the list from the server or re-shows the entrance
    /// view. Push moves on to the next queued activity.
    /// </summary>
    private void ActivityItemHideCallBack(ActivityHideStruct hideinfo)
    {
        switch (hideinfo.ShowType)
        {
            case ShowActivityType.Button:
                gameObject.SetActive(false);
                break;
            case ShowActivityType.Entrance:
                if (hideinfo.IsRefreshData)
                {
                    ShowActivityEntrancesView(true);
                }
                else
                {
                    mainView.ShowEntranceViewObject();
                }
                break;
            case ShowActivityType.Push:
                PlayActivityPushList();
                break;
        }
    }
    #region [System Override Method]
    private void Init()
    {
        netData = NetDataMgr.GetNetData<ActivityNetData>();
        Messenger<MsgActivity>.Listen<int>(MsgActivity.ActivityDetailDataUpdate, NetDetailDataUpdate);
        Messenger<MsgActivity>.Listen(MsgActivity.ActivityDatasRspNtf, NetDataRestUpdate);
        Messenger<MsgActivity>.Listen<ActivityHideStruct>(MsgActivity.ActivityItemHide, ActivityItemHideCallBack);
        // The controller stays active only when a factory is assigned.
        gameObject.SetActive(factory != null);
    }

    void OnDestroy()
    {
        // Release runs first, so listeners are removed and the singleton reference is cleared
        // before assets are unloaded.
        Release();

        ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, ActivityCtrl.PrefabName);
        UnloadAsset();
    }

    void Release()
    {
        m_Instance = null;

        Messenger<MsgActivity>.RemoveListener<int>(MsgActivity.ActivityDetailDataUpdate, NetDetailDataUpdate);
        Messenger<MsgActivity>.RemoveListener(MsgActivity.ActivityDatasRspNtf, NetDataRestUpdate);
        Messenger<MsgActivity>.RemoveListener<ActivityHideStruct>(MsgActivity.ActivityItemHide, ActivityItemHideCallBack);
    }

    private void UnloadAsset()
    {

        // Each cached panel's resources are unloaded by its activity type, looked up again from
        // the local DB.
        foreach (var item in curActivityItems)
        {
            factory.UnloadRes(GetActivityType(item.Key));
        }
    }

    #endregion


    #endregion

    #region [Activity Push List]

    /// <summary>
    /// Remaining activities to push, consumed from the front by PlayActivityPushList; it is the
    /// caller's list instance, so popping also shortens the caller's list.
    /// </summary>
    private List<ActivityLocalData> activityPushList;

    /// <summary>
    /// 显示活动列表
    /// </summary>
    public bool ShowActivityList(List<ActivityLocalData> activityDataList)
    {
        if (activityDataList.Count > 0)
        {
            // Ascending by PushOrder, e.g. orders 3,1,2 become 1,2,3, so the lowest order is
            // pushed first.
            activityDataList.Sort((x, y) => x.PushOrder - y.PushOrder);

            // Walks backward so removals do not shift indices not yet visited; MiniRecharge
            // entries are always kept, others only when their net item state is true.
            for (int i = activityDataList.Count - 1; i >= 0; i--)
            {
                if (activityDataList[i].Type == Protocols.ActivityType.MiniRecharge)
                    continue;

                if(!netData.GetActivityItemState(activityDataList[i].Id))
                {
                    if (activityDataList[i].Type == Protocols.ActivityType.MiniRecharge)
                        continue;

                    activityDataList.Remove(activityDataList[i]);
                }
            }
        }

        bool isHasActivityNeedToShow = activityDataList.Count > 0;

        if (isHasActivityNeedToShow)
        {
            // The queue is replaced only when something remains; an empty input leaves the
            // previous queue untouched and returns false.
            activityPushList = activityDataList;
            PlayActivityPushList();
        }
        return isHasActivityNeedToShow;
    }

    private void PlayActivityPushList()
    {
        // Each call pops one id and shows it; ShowActivity and the Push hide callback call back
        // here, which drives the queue. A null or empty queue broadcasts ActivityPushListHide
        // instead.
        bool isNullOrEmty = null == activityPushList || activityPushList.Count == 0;

        if (!isNullOrEmty)
        {
            if (activityPushList.Count > 0)
            {
                int pushId = activityPushList[0].Id;
                activityPushList.RemoveAt(0);
                ShowActivity(ShowActivityType.Push, pushId);
            }
        }
        else
        {
            Messenger<MsgActivity>.Broadcast(MsgActivity.ActivityPushListHide);
        }
    }

    #endregion
}

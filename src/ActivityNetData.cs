/*
 * Central store for activity state from the server. ResetActivitiesInfos rebuilds the per-id
 * prompt flags and two button lists from each activity list response, recomputes daily sign-in
 * flags from detail data, then broadcasts. UpdateActivityData creates a detail object for an id on
 * first use through a type switch, feeds it the proto, broadcasts the change and requests a new
 * list, whose response lands back in ResetActivitiesInfos. Button queries combine the prompt
 * flags, first-show list, click list and each activity's configured show rule.
 */
using System;
using System.Collections.Generic;
using Protocols;

public class ActivityNetData
{
    /// <summary>
    /// 活动列表Rsp返回的活动列表
    /// </summary>
    public List<int> ActiveActivities { get; private set; }

    /// <summary>
    /// Per activity id, the needPrompt flag from the last list response; daily sign-in ids are
    /// overwritten with their detail state.
    /// </summary>
    private Dictionary<int, bool> curItemsState = new Dictionary<int, bool>();

    private Dictionary<int, IActivityStateChanged> changeItems = new Dictionary<int, IActivityStateChanged>();

    /// <summary>
    /// Detail objects by activity id, created lazily by UpdateActivityData and kept across list
    /// resets.
    /// </summary>
    private Dictionary<int, IActivityDetailDataInfo> detailLocalDatas = new Dictionary<int, IActivityDetailDataInfo>();

    /// <summary>
    /// Ids whose button gets the first-show highlight: first of its type, not yet clicked, and
    /// marked by the local table as a first-button activity.
    /// </summary>
    private List<int> OutBtnFirstList = new List<int>();

    /// <summary>
    /// Ids whose list entry has bLevelAwardClickBnt set; used to hide ClickDisapper buttons.
    /// </summary>
    private List<int> OutBtnClickList = new List<int>();

    public bool GetActivityItemState(int activityId)
    {
        // Prefers the live detail object; without one it falls back to the list flag, and an id
        // missing from both yields false.
        IActivityDetailDataInfo detailData = GetActivityDetailData(activityId);
        if (detailData == null)
        {
            bool result = false;
            curItemsState.TryGetValue(activityId, out result);
            return result;
        }
        else
        {
            return detailData.GetState();
        }
    }

    public bool CheckIsRequirReqNetData(int id)
    {
        // A fresh detail request is needed unless both a detail object and a list flag exist and
        // agree; e.g. detail state true with list flag false returns true.
        if (detailLocalDatas.ContainsKey(id) && curItemsState.ContainsKey(id))
        {
            IActivityDetailDataInfo activityTypeBase;
            detailLocalDatas.TryGetValue(id, out activityTypeBase);
            return (activityTypeBase.GetState() != curItemsState[id]);
        }
        return true;
    }

    /// <summary>
    /// 获得活动列表
    /// </summary>
    public void ResetActivitiesInfos(ActivityListRsp listRsp)
    {
        //后台获得的活动列表数据
        this.curItemsState.Clear();
        OutBtnFirstList.Clear();
        OutBtnClickList.Clear();
        // A repeated id keeps the last needPrompt value but can be added to the button lists more
        // than once.
        for (int i = 0, imax = listRsp.activities.Count; i < imax; i++)
        {
            this.curItemsState[listRsp.activities[i].id] = listRsp.activities[i].needPrompt;
            if (listRsp.activities[i].bActTypeFirst && !listRsp.activities[i].bActivityClickBtn&& SingletonVirtualDataBase<ActivityLocalDB>.Instance.IsFirstBtnsActivity(listRsp.activities[i].id))
            {
                OutBtnFirstList.Add(listRsp.activities[i].id);
            }
            if (listRsp.activities[i].bLevelAwardClickBnt)
            {
                OutBtnClickList.Add(listRsp.activities[i].id);
            }
        }
        // Built from the dictionary keys, so each id appears once.
        ActiveActivities = new List<int>(curItemsState.Keys);


        // Must run after curItemsState and ActiveActivities are rebuilt, because the sign-in
        // recompute reads and overwrites them and the method ends with the button broadcasts.
        ResetTypeDatas();
        Messenger<MsgActivity>.Broadcast(MsgActivity.ActivityDatasRspNtf);
    }


    private void ResetTypeDatas()
    {
        for (int i = 0; i < ActiveActivities.Count; i++)
        {
            ActivityLocalData localData = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetLocalDataById(ActiveActivities[i]);
            if (localData == null)
            {
                continue;
            }
            // Only daily sign-in ids are recomputed: their flag is replaced by the detail object's
            // state when one exists, and otherwise keeps the list value.
            if (localData.Type == ActivityType.DailySignInReward)
            {
                SetDailySignInData(ActiveActivities[i]);
            }
        }
        UpdateOutBtn();
    }

    private void SetDailySignInData(int signInId)
    {
        curItemsState[signInId] = GetActivityItemState(signInId);
    }

    public void UpdateActivityData(int id, ProtoBody proto)
    {
        IActivityDetailDataInfo detailDat;
        // A null from the factory drops the proto without broadcasting or requesting a list.
        if (!detailLocalDatas.ContainsKey(id))
        {
            detailDat = GetItemDetailNetData(id);
            if (detailDat == null)
            {
                return;
            }
            detailLocalDatas.Add(id, detailDat);
        }
        IActivityDetailDataInfo dataTemp = detailLocalDatas[id];
        if (dataTemp == null)
        {
            return;
        }
        // Some Serialize implementations send their own ActivityListReq, so one update can send
        // two list requests.
        dataTemp.Serialize(proto);
        Messenger<MsgActivity>.Broadcast(MsgActivity.ActivityDetailDataUpdate, id);
        NetworkLogic.SendProto(new ActivityListReq(),false);

    }

    public IActivityDetailDataInfo GetActivityDetailData(int id)
    {
        IActivityDetailDataInfo result = null;
        // A missing id logs a warning and returns null; GetActivityItemState treats null as no
        // detail yet.
        if (!detailLocalDatas.TryGetValue(id, out result))
        {
            Logger.LogWarning(string.Format("[ActivityDetailData]Cannont find activity detail data  ,the id  is {0} ", id));

        }
        return result;
    }

    /// <summary>
    /// 依据类型获得第一个找到的活动信息
    /// </summary>
    public T GetActivityDetailDataByType<T>(ActivityType activityType) where T : IActivityDetailDataInfo
    {
        int id = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetFirstTypeActivityId(activityType);
        // -1 means the local table has no activity of that type; the explicit cast throws if the
        // stored object is not a T.
        if (id != -1)
        {
            IActivityDetailDataInfo temp = GetActivityDetailData(id);
            if (temp != null)
            {
                return (T)temp;
            }
        }
        return default(T);
    }

    /// <summary>
    /// 网络返回活动数据所用的类
    /// </summary>
    private IActivityDetailDataInfo GetItemDetailNetData(int activityId)
    {
        // Maps the configured type to a fresh, empty detail object; unknown types log a warning
        // and return null.
        ActivityType type = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetActivityType(activityId);
        switch (type)
        {
            case ActivityType.AccConsume:
                return new ActivityAccConsumeDetailInfo();
            case ActivityType.AccRecharge:
                return new ActivityAccRechargeNetData();
            case ActivityType.GradeUpGift:
                return new GradeUpRewardData();
            case ActivityType.LevelReward:
                return new ActivityLevelRewardDetailData();
            case ActivityType.SevenDayLogin:
                return new ActivitySevenDayNetData();
            case ActivityType.RedPacket:
                return new ActivityRedPacketDetailInfo();
            case ActivityType.PlutusCat:
                return new ActivityPlutusCatDetailInfo();
            case ActivityType.VipGiftBag:
                return new ActivityVipGiftDetailData();
            case ActivityType.FirstRecharge:
                return new ActivityRechargeDetailInfo();
            case ActivityType.LevelFallExchange:
                return new ActivityLevelFallExchangeDetailInfo();
            case ActivityType.MonthCard:
                return new ActivityMonthCardDetailInfo();
            case ActivityType.DailySignInReward:
                return new ActivityDailySignInDetailData();
            case ActivityType.SelectClothes:
                return new ActivitySelectClothesInfo();
            case ActivityType.DailyPay:
                return new DailyPayNetData();
            case ActivityType.FullServerActive:
                return new FullServerActDataSrc();
            case ActivityType.RandomGiftBag:
                return new ActivityRandomGiftBagInfo();
            default:
                Logger.LogWarning(type + " not a proper  activityDetailData  in  activityDatas");
                break;
        }
        return null;
    }

    private void UpdateOutBtn()
    {
        Messenger<MsgActivity>.Broadcast(MsgActivity.ActivityUpdateOutBtn);
        Messenger<MsgActivity>.Broadcast(MsgActivity.ActivityUpdateActvivityBtn);
    }

    /// <summary>
    /// 获取所有可用的输出按钮
    /// </summary>
    public List<KeyValuePair < ActivityLocalData, BtnShowState>> GetPositionData(Btnpos pos)
    {
        List<ActivityLocalData> localDatas = new List<ActivityLocalData>();
        List<KeyValuePair<ActivityLocalData, BtnShowState>> localData = new List<KeyValuePair<ActivityLocalData, BtnShowState>>(); ;
        localDatas = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetAllPositionBtnsActivity(pos);
        for (int i = 0; i < localDatas.Count; i++)
        {
            // Before the first list response ActiveActivities is null, so the result is empty;
            // only active ids get a button state.
            if(ActiveActivities == null)
            {
                break;
            }
            if (ActiveActivities.Contains(localDatas[i].Id))
            {
                BtnShowState btnState = AppendActivityStateToList(localDatas[i]);
                localData.Add(new KeyValuePair<ActivityLocalData, BtnShowState>(localDatas[i], btnState));
            }

        }
        return localData;
    }

    public BtnShowState AppendActivityStateToList(ActivityLocalData data)
    {
        BtnShowState btnState = BtnShowState.AllHide;
        // The first-show list overrides every show rule.
        if (OutBtnFirstList.Contains(data.Id))
        {
            btnState = BtnShowState.BtnAndTipShow;
        }
        else
        {
            // AlwaysShow keeps the button and adds the tip when prompted; DrawDisapper hides
            // everything once not prompted; ClickDisapper also hides once the id is in the click
            // list.
            switch (SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetBtnShowRule(data))
            {
                case BtnShowRule.AlwaysShow:
                    // Requires data.Id to be a key of curItemsState; GetPositionData meets this by
                    // passing only ids from ActiveActivities.
                    if (curItemsState[data.Id])
                    {
                        btnState = BtnShowState.BtnAndTipShow;
                    }
                    else
                    {
                        btnState = BtnShowState.OnlyShowBtn;
                    }
                    break;

                case BtnShowRule.DrawDisapper:
                    if (curItemsState[data.Id])
                    {
                        btnState = BtnShowState.BtnAndTipShow;
                    }
                    else
                    {
                        btnState = BtnShowState.AllHide;
                    }
                    break;

                case BtnShowRule.ClickDisapper:
                    if (curItemsState[data.Id] && !OutBtnClickList.Contains(data.Id))
                    {
                        btnState = BtnShowState.BtnAndTipShow;
                    }
                    else
                    {
                        btnState = BtnShowState.AllHide;
                    }
                    break;
                default:
                    btnState = BtnShowState.AllHide;
                    break;
            }
        }
        return btnState;
    }


    public bool EntranceShowTips(int id)
    {
        // The tip shows for first-show ids or ids whose flag is true; unknown ids give false.
        if (OutBtnFirstList.Contains(id))
        {
            return true;
        }
        else
        {
            return (curItemsState.ContainsKey(id) && curItemsState[id]);
        }
    }

    public bool GetActivityBtn()
    {
        // True if any activity in the last list, after the sign-in recompute, has its prompt flag
        // set.
        foreach (var pair in curItemsState)
        {
            if (pair.Value)
            {
                return true;
            }
        }
        return false;
    }
}

/*
 * Base for activity panels: Init loads the local config row for an id and copies its id and type
 * before the subclass's InitItem runs, so InitItem can rely on them. Show reports the click to the
 * server, records how the panel was entered, activates it and calls the subclass hook. Hide
 * deactivates it and broadcasts the activity id and entry type. Detail data is looked up in the
 * shared network data on each access.
 */
using Protocols;
using UnityEngine;
using System;

/// <summary>
/// 活动入口</summary>
public abstract class ActivityItem : NetworkBehaviour
{
    /// <summary>
    /// 继承类中初始化，处理解析网络数据
    /// </summary>
    protected virtual void InitItem()
    {
    }

    protected ActivityLocalData localData;
    public Protocols.ActivityType ActivityType
    {
        get { return activityType; }
        set { activityType = value; }
    }
    protected Protocols.ActivityType activityType;
    protected int activityId;
    protected bool IsRefreshActivityList;
    public IActivityDetailDataInfo activityDetailInfo
    {
        get
        {
            ActivityNetData activityNetData = NetDataMgr.GetNetData<ActivityNetData>();
            activityId = localData != null ? localData.Id : 0;
            IActivityDetailDataInfo detailInfo = activityNetData.GetActivityDetailData(activityId);
            return detailInfo;
        }

    }

    public void Init(int id)
    {
        localData = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetLocalDataById(id);
        // An unknown id leaves the item uninitialized: activityId and activityType keep their
        // prior values and InitItem is skipped.
        if (localData == null)
        {
            return;
        }
        activityId = localData.Id;
        activityType = localData.Type;
        InitItem();
    }

    protected ShowActivityType EnterType;
    public void Show(ShowActivityType showType)
    {
        var req = new ActivityClickBtnReq();
        req.activityid = activityId;
        NetworkLogic.SendProto(req,false);
        EnterType = showType;
        gameObject.SetActive(true);
        Show();
    }

    protected virtual void Show()
    {
    }

    public virtual void HideActivity()
    {
        Hide();
    }

    protected virtual void Hide()
    {
        gameObject.SetActive(false);
        Messenger<MsgActivity>.Broadcast(MsgActivity.ActivityItemHide, new ActivityHideStruct() { ActivityId = activityId , ShowType = EnterType ,IsRefreshData = true});
    }
}

/*
 * Drives the server-wide goal activity. Show requests reach info, and each reply updates the data
 * source, resets the progress interpolation and schedules the next request after DataReqRate. The
 * first reply starts an endless view loop that redraws the rows every ViewRefreshRate while
 * lerpRate climbs by ProgressStep, so the bars animate from previous to current counts between
 * requests. Clicking an Enable row sends a draw request, and a successful reply marks that row
 * HasDraw and shows its awards.
 */
using UnityEngine;
using System.Collections;

using Protocols;
/// <summary>
/// 全服活动
/// </summary>
public class FullServerActActivityCtrl : ActivityItem
{
    public const string SuitModelName = "__DailyPayModel__";

    [SerializeField]
    private FullServerActActivityView view;
    [SerializeField]
    private TweenControlTips tweenCtrl;
    [SerializeField]
    private PlayerDisplay playerDisplay;

    private FullServerActDataSrc dataSrc;
    private ActivityFullServerReachInfoReq dataReq;
    private FullServerActConstCfg cfg;
    private bool isShowing;
    private float lerpRate;
    private FullServerActDataComb curDraw;
    
    protected override void InitItem()
    {
        cfg = new FullServerActConstCfg();

        AddNetworkHandler(ProtoID.CMD_ACTIVITY_DRAW_FULLSERVER_REACH_INFO_RSP, OnFullServerReachInfoRsp);
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_DRAW_FULLSERVER_AWARD_RSP, OnDrawFullServerAwardRsp);

        var startDatetime = localData.StartDateTime;       
        var endDatetime = localData.EndDateTime;
        // The format string from the const table receives the month, day, hour and minute of the
        // start, then the same fields of the end.
        string actTime = string.Format(GameConstDB.Instance.GetConstByKey("ActionDruationTimeDes"), 
            startDatetime.Month , startDatetime.Day, startDatetime.Hour, startDatetime.Minute,
            endDatetime.Month , endDatetime.Day, endDatetime.Hour, endDatetime.Minute);
        view.SetConstInfo(localData.ActivityName, actTime, GameConstDB.Instance.GetConstByKey("FullServerActDesc"));
    }

    protected override void Show()
    {
        dataSrc = activityDetailInfo as FullServerActDataSrc;
        if (dataSrc == null)
        {
            return;
        }
        
        // Reset on each show, so the next reply restarts the view loop and seeds PrevCount from
        // the current counts.
        isShowing = false;
        if (dataReq == null)
        {
            dataReq = new ActivityFullServerReachInfoReq 
            {
                activityid = dataSrc.GetActivityId(),
            };
        }
        NetworkLogic.SendProto(dataReq);
        tweenCtrl.ShowTweenControl(ShowSuitModel);
    }

    public override void HideActivity()
    {
        view.Hide();
        base.HideActivity();
    }

    protected override void Hide()
    {
        gameObject.SetActive(false);
        // IsRefreshData is set when SyncTime reports that the current time lies outside the
        // activity's start and end.
        Messenger<MsgActivity>.Broadcast(MsgActivity.ActivityItemHide,
            new ActivityHideStruct { ActivityId = activityId,
                ShowType = EnterType,
                IsRefreshData = !SyncTime.IsInValidPeriod(localData.StartDateTime, localData.EndDateTime)
            });
    }

    public void OnClickBlock()
    {
        playerDisplay.HideModel();
        tweenCtrl.HideTweenControl(HideActivity);
    }
    #region protocol handler
    private IEnumerator UpdateView()
    {
        while (true)
        {
            if (null != view)
            {
                view.Show(dataSrc.Datas, lerpRate, DrawAward);
                // With dataRate 10 and viewRate 2, ProgressStep is 0.2, so the bars reach the new
                // count after five refreshes; GetCurCount clamps any rate beyond 1.
                lerpRate += cfg.ProgressStep;
            }
            yield return cfg.ViewRefreshRate;
        }
    }

    private IEnumerator ReqDatas()
    {
        yield return cfg.DataReqRate;
        NetworkLogic.SendProto(dataReq);
    }

    private void DrawAward(FullServerActDataComb data)
    {
        if (data.DrawState != EDrawState.Enable)
        {
            return;
        }
        // Only one pending draw is remembered, so the response applies to whichever row was
        // clicked last.
        curDraw = data;
        var req = new ActivityDrawFullServerAwardReq 
        {
            activityid = dataSrc.GetActivityId(),
            reachType = (int)data.ReachType,
        };
        NetworkLogic.SendProto(req, true);
    }

    private void OnDrawFullServerAwardRsp(Protocol proto)
    {
        var rsp = NetworkLogic.ParseProtocol<ActivityDrawFullServerAwardRsp>(proto);
        if (rsp == null || rsp.activityid != dataSrc.GetActivityId())
        {
            return;
        }
        if (rsp.errorcode == Protocols.Error.ErrorID.Succeed)
        {
            if (curDraw == null)
            {
                return;
            }
            curDraw.DrawState = EDrawState.HasDraw;
            AwardItemController.Show(curDraw.StaticData.Awards);
            curDraw = null;
        }
        else
        {
            GlobalFunc.ShowNetworkError(rsp.errorcode);
        }
    }

    private void OnFullServerReachInfoRsp(Protocol proto)
    {
        var rsp = NetworkLogic.ParseProtocol<ActivityFullServerReachInfoRsp>(proto);
        if (rsp == null || rsp.activityid != dataSrc.GetActivityId())
        {
            return;
        }
        // Passing !isShowing makes the first reply set PrevCount to the current count, so the bars
        // start there instead of animating up from zero.
        dataSrc.UpdateReachInfo(rsp, !isShowing);
        lerpRate = 0f;
        if (!isShowing)
        {
            isShowing = true;
            StartCoroutine(UpdateView());
        }
        // Each reply schedules one follow-up request. Unity stops these coroutines when Hide
        // deactivates the object, which ends both polling and the view loop.
        StartCoroutine(ReqDatas());
    }
    #endregion

    /// <summary>
    /// Reads a suit id from Param1. An empty or non-numeric value gives 0, which means no suit.
    /// </summary>
    private int SuitId
    {
        get 
        {
             if (localData == null)
            {
                return 0;
            } 
            if (string.IsNullOrEmpty(localData.Param1))
            {
                return 0;
            }
            int id;
            int.TryParse(localData.Param1, out id);
            return id;
        }
    }

    private SuitData suitData;

    private void ShowSuitModel()
    {
        // The suit lookup is cached after the first success. Without suit data, the view falls
        // back to its default texture.
        if (suitData == null && SuitId > 0)
        {
            suitData = SuitdataDB.Instance.GetSuitData(SuitId);
        }
        if (suitData == null)
        {
            // 使用默认背景
            view.UseDefaultTex = true;
        }
        else
        {
            view.UseDefaultTex = false;
            Timer.StartCoroutine(playerDisplay.SimpleShow(SuitModelName, suitData.SuitIds));
        }
    }

    private void OnDestroy()
    {
        Timer.StartCoroutine(playerDisplay.DestroyModel());
    }

}

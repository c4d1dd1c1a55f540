/*
 * Drives the daily-pay activity panel by merging static DailyPay rows with the server's per-row
 * draw states, feeding them to the view, and sending a draw request when an Enable row is clicked.
 * InitItem registers the reward-response and detail-notify handlers and loads both databases. Show
 * then reads the detail data, builds the view and plays the show tween, after which the suit model
 * appears and the view focuses the current day. A successful draw response marks the row HasDraw
 * in both the net data and the cached rows. A new-day message only sets a flag, and the refresh
 * happens on the next detail notification.
 */
using UnityEngine;
using System.Collections.Generic;

using Protocols;

public class DailyPayActivityCtrl : ActivityItem
{
    public const string SuitModelName = "__DailyPayModel__";

    [SerializeField]
    private DailyPayActivityView view;
    [SerializeField]
    private TweenControlTips tweenCtrl;
    [SerializeField]
    private PlayerDisplay playerDisplay;

    private DailyPayDB payDB;
    private DailyPayCfg cfg;
    private List<DailyPayDataComb> dataCombs = new List<DailyPayDataComb>();
    /// <summary>
    /// Keeps one cached DailyPayDataComb per payDB row, creating it on first need and reusing it
    /// afterwards, and copies in each server state keyed by row Id. A row with no server entry
    /// keeps its previous state. Before any net data exists, the cache is returned as is and may be
    /// empty.
    /// </summary>
    public List<DailyPayDataComb> Datas
    {
        get
        {
            if (netDatas == null)
            {
                return dataCombs;
            }
            Dictionary<int, EDrawState> states = netDatas.DrawStates;
            DailyPayDataComb drawState = null;
            for (int i = 0; i < payDB.Datas.Count; ++i)
            {
                if (i < dataCombs.Count)
                {
                    drawState = dataCombs[i];
                }
                else
                {
                    drawState = new DailyPayDataComb();
                    drawState.StaticData = payDB.Datas[i];

                    dataCombs.Add(drawState);
                }

                EDrawState state;
                if (states.TryGetValue(drawState.StaticData.Id, out state))
                {
                    drawState.DrawState = state;
                }
            }
            return dataCombs;
        }
    }

    private DailyPayNetData netDatas;
    private ActivityPutRewardReq drawReq;
    private bool needUpdateView;

    protected override void InitItem()
    {
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_PUTREWARD_RSP, OnPutRewardRsp);
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_DAILYPAY_DETAIL_NTF, OnActivityDailyPayDetailNtf);

        payDB = DatabaseMgr.GetGameDB<DailyPayDB>(false);
        var commonDB = DatabaseMgr.GetGameDB<DailyPayCommonDB>(false);
        cfg = commonDB.Cfg;

        // The request is built once and reused, and only its index changes per draw, so the
        // activityId copied here is the one every draw request carries.
        drawReq = new ActivityPutRewardReq 
        {
            id = activityId,
        };
    }

    protected override void Show()
    {
        Messenger<MsgGlobal>.Listen(MsgGlobal.NewDayNtf, OnTimeReset);
        netDatas = activityDetailInfo as DailyPayNetData;
        
        UpdateView();
        tweenCtrl.ShowTweenControl(OnViewShown);
    }

    private void UpdateView()
    {
        view.Init(cfg, Datas, DrawAward);
        // netDatas is set in Show, so Show must run before any refresh reads the pay count or the
        // remaining time.
        view.PayCount = netDatas.PayCount;
        view.Show(netDatas.RemainTime);
    }

    public override void HideActivity()
    {
        Messenger<MsgGlobal>.RemoveListener(MsgGlobal.NewDayNtf, OnTimeReset);
        view.Hide();
        base.HideActivity();
    }

    public void OnClickBlock()
    {
        playerDisplay.HideModel();
        tweenCtrl.HideTweenControl(HideActivity);
    }

    public void OnClickPayBtn()
    {
        tweenCtrl.HideTweenControl(HideForPay);
        playerDisplay.HideModel();
    }

    private void HideForPay()
    {
        EnterType = ShowActivityType.Button;
        HideActivity();
        UIPayCtrl.ShowPayInfoPanel();
    }

    private void DrawAward(DailyPayDataComb data)
    {
        if (data == null)
        {
            return;
        }
        // States other than Disable and Enable, such as already drawn, are ignored here.
        switch (data.DrawState)
        {
            case EDrawState.Disable:
                GlobalFunc.StaticSmallTips("DailyPayCanntDraw");
                break;
            case EDrawState.Enable:
                drawReq.index = data.StaticData.Id;
                NetworkLogic.SendProto(drawReq, true);
                break;
        }
    }

    private void OnPutRewardRsp(Protocol msgentry)
    {
        var rsp = NetworkLogic.ParseProtocol<ActivityPutRewardRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }
        if (rsp.error == Protocols.Error.ErrorID.Succeed && rsp.id == activityId)
        {
            // The index comes from the echoed request and is used as the DailyPay Id, which
            // matches the drawReq.index set in DrawAward.
            int index = rsp.req.index;
            if (null == payDB)
            {
                return;
            }
            DailyPay data = payDB.GetData(index);
            if (data == null)
            {
                return;
            }
            AwardItemController.Show(data.AllAwards);
            netDatas.DrawAward(index);
            // update local data
            for (var i = dataCombs.Count - 1; i >= 0; --i)
            {
                var comb = dataCombs[i];
                if (comb == null)
                {
                    continue;
                }
                if (comb.StaticData.Id == index)
                {
                    comb.DrawState = EDrawState.HasDraw;
                    break;
                }
            }
            // update view
            view.DrawAward(index);
        }
        else
        {
            GlobalFunc.ShowNetworkError(rsp.error);
        }
    }

    private void OnViewShown()
    {
        ShowSuitModel();
        view.Focus(netDatas.CurDay);
    }
    

    private void OnActivityDailyPayDetailNtf(Protocol msgentry)
    {
        // The notification body is not read here. The view refreshes only after a new day was
        // flagged, and the panel hides once the remaining time has run out.
        if (needUpdateView)
        {
            UpdateView();
            needUpdateView = false;
            if (netDatas.RemainTime.RemainSeconds <= 0f)
            {
                HideActivity();
            }
        }
    }

    private void OnTimeReset()
    {
        needUpdateView = true;
    }

    private void ShowSuitModel()
    {
        Timer.StartCoroutine(playerDisplay.SimpleShow("SuitModelName", cfg.SuitInfo.SuitIds));
    }

    private void OnDestroy()
    {
        Timer.StartCoroutine(playerDisplay.DestroyModel());
    }

}

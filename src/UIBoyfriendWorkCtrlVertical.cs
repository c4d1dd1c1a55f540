/*
 * Drives the work panel of the selected boyfriend through three views chosen by the work state:
 * idle (pick a job type and pay gold), busy (a countdown with a diamond speed-up) and incoming
 * (list the earned rewards and claim them). ShowView re-reads the current data, hides all three
 * views, clears the job choice and opens the view that matches WorkInfo.WorkState. A work-update
 * notification for the shown boyfriend runs ShowView again. The claim response shows the rewards
 * and clears WorkInfo once they are dismissed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Protocols;

public class UIBoyfriendWorkCtrlVertical : NetworkBehaviour
{
    [SerializeField]
    BoyFriendCtrlVertical logicCtrl;
    [SerializeField]
    UITexture portraitTex;
    [SerializeField]
    GameObject[] workStateViews;
    //ui for choose job type
    BoyFriendNetData netData;
    GameObject idleStateView;
    [SerializeField]
    UILabel incomeTipsLabel;
    [SerializeField]
    UIButton ensureWorkBtn;
    [SerializeField]
    string[] workTypeTips;
    EBoyFriendWorkType? curWorkType;
    [SerializeField]
    GameObject[] jobTypeMark;
    //ui for busy job state info
    GameObject busyStateView;
    [SerializeField]
    UISlider workProgress;
    [SerializeField]
    UILabel countdownLabel;
    public static WaitForSeconds RefreshInterval = new WaitForSeconds(0.2f);
    Coroutine refreshRoutine;
    //incoming state
    GameObject incomingStateView;
    [SerializeField]
    UIGrid awardGrid;
    [SerializeField]
    UI_GameItem awardItemPrefab;
    GridShowInfo<UI_GameItem, RewardItem> rewardGridInfo;

    public int WorkCast = 8000;

    [SerializeField]
    int quickenCast = 5;

    public void ShowView()
    {
        // After this, netData always refers to logicCtrl's current data, so reopening the panel
        // after switching boyfriend shows the new one.
        if (null == netData || !ReferenceEquals(netData, logicCtrl.CurNetData))
            netData = logicCtrl.CurNetData;
        
        foreach (GameObject workStateView in workStateViews)
            workStateView.SetActive(false);

        _ResetUI();

        // The object is activated before the state switch because ShowBusyView starts a coroutine,
        // and Unity cannot start a coroutine on an inactive object.
        gameObject.SetActive(true);

        switch (netData.WorkInfo.WorkState)
        {
            case EBoyFriendWorkState.Idle:
                ShowIdleView();
                break;
            case EBoyFriendWorkState.Busy:
                ShowBusyView();
                break;
            case EBoyFriendWorkState.Incoming:
                ShowIncomingView();
                break;
        }
    }

    public void OnClickBack()
    {
        logicCtrl.ShowPersonalView(netData.Id);
    }

    void _ResetUI()
    {
        curWorkType = null;
        ensureWorkBtn.isEnabled = false;
        for (int i = jobTypeMark.Length - 1; i >= 0; --i)
            jobTypeMark[i].SetActive(false);
    }

    void Awake()
    {
        idleStateView = workStateViews[0];
        busyStateView = workStateViews[1];
        incomingStateView = workStateViews[2];
    }

    void Start()
    {
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_WORKUPDATE_NTF, _OnWorkUpdateNtf);
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_DRAWINCOME_RSP, _OnDrawIncomeRsp);        
    }

    private void _OnWorkUpdateNtf(Protocol msgentry)
    {        
        BoyFriendWorkUpdateNtf rsp = NetworkLogic.ParseProtocol<BoyFriendWorkUpdateNtf>(msgentry);
        // Notifications for other boyfriends are ignored.
        if (rsp != null && rsp.BoyfriendId == netData.Id)
        {
            ShowView();
        }
    }

    private void _OnDrawIncomeRsp(Protocol proto)
    {        
        DrawIncomeRsp rsp = NetworkLogic.ParseProtocol<DrawIncomeRsp>(proto);
        if (rsp != null)
        {
            // When the award popup closes, the callback replaces WorkInfo with a fresh object,
            // which clears the claimed work. The view is not redrawn here.
            AwardItemController.Show(netData.IncomingDatas, delegate
                {
                    netData.WorkInfo = new BoyFriendWorkInfo();
                }, true, 6);
        }
    }

    public void ShowSpecialMark(int typeIdx)
    {
        // typeIdx is 1-based: 1 shows jobTypeMark[0], while 0 becomes -1 and is logged as out of
        // range, and the log reports the already decremented value.
        --typeIdx;
        if (jobTypeMark.Length > typeIdx && 0 <= typeIdx)
            jobTypeMark[typeIdx].SetActive(true);
        else
            Logger.LogError(string.Format("index out of range for typeIdx = {0}", typeIdx.ToString()));
    }

    #region IDLE
    public void ShowIdleView()
    {
        idleStateView.SetActive(true);
    }

    private void _SelectWorkType(EBoyFriendWorkType workType)
    {
        curWorkType = workType;
        ensureWorkBtn.isEnabled = true;
        // Tips are indexed by the enum's integer value, so workTypeTips must be in the same order
        // as EBoyFriendWorkType.
        incomeTipsLabel.text = workTypeTips[(int)workType];
        incomeTipsLabel.gameObject.SetActive(true);
    }

    public void OnClickGoodsBtn()
    {
        _SelectWorkType(EBoyFriendWorkType.purchaseGoods);
    }

    public void OnClickDraperyBtn()
    {
        _SelectWorkType(EBoyFriendWorkType.selectCloth);
    }

    public void OnClickJewelryBtn()
    {
        _SelectWorkType(EBoyFriendWorkType.authenticateJewelry);
    }

    public void OnClickEnsureWorkBtn()
    {
        // Nothing is sent until a job type is picked, and _ResetUI clears the choice on every
        // ShowView.
        if (null == curWorkType)
            return;

        // The gold balance is checked only locally. Sending the request changes no UI here; the
        // panel is redrawn only through the work-update notification handler.
        if (GlobalFunc.CheckTokenBalance(RewardType.Gold, WorkCast))
        {
            BoyFriendWorkReq req = new BoyFriendWorkReq();
            req.BoyfriendId = netData.Id;
            req.workType = curWorkType.Value;
            NetworkLogic.SendProto(req);
        }
        else
        {   
            TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("NotEnoughGold"));
        }        
    }
    #endregion
    #region BUSY

    public void ShowBusyView()
    {
        // Each call replaces the running refresh coroutine; ShowView runs again on each work update.
        if (null != refreshRoutine)
            StopCoroutine(refreshRoutine);
        refreshRoutine = StartCoroutine(_RefreshLabel());

        busyStateView.SetActive(true);
    }

    IEnumerator _RefreshLabel()
    {
        if (!GlobalFunc.CheckField("UIBoyfriendWorkCtrlVertical.RefreshLabel", countdownLabel))
            yield break;

        // info is read once, so if WorkInfo is replaced later this loop keeps counting toward the
        // old deadline until ShowView starts a new routine.
        BoyFriendWorkInfo info = netData.WorkInfo;
        TimeSpan span = SyncTime.DiffTimeSpan(info.deadline);
        while (span >= TimeSpan.Zero) 
        {
            // Keeps the first 8 characters, the hh:mm:ss part: a span of 1 h 2 min 3.5 s prints
            // "01:02:03.5000000" and shows "01:02:03".
            countdownLabel.text = span.ToString().Substring(0, 8);
            // Progress is the elapsed share of WorkTotalSceonds: 300 s left of 1200 gives 1 - 0.25
            // = 0.75.
            workProgress.value = 1.0f - (float)span.TotalSeconds / netData.WorkTotalSceonds;
            yield return RefreshInterval;

            span = SyncTime.DiffTimeSpan(info.deadline);
        }

        // Once the deadline has passed, the label shows 00:00:00 and the bar shows full.
        countdownLabel.text = TimeSpan.Zero.ToString().Substring(0, 8);
        workProgress.value = 1.0f;
    }

    public void OnClickQuickenBtn()
    {
        // Costs quickenCast diamonds, which are checked locally before the request is sent.
        if (GlobalFunc.CheckTokenBalance(RewardType.Diamond, quickenCast))
        {
            BoyFriendWorkSpeedReq req = new BoyFriendWorkSpeedReq();
            req.BoyfriendId = netData.Id;
            req.WorkType = netData.WorkInfo.workType;
            NetworkLogic.SendProto(req, true);
        }
        else
        {
            TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("NotEnoughDiamond"));
        }
    }
    #endregion

    #region Incoming
    public void ShowIncomingView()
    {
        _InitSettlement();

        UI_CommonLogic.ShowScrollGrid(rewardGridInfo, netData.IncomingDatas);

        incomingStateView.SetActive(true);
    }

    void _InitSettlement()
    {
        if (null == rewardGridInfo)
        {
            // Built on the first display only; later calls reuse the same grid info and its
            // callback.
            rewardGridInfo = new GridShowInfo<UI_GameItem, RewardItem>(awardItemPrefab, awardGrid, new List<UI_GameItem>(4));
            rewardGridInfo.InitCallback = _InitAwardItem;
        }
    }

    void _InitAwardItem(UI_GameItem ctrl, RewardItem item)
    {
        // The reward's value is used as an item id, and rewards whose id is not in ItemDB are
        // hidden rather than shown empty.
        ItemData itemData = ItemDB.Instance.GetItemById(item.value);
        if (null != itemData)
        {
            ctrl.InitItem(new SItemData()
                {
                    HoldCount = item.count,
                    Atals = itemData.atlas,
                    ItemName = itemData.name,
                    ItemSpriteName = itemData.icoName
                });
        }
        else
        {
            ctrl.gameObject.SetActive(false);
        }
    }

    public void OnClickAwardSureBtn()
    {
        DrawIncomeReq req = new DrawIncomeReq();
        // The reply is handled by _OnDrawIncomeRsp, which is registered in Start.
        req.BoyfriendId = netData.Id;
        NetworkLogic.SendProto(req, true);
    }
    #endregion

}

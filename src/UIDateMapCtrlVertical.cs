/*
 * Runs the date map: it shows the date areas as a grid, lets the player spend a date attempt on an
 * unlocked area, and starts that area's mini game with this object as its holder. When the game
 * reports a grade, the favor gain and any item awards are queued as local tasks. TaskFinished then
 * plays the date scenario that the result triggered, if any, and closes the game. Finishing the
 * scenario requests the dating reward, and its response shows the scenario rewards plus one item
 * sent by the server. The available and buyable date counts live in logicCtrl.NetDB and are
 * changed by the buy and enter responses.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;
using System;

public class UIDateMapCtrlVertical : NetworkBehaviour, IMiniGameHolder, ITaskPlanner
{
    [SerializeField]
    BoyFriendCtrlVertical logicCtrl;
    [SerializeField]
    UIMiniGameRankCtrl rankCtrl;
    [SerializeField]
    UILabel dateTimesLabel;
    [SerializeField]
    UIGrid layoutGrid;
    [SerializeField]
    UIScrollView scrollView;
    [SerializeField]
    UIButton buyDateTimesBtn;
    [SerializeField]
    GameObject eventBlock;
    [SerializeField]
    GameObject[] hideInScenario;
    [SerializeField]
    UIItemDateArea dateAreaPrefab;
    /// <summary>
    /// Indexed by area id minus one. Each entry is instantiated on first use and must carry a
    /// component that implements IMiniGameCtrl.
    /// </summary>
    [SerializeField]
    MonoBehaviour[] miniGamePrefabs;

    BoyFriendNetData curNetData;
    GridShowInfo<UIItemDateArea, DateAreaNetData> gridInfo;

    /// <summary>
    /// Created in _InitField with one slot per prefab and filled lazily by _GetMiniGameCtrl.
    /// </summary>
    IMiniGameCtrl[] miniGameCtrls;
    BoyFriendScenarioCtrl scenarioCtrl;

    /// <summary>
    /// Set when the player confirms entering an area. TaskFinished and OnApplicationPause use it to
    /// find the running game.
    /// </summary>
    int curDateAreaId;
    int curScenarioId;

    MiniGameType curMiniGameType;

    /// <summary>
    /// Kept from GameOver so that TaskFinished can check whether a date event was triggered.
    /// </summary>
    MiniGameRsltRsp miniGameRsp;

    public int FreeDateTimes = 3;

    public int BuyDateTimesCast = 25;

    static Action adi;

    void IMiniGameHolder.ShowRank()
    {
        GetMiniLeaderboardReq req = new GetMiniLeaderboardReq();
        req.type = (int)curMiniGameType;
        NetworkLogic.SendProto(req);
    }

    void IMiniGameHolder.GameOver(MiniGameRsltRsp gameRst)
    {
        miniGameRsp = gameRst;
        Logger.Log("IMiniGameHolder.GameOver :" + gameRst.grade);
        GameAward gameAward = MiniGameDB.Instance.GetGameAward(curMiniGameType, gameRst.grade);
        if (null != gameAward)
        {
            List<ITask> tasks = new List<ITask>();

            // The favor tips controller gets the favor gain as its argument before it is queued as
            // the first task.
            logicCtrl.FavorTipsCtrl.TipsArgs = new object[] { gameAward.AwardFavor };

            tasks.Add(logicCtrl.FavorTipsCtrl);

            if (null != gameAward.OtherAwards && gameAward.OtherAwards.Count > 0)
            {
                AwardItemController awardCtrl = AwardItemController.GetAwardCtrl();
                awardCtrl.Rewards = gameAward.OtherAwards;
                tasks.Add(awardCtrl);
            }
            TaskQueue.DoLocalTaskQueue(this, this, tasks);
        }
        else
        {
            // With no award entry for this grade, the queue is skipped and TaskFinished runs at
            // once.
            TaskFinished();
        }
    }

    void ITaskPlanner.SetCurTask(ITask curTask)
    {
    }

    void _InitField()
    {
        if (null == gridInfo)
        {
            gridInfo = new GridShowInfo<UIItemDateArea, DateAreaNetData>(dateAreaPrefab, layoutGrid, scrollView);
            gridInfo.InitCallback = _SetDateAreaItem;

            miniGameCtrls = new IMiniGameCtrl[miniGamePrefabs.Length];
        }
    }

    IMiniGameCtrl _GetMiniGameCtrl(int areaId)
    {
        // Area ids are 1-based: with 3 prefabs, ids 1 to 3 map to slots 0 to 2, and 0 or 4 log an
        // error and return null.
        if (areaId < 1 || areaId > miniGameCtrls.Length)
        {
            Logger.LogError(string.Format("areaId={0} out of range[1, {1}]", areaId, miniGameCtrls.Length));
            return null;
        }

        int idx = areaId - 1;
        IMiniGameCtrl miniGameCtrl = miniGameCtrls[idx];
        if (null == miniGameCtrl)
        {
            MonoBehaviour go = Instantiate(miniGamePrefabs[idx]) as MonoBehaviour;
            if (null != go)
            {
                miniGameCtrl = go as IMiniGameCtrl;
                // The new instance is stored in its slot, so later calls for the same area return
                // that instance.
                miniGameCtrls[idx] = miniGameCtrl;
            }
        }        

        return miniGameCtrl;
    }

    public void ShowDateMap(DateAreaNetData[] netDatas)
    {
        // Returns without showing anything when the area DB or the data array is missing.
        if ( !GlobalFunc.CheckField("UIDateMapCtrlVertical.ShowDateMap", DateAreaDB.Instance, netDatas) )
            return;

        eventBlock.SetActive(false); //将剧情事件体禁用，防止切换界面后，该点击体挡住后续界面的点击操作
        _InitField();

        // Refreshed on every display, so the mini game arguments and the reward requests use the
        // boyfriend shown at that time.
        curNetData = logicCtrl.CurNetData;

        UI_CommonLogic.ShowScrollGrid(gridInfo, netDatas);

        UpdateExploreTimes();

        gameObject.SetActive(true);
    }

    public void UpdateExploreTimes()
    {
        dateTimesLabel.text = logicCtrl.NetDB.CanDatingCount.ToString();
        buyDateTimesBtn.isEnabled = logicCtrl.NetDB.RemainBuyDatingCount > 0;
    }

    private void _OnClickArea(DateAreaInfo areaInfo, EObjectLockState areaState)
    {
        switch (areaState)
        {
            case EObjectLockState.Unlock:
                {
                    // The remaining attempts are checked locally here. The count itself goes down
                    // only when _OnEnterDatingMapRsp reports success.
                    if (logicCtrl.NetDB.CanDatingCount <= 0)
                    {                        
                        TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("NoExploreTimes"));
                    }
                    else
                    {
                        TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("EnterDateAreaTips"), delegate
                            {
                                // The area and game type are recorded only after the player
                                // confirms, so cancelling keeps the previous choice.
                                curDateAreaId = areaInfo.DateAreaId;
                                curMiniGameType = areaInfo.GameId;
                                IMiniGameCtrl miniGameCtrl = _GetMiniGameCtrl(curDateAreaId);
                                if (null != miniGameCtrl)
                                {
                                    object[] args = new object[]{ curNetData.Id};
                                    miniGameCtrl.StartGame(this, args);
                                }
                            });                        
                    }
                }
                break;
            case EObjectLockState.Locked:
                {
                    // Locked areas show the unlock hint from DateAreaDB instead of being entered.
                    DateAreaInfo info = DateAreaDB.Instance.GetAreaInfo(areaInfo.DateAreaId);
                    if (null != info)
                        TipsManager.Instance.ShowTips(TipsType.Sure, info.UnlockDescription);
                }
                break;
        }
    }

    public void OnClickBack()
    {
        AllStatisticsReq statisticsReq = new AllStatisticsReq();
        statisticsReq.request = AllStatistics.ExitDating;
        NetworkLogic.SendProto(statisticsReq);

        logicCtrl.ShowPersonalView(curNetData.Id);
    }

    public void OnClickBuyDateTimes()
    {
        // BuyDateTimesCast is formatted into the tip text as the price. The purchase is counted
        // only when _OnBuyDatingCountRsp succeeds.
        TipsManager.Instance.ShowTips(TipsType.YesNo, string.Format(GameConstDB.Instance.GetConstByKey("BuySendTimesTips"), BuyDateTimesCast), delegate
            {
                NetworkLogic.SendProto(new BuyDatingCountReq());
            });        
    }

    public void OnClickHistory()
    {
        logicCtrl.ShowHistoryView();
    }

    public void TaskFinished()
    {
        // A triggered date plays the scenario given by the result's DateID and hides
        // hideInScenario while it runs. The mini game is exited in either case.
        if (null != miniGameRsp && miniGameRsp.isTrigerTheDate)
        {
            Logger.Log("[MiniGame] Triger Event.");
            curScenarioId = miniGameRsp.DateID;            

            scenarioCtrl = logicCtrl.ScenarioCtrl;
            string csvPath = ScenarioUtils.GetScenarioCsvPath(EScenarioType.BoyFriendDate, false, curScenarioId);
            scenarioCtrl.SetHandler(_OnPartFinished, null);
            scenarioCtrl.StartScenarioPlay(csvPath);
            _HideUI(true);
        }

        IMiniGameCtrl miniGameCtrl = _GetMiniGameCtrl(curDateAreaId);
        miniGameCtrl.ExitGame();
    }
    void _HideUI(bool isHide)
    {
        if (null != hideInScenario)
        {
            foreach (GameObject go in hideInScenario)
                go.SetActive(!isHide);
        }
    }

    /// <summary>
    /// Called by the scenario controller when a part ends. It asks the server for the date reward,
    /// which is answered in _OnGetDatingRewardRsp, and it always returns false.
    /// </summary>
    bool _OnPartFinished(int curPartId)
    {
        if (!GlobalFunc.CheckField("UIDateMapCtrlVertical._OnPartFinished", scenarioCtrl))
            return false;

        GetDatingRewardReq req = new GetDatingRewardReq();
        req.BoyFriendId = curNetData.Id;
        req.CurrentScenarioId = curScenarioId;
        NetworkLogic.SendProto(req, true);

        return false;
    }

    void _SetDateAreaItem(UIItemDateArea ctrl, DateAreaNetData data)
    {
        DateAreaInfo info = DateAreaDB.Instance.GetAreaInfo(data.AreaId);
        if (null != info)
        {
            SDateAreaInfo sinfo = new SDateAreaInfo();
            sinfo.StoryPersent = curNetData.CalcDateProgress(data.AreaId) ;
            sinfo.LockState = data.CurAreaState;
            sinfo.StaticData = info;

            ctrl.ShowAreaInfo(sinfo, _OnClickArea);
        }
    }

    private void _OnGetDatingRewardRsp(Protocol msgentry)
    {
        GetDatingRewardRsp rsp = NetworkLogic.ParseProtocol<GetDatingRewardRsp>(msgentry);
        if (null == rsp)
            return;
        
        if (rsp.ErrCode == 0)
        {
            DateScenarioData dsd = DateScenarioDB.Instance.GetScenarioData(curScenarioId);
            List<RewardItem> awards;

            // Copies the scenario's configured rewards, so adding the server's item does not
            // change the list held by the scenario data.
            List<RewardItem> itemAwards = new List<RewardItem>(dsd.Rewards);
            itemAwards.Add(new RewardItem()
                {
                    type = RewardType.Item,
                    value = rsp.ItemId,
                    count = 1
                });

            awards = itemAwards;

            scenarioCtrl.FavorTipsCtrl = logicCtrl.FavorTipsCtrl;
            // eventBlock is passed along with the rewards. OnClickEventBlock then closes the
            // scenario, and ShowDateMap deactivates the block again.
            scenarioCtrl.ShowScenarioAward(awards, dsd.RewardFavorDegree, eventBlock);
        }
        else
        {
            GlobalFunc.ShowNetworkError(rsp.ErrCode);
            // On error the scenario closes right away and the map reopens without rewards.
            OnClickEventBlock();
        }
    }

    private void _OnBuyDatingCountRsp(Protocol msgentry)
    {        
        BuyDatingCountRsp rsp = NetworkLogic.ParseProtocol<BuyDatingCountRsp>(msgentry);
        if (null == rsp)
            return;

        if (0 == rsp.ErrCode)
        {
            // A successful purchase moves one attempt from buyable to available: 0 available and 2
            // buyable become 1 and 1.
            ++logicCtrl.NetDB.CanDatingCount;
            --logicCtrl.NetDB.RemainBuyDatingCount;
            UpdateExploreTimes();
        }
        else
        {
            GlobalFunc.ShowNetworkError(rsp.ErrCode);
        }
    }

    private void _OnEnterDatingMapRsp(Protocol msgentry)
    {
        EnterDatingMapRsp rsp = NetworkLogic.ParseProtocol<EnterDatingMapRsp>(msgentry);
        if (null == rsp || 0 != rsp.ErrCode)
            return;

        // Entering a map costs one attempt, which is subtracted only after the server accepts.
        --logicCtrl.NetDB.CanDatingCount;
        UpdateExploreTimes();
    }

    private void _OnGetMiniLeaderboardRsp(Protocol msgentry)
    {
        GetMiniLeaderboardRsp rsp = NetworkLogic.ParseProtocol<GetMiniLeaderboardRsp>(msgentry);
        if (null != rsp)
        {
            rankCtrl.ShowRank(curMiniGameType, rsp);
        }
    }

    public void OnClickEventBlock()
    {
        // Restores the hidden UI, closes the scenario and reopens the map through logicCtrl.
        _HideUI(false);

        scenarioCtrl.HideScenario();

        logicCtrl.ShowDateMapView();
    }

    void Start()
    {
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_GETDATINGREWARD_RSP, _OnGetDatingRewardRsp);
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_BUYDATINGCOUNT_RSP, _OnBuyDatingCountRsp);
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_ENTERDATINGMAP_RSP, _OnEnterDatingMapRsp);


        AddNetworkHandler(ProtoID.CMD_MINI_GET_RSP, _OnGetMiniLeaderboardRsp);
    }


    void OnApplicationPause(bool isPause)
    {
        // Passes pause and resume to the game of the area entered last, found through the same
        // cache that started it.
        IMiniGameCtrl miniGameCtrl = _GetMiniGameCtrl(curDateAreaId);
        if (null != miniGameCtrl)
        {
            miniGameCtrl.Pause(isPause);
        }
    }
}

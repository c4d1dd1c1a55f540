/*
 * Runs the scenario map screen. It switches difficulty, shows the level tiles of a chapter, tracks
 * the selected level and saves the chosen chapter and level per difficulty in MapLocalData. It
 * also handles quick-pass, leaderboard and purchase responses. InitSync runs _InitPage, then
 * RestoreMap, which rebuilds the view from runtime data saved by SaveSystemInfo before a scenario
 * was entered, or from local data when there is none. Tapping a tile either moves to a
 * neighbouring chapter or opens the play, unlock or tip view, and reward pushes are checked after
 * chapter changes and quick passes. FinilizeSync runs the Release chain once, and the nested
 * decorator opens the map on the level named by an item source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class UIMapCtrl : UiLogicBase
{

    // 从道具获取途径进入地图界面
    public class MapItemSourceDecorator : AbsModuleInOutDecorator
    {
        private UIMapCtrl srcCtrl;
        private ItemSourceInfo srcInfo;

        /// <summary>
        /// Must run before any other call; if ctrl is not a UIMapCtrl, an error is logged and
        /// srcCtrl stays null.
        /// </summary>
        public override void DecorateModule(IModuleInOutCtrl ctrl)
        {
            srcCtrl = ctrl as UIMapCtrl;
            if (srcCtrl == null)
                Logger.LogError("ctrl can't convert to UIMapCtrl.");
        }

        public override IEnumerator InitAsync(params object[] args)
        {
            yield return srcCtrl.StartCoroutine(srcCtrl.InitAsync(args));
        }

        /// <summary>
        /// Calls _InitPage rather than the controller's InitSync, so saved runtime data is not
        /// restored; the map is instead positioned on the level taken from the item source.
        /// </summary>
        public override void InitSync(params object[] args)
        {
            srcCtrl._InitPage(); 
            srcInfo = GlobalFunc.ArgsParse<ItemSourceInfo>(0, args);

            if (srcInfo != null)
            {
                // Element 0 is used as the level id below; with exactly three elements, elements 1
                // and 2 also set the item id and needed count that CheckItemEnough counts against
                // during quick passes.
                if (srcInfo.InternalSrcIds.Length == 3)
                {
                    srcCtrl.sourceItemId = srcInfo.InternalSrcIds[1];
                    srcCtrl.needCount = srcInfo.InternalSrcIds[2];
                }

                LevelData levelData = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(srcInfo.InternalSrcIds[0]);
                if (levelData!=null)
                {
                    // Difficulties 1 selects Normal and 2 selects High; the map is not redrawn
                    // here because ToTargetChapter redraws it next.
                    if (levelData.Difficulties == 1)//普通难度
                        srcCtrl.SwitchScenarioDifficulty(EDifficulty.Normal, false);
                    else if (levelData.Difficulties == 2)//公主难度
                        srcCtrl.SwitchScenarioDifficulty(EDifficulty.High, false);
                    else
                        Logger.LogError("level difficulty data is error!");
                    srcCtrl.ToTargetChapter(levelData.ChapterId);
                    // The tile can only be found after ToTargetChapter has shown the level's
                    // chapter.
                    var tItem = srcCtrl.mapUi.GetLevelItemById(srcInfo.InternalSrcIds[0]);
                    if (tItem != null)
                    {
                        srcCtrl.CenterOnLevelItem(tItem);
                        // Treated like a player tap, so the play view or the unlock hint opens for
                        // that level.
                        srcCtrl.OnMapLevelItemClick(tItem.gameObject);
                    }
                    else
                        Logger.LogError(string.Format("not found UI_ChapterShow by id = {0}", srcInfo.InternalSrcIds[0]));
                }
                else
                    Logger.LogError(string.Format("not found leveldata by id = {0}",srcInfo.InternalSrcIds [0]));
            }
        }

        public override void FinilizeSync()
        {
            srcCtrl.FinilizeSync();
        }

        public override IEnumerator FinilizeAsync()
        {
            yield return srcCtrl.StartCoroutine(srcCtrl.FinilizeAsync());
        }
    }

    /// <summary>
    /// Rebuilt by GenQuickPlayData for each quick-pass response and passed to quickPassView.
    /// </summary>
    List<LevelQuickPlayData> curLevelQuickPlayDatas = new List<LevelQuickPlayData>();
    [SerializeField]
    private UIMapView mapUi;
    [SerializeField]
    private UIMapToPlayView goToPlayView;
    [SerializeField]
    private UIMapQuickFinishView quickPassView;
    [SerializeField]
    private UIMapUnlockView unlockView;
    [SerializeField]
    private UIShowTarget showTarget;

    // local data 
    [SerializeField]
    private MapLocalData mapLocalData;
    /// <summary>
    /// Created anew in each _InitData; its Release is part of the Release chain.
    /// </summary>
    private UIMapModel mapModel;
    private int CurLevelId;//用于存储本地数据用
    private int CurChapterId;//用于存储本地数据用
    /// <summary>
    /// Player level when the page was set up or the quick-pass view last closed; MapShowUpGround
    /// compares against it to detect a level-up.
    /// </summary>
    private int CurrentGread;//关卡开始时的等级
    /// <summary>
    /// Multicast cleanup delegate built by _RegReleaseEvent and invoked once by FinilizeSync.
    /// </summary>
    private Action Release;
    /// <summary>
    /// Tile currently highlighted; SetCurLevelItem clears its selection before selecting another.
    /// </summary>
    private UI_ChapterShow curSelectedLevel;

    protected override GameScene CurLogicScene
    {
        get { return GameScene.Map; }
    }

    protected override void RegNetworkHandlers()
    {
        // The leaderboard response fills the play view; the next two carry single and ten-time
        // quick-pass results.
        AddNetworkHandler(Protocols.ProtoID.CMD_LEVEL_LEADERBOARD_RSP, new NetworkEventHandler(OnLevelRankRsp));
        AddNetworkHandler(Protocols.ProtoID.CMD_PASS_LEVEL_ONE_TIME_RSP, new NetworkEventHandler(QuickOneTimeRSP));
        AddNetworkHandler(Protocols.ProtoID.CMD_PASS_LEVEL_TEN_TIME_RSP, new NetworkEventHandler(QuickTenTimeRSP));

        // Purchase of extra pass times, handled by ExpandValueRSP.
        AddNetworkHandler(Protocols.ProtoID.CMD_EXPANDVALUE_PURCHASE_RSP, new NetworkEventHandler(ExpandValueRSP));
    }

    private void OnLevelRankRsp(Protocol msgEntry)
    {
        // Bodies of another type are ignored through the as cast.
        LevelLeaderboardRsp RspMsg = msgEntry.GetBody() as LevelLeaderboardRsp;
        if (RspMsg != null)
            goToPlayView.ShowRankList(RspMsg);
    }

    void _InitPage()
    {
        // _InitData must come before _RegReleaseEvent, which subscribes the mapModel it creates;
        // _InitViewPageAction adds the activity listener that the Release chain removes.
        _InitData();
        _InitLogic();
        _InitViewPage();
        _InitViewPageAction();
        _RegReleaseEvent();
        // Baseline level for MapShowUpGround.
        CurrentGread = GameMainController.Instance.MainActorAttr.Level;
    }

    public override void InitSync(params object[] args)
    {
        _InitPage();

        RestoreMap(args);
    }

    void RestoreMap(object[] args)
    {
        // Runtime data saved by SaveSystemInfo takes priority; without it the map is redrawn from
        // the chapter and level stored in local data.
        MapRuntimeSceneData runtimeSceneData = null;
        SceneManager.Instance.GetRuntimeSceneData(GameScene.Map, ref runtimeSceneData);
        if (runtimeSceneData != null)
        {
            _InitPageInfo(args);
            LevelData targetLevelData = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(runtimeSceneData.LevelId);
            // An unknown saved level falls back to the first level in LevelDB, but the saved
            // difficulty and chapter are still applied as stored.
            if (targetLevelData == null)
                targetLevelData = SingletonVirtualDataBase<LevelDB>.Instance.levels[0];
            if (targetLevelData != null)
            {
                SwitchScenarioDifficulty(runtimeSceneData.Difficulty, false);
                ToTargetChapter(runtimeSceneData.ChapterId);
                // When the suit view was open at save time, it is shown again instead of centering
                // on a level.
                if (runtimeSceneData.ShowSuit)
                    mapUi.ShowModelSuit();
                else
                {
                    var levelItem = mapUi.GetLevelItemById(runtimeSceneData.LevelId);
                    if (levelItem != null)
                    {
                        //根据目标关卡Id选中关卡
                        CenterOnLevelItem(levelItem);
                        //判断是否有活动引导
                        _InitRewardPage();
                    }
                    else
                        Logger.LogError(string.Format("not found UI_ChapterShow by id = {0}", runtimeSceneData.LevelId));
                }
            }
            else
                Logger.LogError(string.Format("not found leveldata by id = {0}", runtimeSceneData.LevelId));
        }
        else
        {
            _ReshowMapPage();
        }
    }


    public override void FinilizeSync()
    {
        // Clearing Release after invoking it keeps a second FinilizeSync from running the cleanup
        // twice.
        if (Release != null)
        {
            Release();
            Release = null;
        }
    }

    void _InitData()
    {
        mapModel = new UIMapModel();
        mapModel.InitModel();

        mapLocalData = new MapLocalData();
        mapLocalData.InitLevelData();
        // UpdateDouble with 0 is also broadcast on every chapter save and on refreshing difficulty
        // switches.
        Messenger<LevelTimesRewardMsg>.Broadcast(LevelTimesRewardMsg.UpdateDouble, 0);

        // Reset so that ActivityPushHideCallBack does not reopen a play page requested before this
        // setup.
        isReshowGotoplay = false;
    }

    void _InitViewPage()
    {
        goToPlayView.InitPage();
        mapUi.InitViewPage();
        quickPassView.InitPage();
        unlockView.InitViewPage();
    }

    void _RegReleaseEvent()
    {
        // Subscribed in order: view release, model release, then removal of the listener added in
        // _InitViewPageAction.
        Release += mapUi.OnRelease;
        Release += mapModel.Release;
        Release += () =>
            {
                Messenger<MsgActivity>.RemoveListener(MsgActivity.ActivityPushListHide, ActivityPushHideCallBack);
            };
    }

    void _InitLogic()
    {
        GameMainController.Instance.SetCurrentScene(GameScene.Map);
    }

    void _ReshowMapPage()
    {
        // High difficulty uses the stored princess chapter; any other difficulty uses the girl
        // chapter.
        int tChapterId = mapLocalData.CurDifficulty == EDifficulty.High ? mapLocalData.CurPrincesChapterId : mapLocalData.CurGrilChapterId;
        // Also sets CurChapterId and writes local data, which GetNowChapterData and the history
        // lookup rely on.
        _SaveLocalChapterId(tChapterId); 
        mapUi.ShowPage(mapModel.GetNowChapterData(tChapterId));
        _CenterOnHistorylevelItem();
        _SetMaxLevelLight();
        ShowSystemOpenTipe();
    }

    int curPassLevelId;
    void _InitPageInfo(params object[] args)
    {
        // The last argument is read as the passed level id when there is more than one argument;
        // for example, args {x, 1005} gives 1005, while zero or one argument keeps the previous
        // value. It feeds the level-reward check.
        if (args != null && args.Length > 1)
            curPassLevelId = GlobalFunc.ArgsParse<int>(args.Length - 1, args);
    }

    void _InitRewardPage()
    {
        // Novice guidance is hidden first; if a push list opens, it stays hidden until
        // ActivityPushHideCallBack re-enables it.
        Messenger<MsgNovice>.Broadcast<bool>(MsgNovice.ShowNovice,false);
        bool isShowActivityPush = CheckShowPushActivity();
        if (!isShowActivityPush)
        {
            Messenger<MsgNovice>.Broadcast<bool>(MsgNovice.ShowNovice, true);
            // System-open tips are deferred until loading has finished.
            Timer.RegEventSchedule(()=>{return !LoadingManager.Instance.IsLoading();}, delegate
            {
                ShowSystemOpenTipe();
            });
        }
    }

    bool CheckShowPushActivity()
    {
        // Filled in order: level reward, grade-up gift, then mini-recharge ids; a non-empty list
        // means a push list was opened.
        List<int> lstPushActivityIds = new List<int>();
        CheckIsPushActivityReward(lstPushActivityIds);
        if (lstPushActivityIds.Count > 0)
        {
            ShowActivityPushList(lstPushActivityIds);
            return true;
        }
        return false;
    }

    private void ShowActivityPushList(List<int> PushActivityIds)
    {
        if (PushActivityIds.Count > 0)
        {
            // One local entry is added per id, in the same order, for the activity list view.
            List<ActivityLocalData> localDatas = new List<ActivityLocalData>();
            ActivityLocalData tLocalData;
            foreach (int id in PushActivityIds)
            {
                tLocalData = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetLocalDataById(id);
                localDatas.Add(tLocalData);
            }
            ActivityCtrl.Instance.ShowActivityList(localDatas);
        }
    }

    void ActivityPushHideCallBack()
    {
        ShowSystemOpenTipe();
        if (isReshowGotoplay)
            goToPlayView.ReshowPage();
        Messenger<MsgNovice>.Broadcast(MsgNovice.ShowNovice, true);
    }
    
    private void ShowSystemOpenTipe()
    {
        SystemWarnNetDatas systemDatas = NetDataMgr.GetNetData<SystemWarnNetDatas>();
        // Each flag is cleared after its tip so later calls do not show it again.
        if (systemDatas.IsAchievementOpen)
        {
            GlobalFunc.StaticSmallTips("AchievementOpen");
            systemDatas.IsAchievementOpen = false;
        }
        if (systemDatas.IsSociatyOpen)
        {
            GlobalFunc.StaticSmallTips("SociatyOpen");
            systemDatas.IsSociatyOpen = false;
        }
        if (systemDatas.IsDecomposeOpen)
        {
            GlobalFunc.StaticSmallTips("DecomposeOpen");
            systemDatas.IsDecomposeOpen = false;
        }
        
    }

    //检查是否能弹出活动引导页面
    void CheckIsPushActivityReward(List<int> PushActivityIds)
    {
        // Each qualifying type adds the first activity id of that type.
        if (CheckIsShowLevelRewardOrGradeReward(ActivityType.LevelReward))
            PushActivityIds.Add(SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetFirstTypeActivityId(ActivityType.LevelReward));

        if (CheckIsShowLevelRewardOrGradeReward(ActivityType.GradeUpGift))
            PushActivityIds.Add(SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetFirstTypeActivityId(ActivityType.GradeUpGift));

        // Null when no mini-recharge activities are configured, and then nothing is added.
        List<int> miniPushIds = GetMiniPurchasePustIds();
        if (miniPushIds != null)
            PushActivityIds.AddRange(miniPushIds);

    }

    //检查是否 显示 等级奖励 或者 升级奖励(参数依次为 活动Id，和 活动奖励配置 中关卡Id 或 等级Id)
    bool CheckIsShowLevelRewardOrGradeReward(Protocols.ActivityType type)
    {
        // Takes the first configured activity of the type, fetches its server detail and lets
        // GetActivityTypeState decide.
        int hasActivityId = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetFirstTypeActivityId(type);
        ActivityNetData netData = NetDataMgr.GetNetData<ActivityNetData>() as ActivityNetData;
        IActivityDetailDataInfo detailData = netData.GetActivityDetailData(hasActivityId);
        return GetActivityTypeState((Protocols.ActivityType)type, detailData);
    }

    bool GetActivityTypeState(Protocols.ActivityType activityType, IActivityDetailDataInfo detailInfo)
    {
        // Only these two types can push; every other type yields false.
        if (activityType == ActivityType.LevelReward)
            return GetLevelRewardPushState(detailInfo);
        if (activityType == ActivityType.GradeUpGift)
            return GetGradeUpPushState(detailInfo);
        return false;
    }

    //检查是是否有关卡奖励
    bool GetLevelRewardPushState(IActivityDetailDataInfo detailInfo)
    {
        if (detailInfo == null)
            return false;

        ActivityLevelRewardDetailData levelRewardInfo = detailInfo as ActivityLevelRewardDetailData;
        // Checks against curPassLevelId from _InitPageInfo and the current difficulty.
        return levelRewardInfo !=null ? levelRewardInfo.CheckIsCanDraw(curPassLevelId, GameMainController.Instance.CurScenarioDifficulty) : false;
    }

    //检查是否有等级奖励
    bool GetGradeUpPushState(IActivityDetailDataInfo detailInfo)
    {
        if (detailInfo == null)
            return false;

        GradeUpRewardData netData = detailInfo as GradeUpRewardData;
        // The flag is consumed: once it has been read as true it is cleared, so each setting of
        // the flag pushes the grade-up reward only once.
        if (netData.NeedShowRwewarInMap)
        {
            netData.NeedShowRwewarInMap = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 判断小额充值是否可以弹出
    /// </summary>
    /// <returns></returns>
    List<int> GetMiniPurchasePustIds()
    {
        // Returns null when no mini-recharge activity is configured, otherwise a possibly empty
        // list.
        List<ActivityLocalData> localDatas = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetActivityDataListByType(ActivityType.MiniRecharge);
        if (localDatas == null)
            return null;
        List<int> activityIds = new List<int>();
        ActivityNetData netData = NetDataMgr.GetNetData<ActivityNetData>();
        for (int i = 0; i < localDatas.Count; i++)
        {
            // An id qualifies only if the server lists it as active and the condition table allows
            // it for the current difficulty (as int) and CurChapterId.
            if (netData.ActiveActivities.Contains(localDatas[i].Id) && SingletonVirtualDataBase<MiniPurchaseConditionDB>.Instance.CheckIsShowMiniRecharge(localDatas[i].Id, (int)GameMainController.Instance.CurScenarioDifficulty, CurChapterId))
            {
                activityIds.Add(localDatas[i].Id);
            }
        }
        return activityIds;
    }

    void _SetMaxLevelLight()
    {
        int tLevelId, tIndex;
        // The returned index and level id place the highlight effect on the highest reached level
        // for the stored difficulty.
        GameMainController.Instance.GetMaxLvelInfo(mapLocalData.CurDifficulty, out tLevelId, out tIndex);
        mapUi.SetMaxLevelEffectPos(tIndex, tLevelId);
    }

    void _InitViewPageAction()
    {
        // Wires view callbacks back into this controller; the activity listener added below is
        // removed by the Release chain.
        mapUi.BackClickAction = BackToHall;
        mapUi.LevelItemClickEvent = OnMapLevelItemClick;
        mapUi.ChapterItemClickEvent = OnChapterItemClick;
        mapUi.RegDifficultySwitchAction(DifficultySwitchHandler);

        quickPassView.HideCallBackAction = MapShowUpGround;

        goToPlayView.EnterScenario = EnterScenario;
         Messenger<MsgActivity>.Listen(MsgActivity.ActivityPushListHide, ActivityPushHideCallBack);
    }

    void OnChapterItemClick(GameObject go)
    {
        // An inactive or missing object leaves chapterItem null; the chapter picker still hides,
        // and its callback then does nothing.
        UI_AreaShow chapterItem = null;
        if (go && go.activeSelf)
        {
            chapterItem = go.GetComponent<UI_AreaShow>();
        }
        mapUi.HideChapterSelect(() =>
            {
                if (null == chapterItem)
                    return;
                // Picking the current chapter only closes the picker.
                if (CurChapterId != chapterItem.ChapterId)
                {
                    GoTargetChapter(chapterItem.ChapterId);
                }
            });
    }

    private void ToTargetChapter(int newChapterId)
    {
        // Redraws the chapter, then centers on its first tile, which also selects that level and
        // saves its id; unlike GoTargetChapter, no unlock check or reward push happens here.
        _SaveLocalChapterId(newChapterId);
        mapUi.ShowPage(mapModel.GetNowChapterData(CurChapterId));
        _CenterOnFirstLevelItem();
        _SetMaxLevelLight();
    }

    void GoTargetChapter(int newChapterId)
    {
        // A locked target runs the view's clothes collection click instead of changing chapter.
        if (IsCanChangeChapter(CurChapterId, newChapterId))
        {
            ToTargetChapter(newChapterId);
            _InitRewardPage();
        }
        else
        {
            mapUi.OnColthesCollectEventClick();
        }
    }

    /// <summary>
    /// 判断否能进入目标章节
    /// </summary>
    /// <param name="nowChapterId">当前的章节Id</param>
    /// <param name="TargetChapterId">要切换去的章节Id</param>
    /// <returns></returns>
    bool IsCanChangeChapter(int nowChapterId, int TargetChapterId)
    {
        // Moving to a lower chapter id is always allowed; otherwise it is allowed when either the
        // target or the current chapter is passed on the current difficulty. For example, moving
        // from 3 to 4 needs chapter 3 or 4 passed, while moving from 4 to 3 always works.
        bool isOpen = false;
        //如果要切换去的章节是已解锁的章节 直接返回true
        if (nowChapterId > TargetChapterId)
        {
            return true;
        }
     
        // 查询目标章节是否已解锁
        if (CheckIsChapterUnlocked(TargetChapterId))
        {
            return true;
        }

        //查询当前章节是否已解锁  已解锁则通过
        if (CheckIsChapterUnlocked(nowChapterId))
        {
            return true;
        }

        return isOpen;
    }

    /// <summary>
    /// 检查章节是否已解锁
    /// </summary>
    /// <param name="chaperId"> 章节ID</param>
    /// <returns></returns>
    bool CheckIsChapterUnlocked(int chaperId)
    {
        // Normal difficulty reads MaidenState and any other difficulty reads PrincessState; only
        // passed counts, and a chapter missing from the server data counts as locked.
        OtomeMapData tMapData;
        if (GlobalNetworkDB.Instance.MapDatas.TryGetValue(chaperId, out tMapData))
        {
            State state = GameMainController.Instance.CurScenarioDifficulty == EDifficulty.Normal ? tMapData.MaidenState : tMapData.PrincessState;
            if (state == State.passed)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 跳到上一个/下一个可用章节
    /// </summary>
    /// <param name="levelCategory"></param>
    void GoNearbyChapter(LevelCategory levelCategory)
    {
        // A Finish tile moves to the next chapter and any other navigation tile to the previous
        // one; at the configured last map a Finish tap shows a tip and stops.
        if (levelCategory == LevelCategory.Finish && CurChapterId == ConstValueDB.Instance.GetConstByKey("NowMaxMapId"))
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("FinishedAllChapter"));
            return;
        }
        MapData chapterMap = MapDB.Instance.GetChapterMapById(CurChapterId);
        if (chapterMap != null)
        {
            int targetChapterId = levelCategory == LevelCategory.Finish ? chapterMap.NextChapterId : chapterMap.BeforeChapterId;
            // The neighbour must exist in MapDB; GoTargetChapter then applies the unlock rule.
            if (MapDB.Instance.GetChapterMapById(targetChapterId) != null)
            {
                GoTargetChapter(targetChapterId);
            }
        }
    }

    void _CenterOnHistorylevelItem()
    {
        // A stored id of 0 means no history, so the first tile is centered; a stored id whose tile
        // is not on the page centers nothing.
        int tLevelId = mapLocalData.CurDifficulty == EDifficulty.High ? mapLocalData.CurPrincessLevelId : mapLocalData.CurGirlLevelId;
        if (mapLocalData != null && tLevelId != 0)
        {
            UI_ChapterShow tLevelItem = mapUi.GetLevelItemById(tLevelId);
            if (tLevelItem != null)
            {
                CenterOnLevelItem(tLevelItem);
            }
        }
        else
        {
            _CenterOnFirstLevelItem();
        }
    }

    void _CenterOnFirstLevelItem()
    {
        var firstLevelItem = mapUi.GetFirstLevelItem();
        if (firstLevelItem != null)
        {
            CenterOnLevelItem(firstLevelItem);
        }
    }

    public void CenterOnLevel(int levelId)
    {
        var levelItem = mapUi.GetLevelItemById(levelId);
        if (levelItem != null)
        {
            CenterOnLevelItem(levelItem);
        }
    }

    void CenterOnLevelItem(UI_ChapterShow levelItem)
    {
        // Selecting the tile also saves its level id, so centering always changes CurLevelId.
        SetCurLevelItem(levelItem);
        showTarget.ShowUiElement(levelItem.transform);
    }

    void OnMapLevelItemClick(GameObject go)
    {
        UI_ChapterShow mapLevelItem = go.GetComponent<UI_ChapterShow>();
        if (mapLevelItem == null)
            return;
        //播放点击音效
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        // Items whose category is Finish or higher (Finish, Before) are chapter-navigation tiles, not
        // playable levels.
        if (mapLevelItem.Levelcategory >= LevelCategory.Finish)
        {
            // The category decides the direction in GoNearbyChapter.
            GoNearbyChapter(mapLevelItem.Levelcategory);           
        }
        else
        {
            SetCurLevelItem(mapLevelItem);
            ShowGoToPlayView();
        }
    }

    void SetCurLevelItem(UI_ChapterShow mapLevelItem)
    {
        // Deselects the previous tile so only one is highlighted.
        if (curSelectedLevel != null)
        {
            curSelectedLevel.SetSelected(false);
        }
        mapLevelItem.SetSelected(true);
        curSelectedLevel = mapLevelItem;
        _SaveLocalLevelId(curSelectedLevel.LevelId);
        if (mapLocalData.CurDifficulty == EDifficulty.High)
            mapLocalData.CurPrincessLevelId = CurLevelId;
        else
            mapLocalData.CurGirlLevelId = CurLevelId;
    }

    void ShowGoToPlayView()
    {
        // Tiles without local level data do nothing.
        if (curSelectedLevel == null || curSelectedLevel.LocalLevelData == null)
        {
            return;
        }

        // Missing server data counts as locked; a locked level shows its unlock conditions when it
        // has a condition id, otherwise a tip chosen by difficulty.
        if (curSelectedLevel.OtomeLevelData == null || curSelectedLevel.OtomeLevelData.LevelState == State.locked)
        {
            if (curSelectedLevel.LocalLevelData.UnLockLevelConditionID != 0)
            {
                // 显示解锁条件
                unlockView.ShowUnlockDesView(curSelectedLevel.LocalLevelData);
            }
            else
            {
                TipsManager.Instance.ShowSmallTips(GameMainController.Instance.CurScenarioDifficulty == EDifficulty.Normal ? GameConstDB.Instance.GetConstByKey("HasNotUnlockLevel") : GameConstDB.Instance.GetConstByKey("PrincessLevelOpen"));
            }
        }
        else
        {
            // Unlocked levels open the play view with details built from CurLevelId and the server
            // level data.
            LevelPlayDetailData tPlayDetailData = mapModel.GetLevelDetailData(CurLevelId, curSelectedLevel.OtomeLevelData);
            goToPlayView.ShowPage(tPlayDetailData);
        }
    }

    void BackToHall()
    {
         // An ExitScenario statistics request is sent before leaving the map.
         Protocols.AllStatisticsReq tBody = new Protocols.AllStatisticsReq();
         tBody.request = Protocols.AllStatistics.ExitScenario;
         NetworkLogic.SendProto(tBody, false);
    
        SceneManager.Instance.BackToPrevSystem();
    }

    void EnterScenario()
    {
        LevelData tLevelData = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(CurLevelId);
        if (tLevelData == null)
        {
            return;
        }

        // Entering requires a non-empty scenario CSV path; otherwise a tip shows the chapter and
        // level ids.
        string tCsvPath = ScenarioUtils.GetScenarioCsvPath(EScenarioType.Map, true, tLevelData.ChapterId, tLevelData.LevelId, tLevelData.BranchLevelId);
        if (!string.IsNullOrEmpty(tCsvPath))
        {
            // Saved with isRestore true before entering, so RestoreMap can bring the player back
            // to this difficulty, chapter and level.
            SaveSystemInfo(true);
            GameMainController.Instance.EnterScenario(tLevelData.ChapterId, CurLevelId);
        }
        else
        {
            TipsManager.Instance.ShowTips(
                TipsType.Sure
                , string.Format(GameConstDB.Instance.GetConstByKey("CantfindCsvFile"), tLevelData.ChapterId, tLevelData.LevelId));
        }
    }

    bool isReshowGotoplay;
    void ReshowToPlayPage()
    {
        // The flag lets ActivityPushHideCallBack reopen the play page if a push list appears
        // first; otherwise the page reopens at once.
        isReshowGotoplay = true;
        bool isShowActivityPush = CheckShowPushActivity();
        if (!isShowActivityPush)
            goToPlayView.ReshowPage();
    }

    #region 快速通关

    private void QuickOneTimeRSP(Protocols.Protocol protol)
    {
        PassLevelOneTimeRsp onceRsp = (PassLevelOneTimeRsp)protol.GetBody();
        if (onceRsp.errCode == Error.ErrorID.NoError)
        {
            // The single reward is wrapped in a one-element array so both responses share
            // GenQuickPlayData.
            GenQuickPlayData(new PassLevelTenTimesRewardItem[] { onceRsp.rewarditem });
            quickPassView.ShowQuicPassPage(curLevelQuickPlayDatas);
        }
        else
        {
            DisplayErrorInfo(onceRsp.errCode);
        }


    }

    private void QuickTenTimeRSP(Protocols.Protocol protol)
    {

        PassLevelTenTimeRsp tenTimeRsp = (PassLevelTenTimeRsp)protol.GetBody();
        if (tenTimeRsp.errCode == Error.ErrorID.NoError)
        {
            GenQuickPlayData(tenTimeRsp.rewards.ToArray());
            quickPassView.ShowQuicPassPage(curLevelQuickPlayDatas);
            // The view is told how many rewards came back.
            goToPlayView.OnQuickTenceRsp(tenTimeRsp.rewards.Count);
        }
        else
        {
            DisplayErrorInfo(tenTimeRsp.errCode);
        }
    }

    private void GenQuickPlayData(PassLevelTenTimesRewardItem[] rewarditems)
    {
        // The item target check runs on the whole batch before the display data is built.
        CheckItemEnough(rewarditems);

        // QuickType is a 1-based position and only the final entry is marked IsLast; ten rewards
        // give QuickType 1 to 10 with only the tenth marked last.
        int Index = 1;
        curLevelQuickPlayDatas.Clear();
        for (int i = 0; i < rewarditems.Length; i++)
        {
            LevelQuickPlayData tmpData = mapModel.GetLevelQuickPlayData(CurLevelId, rewarditems[i]);
            tmpData.QuickType = Index;
            tmpData.IsLast = i == rewarditems.Length - 1;
            curLevelQuickPlayDatas.Add(tmpData);
            Index++;
        }
    }

    /// <summary>
    /// needCount and sourceItemId are set only by MapItemSourceDecorator; getCount adds up across
    /// responses and is not reset here.
    /// </summary>
    int needCount = 0;
    int sourceItemId = 0;
    int getCount = 0;
    private void CheckItemEnough(PassLevelTenTimesRewardItem[] rewarditems)
    {
        // With no needed count from an item source, nothing is tracked.
        if (needCount == 0)
            return;
        if (sourceItemId != 0)
        {
            int tmpCount = 0;
            // Counts one per matching item key in each reward, not the item quantity; for example,
            // with need 3 and two responses of two matching rewards each, getCount goes 2 then 4,
            // and the tip shows on the second response and on every later one.
            foreach (var item in rewarditems)
            {
                foreach (var itemId in item.items.Keys)
                {
                    if (sourceItemId == itemId)
                    {
                        tmpCount += 1;

                    }
                }
            }
            getCount += tmpCount;
            if (needCount <= getCount)
            {
                ItemData tItemData = ItemDB.Instance.GetItemById(sourceItemId);
                if (tItemData != null)
                {
                    TipsManager.Instance.ShowSmallTips(string.Format(GameConstDB.Instance.GetConstByKey("ReachNeedCount"), tItemData.name, needCount));
                }
            }
        }
    }

    private void DisplayErrorInfo(Error.ErrorID error)
    {
        string errInfo = string.Empty;
        // LevelLimitationReached shows the pass-times message; any other error shows the stamina
        // message.
        if (error == Error.ErrorID.LevelLimitationReached)
            errInfo = GameConstDB.Instance.GetConstByKey("PassLevelTimeFinished");
        else
            errInfo = GameConstDB.Instance.GetConstByKey("NotEnoughStamina");

        TipsManager.Instance.ShowTips(TipsType.Sure, errInfo);
    }
    #endregion

    #region Buy Enough  Pass Level Times

    void ExpandValueRSP(Protocol msgEntry)
    {
        ExpandValuePurchaseRsp tExpandValueRsp = msgEntry.GetBody() as ExpandValuePurchaseRsp;
        // Only success is handled; a failed purchase shows nothing.
        if (tExpandValueRsp.errState == Error.ErrorID.NoError)
        {
            goToPlayView.BuyExpandLevelTimesCallBack(tExpandValueRsp.AddedAmount);
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("Buy_Success"));
        }
    }

    #endregion

    #region 难度切换



    /// <summary>
    /// 难度切换
    /// </summary>
    /// <param name="difficultyType">难度段类型</param>
    /// <returns></returns>
    bool DifficultySwitchHandler(EDifficulty difficultyType)
    {
        // Normal is always allowed, while any other difficulty needs the model's princess unlock;
        // the result tells the view whether to accept the switch.
        bool canSwitch = difficultyType == EDifficulty.Normal || mapModel.IsCanEnterPrincessLevel;

        if (!canSwitch)
        {
            TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("PrincessLocked"));
        }

        if (canSwitch)
        {
            SwitchScenarioDifficulty(difficultyType, true);
        }

        return canSwitch;
    }

    void SwitchScenarioDifficulty(EDifficulty targetDifficulty, bool isRefreshMap = true)
    {
        // Both the global and the local difficulty are set, so later saves pick the matching
        // chapter and level slots.
        GameMainController.Instance.CurScenarioDifficulty = targetDifficulty;
        mapLocalData.CurDifficulty = targetDifficulty;
        // Callers that pass false redraw through ToTargetChapter instead; true redraws with the
        // chapter stored for the new difficulty.
        if (isRefreshMap)
        {
            Messenger<LevelTimesRewardMsg>.Broadcast(LevelTimesRewardMsg.UpdateDouble, 0);
            _ReshowMapPage();
        }
    }

    #endregion

    void _SaveLocalChapterId(int newChapterId)
    {
        CurChapterId = newChapterId;
        // The slot is chosen from the global difficulty, while _SaveLocalLevelId uses the local
        // one; SwitchScenarioDifficulty keeps the two equal.
        if (GameMainController.Instance.CurScenarioDifficulty == EDifficulty.High)
            mapLocalData.CurPrincesChapterId = CurChapterId;
        else
            mapLocalData.CurGrilChapterId = CurChapterId;
        mapLocalData.SaveData();
        // The chapter id is also stored as the global CurScenarioCharacter.
        GameMainController.Instance.CurScenarioCharacter = CurChapterId;
        Messenger<LevelTimesRewardMsg>.Broadcast(LevelTimesRewardMsg.UpdateDouble, 0);
    }

    void _SaveLocalLevelId(int newLevelId)
    {
        CurLevelId = newLevelId;
        if (mapLocalData.CurDifficulty == EDifficulty.High)
            mapLocalData.CurPrincessLevelId = newLevelId;
        else
            mapLocalData.CurGirlLevelId = newLevelId;
        mapLocalData.SaveData();
    }

    public override void SaveSystemInfo(bool isRestore = false)
    {
        // Snapshot read back by RestoreMap; ShowSuit is false when no SuitCollectShow instance
        // exists.
        MapRuntimeSceneData runtimeSceneData = new MapRuntimeSceneData(GameScene.Map, isRestore);
        runtimeSceneData.Difficulty = mapLocalData.CurDifficulty;
        runtimeSceneData.ChapterId = CurChapterId;
        runtimeSceneData.LevelId = CurLevelId;
        runtimeSceneData.ShowSuit = SuitCollectShow.Instance == null ? false : SuitCollectShow.Instance.IsShowSuit;
        SceneManager.Instance.SaveSystemData(runtimeSceneData);
    }

    #region Quick Pass

    void MapShowUpGround()
    {
        // Runs when the quick-pass view hides: a level gained during quick passes shows the
        // level-up view first, with ShowQuickPassAction as its continuation.
        if (CurrentGread != GameMainController.Instance.MainActorAttr.Level)
        {
            UIUpGround.ShowUpGround(CurrentGread, GameMainController.Instance.MainActorAttr.Level, this.ShowQuickPassAction);
        }
        else
        {
            ShowQuickPassAction();
        }
        // The baseline is updated so the same level-up is not shown twice.
        CurrentGread = GameMainController.Instance.MainActorAttr.Level;
    }

    void ShowQuickPassAction()
    {
        ReshowToPlayPage();
    }
    #endregion
}

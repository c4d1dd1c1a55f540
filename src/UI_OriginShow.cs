/*
 * Shows one place an item can be obtained from as a row with an icon, a name label, a lock marker
 * and a button, and routes a click to that place. Show must run first: it stores the
 * ItemSourceInfo, looks up its SourceData by SrcScene, fills the icon and label, then clears and
 * recomputes the lock state, which only BoyFriend and Map sources can set. OnClickBtn later
 * switches on the source scene, checks system unlocks, player level, guild membership or map
 * progress, and then either opens the target scene with a decorator and the item source info or
 * shows a tip. A boyfriend work state stored during Show drives the countdown coroutine started
 * from OnEnableEx.
 */
using System;
using System.Collections;
using Protocols;
using UnityEngine;

/// <summary>
/// Moudle : Show origin system sprite icon ans system state.
/// </summary>
public class UI_OriginShow : NetworkBehaviour
{
    #region Serializable Fields

    /// <summary>
    /// Icon sprite whose name comes from SourceData.IconName in Show.
    /// </summary>
    [SerializeField]
    private UISprite originSystemIcon;

    /// <summary>
    /// Lock marker, hidden by ResetState and shown at pixel-perfect size by ShowUnlockState.
    /// </summary>
    [SerializeField]
    private UISprite originSystemState;

    /// <summary>
    /// Label that holds the source name and, for boyfriend sources, the remaining time in hh:mm:ss
    /// form.
    /// </summary>
    [SerializeField]
    private UILabel countDownLabel;

    /// <summary>
    /// Click target, disabled for locked, incoming or busy sources and re-enabled by ResetState.
    /// </summary>
    [SerializeField]
    private UIButton originBtn;

    #endregion

    #region Private Fields

    /// <summary>
    /// Set by Show and read by every other method, so they all need Show to have run first.
    /// </summary>
    private ItemSourceInfo itemSrcInfo;

    /// <summary>
    /// Looked up from itemSrcInfo.SrcScene. It is null when the database has no entry; the row then
    /// keeps its previous icon and label, and clicks do nothing.
    /// </summary>
    private SourceData srcData;

    /// <summary>
    /// Work info of the boyfriend returned by GetMaxFavorData. It is cleared on each Show, so a
    /// previous item's state cannot start a countdown in OnEnableEx.
    /// </summary>
    private BoyFriendWorkInfo workInfo;

    #endregion

    #region Public Method

    /// <summary>
    /// Show origin sprite ans origin system state.
    /// </summary>
    /// <param name="itemSrcInfo">Item source info.</param>
    public void Show(ItemSourceInfo itemSrcInfo)
    {
        // A failed field check returns before any field is written, leaving the state from the
        // previous Show in place.
        if (!GlobalFunc.CheckField("UI_OriginShow.Show(ItemSourceInfo)", itemSrcInfo))
        {
            return;
        }
        
        this.itemSrcInfo = itemSrcInfo;
        // srcData can be null here. ShowSrcState and OnClickBtn both check for that.
        srcData = SourceDB.Instance.GetSourceData(itemSrcInfo.SrcScene);

        if (null == srcData)
        {
            Logger.LogError("Source Data is null name is " + itemSrcInfo.SrcScene);
        }
        else
        {
            // Load icon sprite for source.
            originSystemIcon.spriteName = srcData.IconName;

            // Set tips name.
            countDownLabel.text = GetSourceName(srcData);
        }

        // The order matters: workInfo is cleared and the marker and button are reset before
        // ShowSrcState, so a reused row starts unlocked and only the new source can lock it again.
        workInfo = null;
        ResetState();
        ShowSrcState();
    }

    /// <summary>
    /// 设置模块入口
    /// </summary>
    /// <returns></returns>
    public bool SetShield()
    {
        // MoudleNull means the source path maps to no gated module, so the entrance is simply
        // shown and false is returned; otherwise SystemShield decides and its result is returned.
        // This needs Show to have set itemSrcInfo.
        var moudle = GlobalFunc.GetGameMoudleBySourcePath(itemSrcInfo.SrcScene);
        if (GameMoudle.MoudleNull != moudle)
        {
            return SystemShield.SetMoudleEntrance(this.gameObject, moudle);
        }
        else
        {
            this.gameObject.SetActive(true);
        }

        return false;
    }

    /// <summary>
    /// Builds the label text for each source path. Map and LevelProgress name the first internal
    /// level and its difficulty, TreasureBox picks one entry from a ';'-separated list, Sociaty
    /// picks a constant by sub-type, and other paths use the database source name. SourceToOther
    /// also uses it as the LevelProgress tip.
    /// </summary>
    private string GetSourceName(SourceData srcData)
    {
        string srcName = string.Empty;
        if (srcData.Path == SourcePath.Map)
        {
            // With no internal ids, the plain ShowName is used. With ids, the difficulty suffix is
            // added only when the level exists in LevelDB.
            if (itemSrcInfo.InternalSrcIds.Length > 0)
            {
                srcName = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelShortDes(itemSrcInfo.InternalSrcIds[0]);

                LevelData ld = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(itemSrcInfo.InternalSrcIds[0]);
                if (ld != null)
                {
                    // Difficulties 1 selects the GirlsLevel text and any other value selects
                    // PrincessLevel; for example, short name N on difficulty 1 becomes
                    // N(<GirlsLevel text>).
                    string difficulty = ld.Difficulties == 1 ? GameConstDB.Instance.GetConstByKey("GirlsLevel") : GameConstDB.Instance.GetConstByKey("PrincessLevel");
                    srcName = string.Format("{0}({1})", srcName, difficulty);
                }
            }
            else
            {
                srcName = srcData.ShowName;
            }
        }
        else if (srcData.Path == SourcePath.LevelProgress)
        {
            if (itemSrcInfo.InternalSrcIds.Length > 0)
            {
                srcName = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelShortDes(itemSrcInfo.InternalSrcIds[0]);
                LevelData ld = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(itemSrcInfo.InternalSrcIds[0]);
                if (ld != null)
                {
                    string difficulty = ld.Difficulties == 1 ? GameConstDB.Instance.GetConstByKey("GirlsLevel") : GameConstDB.Instance.GetConstByKey("PrincessLevel");
                    // The lookup is the same as for Map, but the name and difficulty fill slots
                    // {0} and {1} of the PassLevelReward template instead of the parenthesized
                    // form.
                    srcName = string.Format(GameConstDB.Instance.GetConstByKey("PassLevelReward"), srcName, difficulty);
                }
            }
            else
            {
                srcName = srcData.ShowName;
            }
        }
        else if (srcData.Path == SourcePath.TreasureBox)
        {
            if (itemSrcInfo.InternalSrcIds.Length > 0)
            {
                // The first id is a 1-based index into the ';'-separated names: for "A;B;C" and id
                // 2 the result is "B". An id beyond the list count keeps the whole unsplit string,
                // and with no ids the label stays empty.
                srcName = SourceDB.Instance.GetSourceName(srcData.Path);
                string[] nameList = srcName.Split(';');
                if (nameList.Length >= itemSrcInfo.InternalSrcIds[0])
                {
                    srcName = nameList[itemSrcInfo.InternalSrcIds[0]-1];
                }
            }
        }
        else if (srcData.Path == SourcePath.Sociaty)
        {
            string key = string.Empty;
            if (itemSrcInfo.InternalSrcIds.Length > 0)
            {
                // Sub-types 1 to 4 each select their own title constant, and no ids defaults to
                // the first title; any other number leaves the key empty.
                int type = itemSrcInfo.InternalSrcIds[0];
                if (type == 1)
                {
                    key = "gonghuidatingtitle";
                }
                else if (type == 2)
                {
                    key = "taoleletitle";
                }
                else if (type == 3)
                {
                    key = "zhenbaogetitle";
                }
                else if (type == 4)
                {
                    key = "gonghuiduihuantitle";
                }
            }
            else
            {
                key = "gonghuidatingtitle";
            }
            srcName = GameConstDB.Instance.GetConstByKey(key);
        }
        else
        {
            srcName = SourceDB.Instance.GetSourceName(srcData.Path);
        }

        return srcName;
    }

    /// <summary>
    /// Picks tip text from srcData.Tips split on ';': the first entry while the reward is not yet
    /// drawn, the second once it is. Sources that can be drawn therefore need at least two entries.
    /// Paths other than the three handled here yield an empty string.
    /// </summary>
    private string GetSourceTips(SourceData srcData)
    {
        var resTips = string.Empty;
        var tipsArr = srcData.Tips.Split(';');
        if (srcData.Path == SourcePath.SevenDayLogin)
        {
            bool isDraw = false;
            // A null or empty id array, or an id of 0, counts as not drawn. For example, ids [7]
            // and item 12 ask activity 7 whether item 12 was drawn.
            int activityID = null == itemSrcInfo.InternalSrcIds || itemSrcInfo.InternalSrcIds.Length < 1 ? 0 : itemSrcInfo.InternalSrcIds[0];
            if (0 != activityID)
            {
                isDraw = CheckSevenDayItemIsDraw(activityID, itemSrcInfo.ItemId);
            }
            if (isDraw)
            {
                resTips = tipsArr[1];
            }
            else
            {
                resTips = tipsArr[0];
            }
        }
        else if (srcData.Path == SourcePath.DailySign)
        {
            ActivityNetData d = NetDataMgr.GetNetData<ActivityNetData>();
            ActivityDailySignInDetailData detailData = d.GetActivityDetailDataByType<ActivityDailySignInDetailData>(
                ActivityType.DailySignInReward);

            // Without sign-in detail data the state is None, which returns the first entry at
            // once; only Drawed selects the second.
            ESignInRewardState state = detailData == null ? ESignInRewardState.None : detailData.GetItemDrawState(itemSrcInfo.ItemId);
            if (state == ESignInRewardState.None)
            {
                return tipsArr[0];
            }
            else if (state == ESignInRewardState.Drawed)
            {
                resTips = tipsArr[1];
            }
            else
            {
                resTips = tipsArr[0];
            }
        }
        else if (srcData.Path == SourcePath.Activety)
        {
            resTips = tipsArr[0];
        }

        return resTips;
    }

    /// <summary>
    /// Returns true only when the activity's detail data is seven-day data and reports the item as
    /// drawn; any other detail type gives false.
    /// </summary>
    private bool CheckSevenDayItemIsDraw(int activityId, int itemId)
    {
        var activityNetData = NetDataMgr.GetNetData<ActivityNetData>();
        var sevenData = activityNetData.GetActivityDetailData(activityId) as ActivitySevenDayNetData;
        return null != sevenData && sevenData.IsDrawItem(itemId);
    }

    /// <summary>
    /// Reset item state.
    /// </summary>
    public void ResetState()
    {
        // Unlocked is the default look; ShowSrcState may lock the row again right after this.
        if (originSystemState)
        {
            originSystemState.enabled = false;
        }

        if (originBtn)
        {
            originBtn.isEnabled = true;
        }
    }
    /// <summary>
    /// Show source state.
    /// </summary>
    private void ShowSrcState()
    {
        // Only boyfriend and map sources get a lock state; every other scene stays as ResetState
        // left it.
        if (!GlobalFunc.CheckField("UI_OriginShow.ShowSrcState", this.itemSrcInfo))
        {
            return;
        }

        if (null == srcData)
        {
            return;
        }
        
        if (srcData.Scene == GameScene.BoyFriend)
        {
            HandleBoyFriendSrc();
        }
        else if (srcData.Scene == GameScene.Map)
        {
            HandleMapSelect();
        }
    }
    /// <summary>
    /// Show unlock state.
    /// </summary>
    private void ShowUnlockState()
    {
        // MakePixelPerfect sizes the marker to its sprite before it becomes visible.
        if (originSystemState)
        {
            originSystemState.MakePixelPerfect();
            originSystemState.enabled = true;
        }

        // Disabling the button keeps a locked source from reaching OnClickBtn.
        originBtn.isEnabled = false;
    }
    /// <summary>
    /// Handle boyfriend source.
    /// </summary>
    private void HandleBoyFriendSrc()
    {
        // The source counts as locked when there is no boyfriend data at all. Otherwise its work
        // info is kept for OnEnableEx, which starts the countdown only in the Busy state.
        BoyFriendNetworkDB boyFriendDB = NetDataManager.GetNetDatas<BoyFriendNetworkDB>(NetDataType.BoyFriend);
        BoyFriendNetData bfData = boyFriendDB.GetMaxFavorData();

        if (bfData == null)
        {
            ShowUnlockState();
            return;
        }

        workInfo = bfData.WorkInfo;

        // An Incoming job shows a zero time, "00:00:00", which is exactly the 8 characters
        // Substring keeps, and disables the button.
        if (workInfo.WorkState == EBoyFriendWorkState.Incoming)
        {
            countDownLabel.text = TimeSpan.Zero.ToString().Substring(0, 8);
            countDownLabel.enabled = true;
            originBtn.isEnabled = false;
            return;
        }
    }

    /// <summary>
    /// Handle map level select.
    /// </summary>
    private void HandleMapSelect()
    {
        if (!GlobalFunc.CheckField("UI_OriginShow.HandleMapSelect", this.itemSrcInfo))
        {
            return;
        }
        
        // The first internal id is the source level, which must be open (the second is the item id). With
        // no ids, the source is never marked locked.
        if (this.itemSrcInfo.InternalSrcIds.Length >= 1 && !GlobalNetworkDB.Instance.CheckLevel(this.itemSrcInfo.InternalSrcIds[0]))
        {
            ShowUnlockState();
        }
    }

    /// <summary>
    /// Refresh countdown label.
    /// </summary>
    /// <returns>
    /// The count down label.
    /// </returns>
    /// <param name='info'>
    /// Info.
    /// </param>
    private IEnumerator RefreshCountDownLabel(BoyFriendWorkInfo info)
    {
        // Counts down to info.deadline and rewrites the label every RefreshInterval until the span
        // goes negative; the last text then stays. Substring(0, 8) keeps hh:mm:ss, so for spans
        // under a day 01:02:03.4560000 becomes 01:02:03.
        if (!GlobalFunc.CheckField("UI_OriginShow.RefreshCountDownLabel", this.countDownLabel))
        {
            yield break;
        }
        
        this.countDownLabel.enabled = true;
        TimeSpan span = SyncTime.DiffTimeSpan(info.deadline);

        // The span is recomputed from the deadline on each pass rather than decremented, so the
        // time between refreshes cannot make it drift.
        while (span >= TimeSpan.Zero)
        {
            countDownLabel.text = span.ToString().Substring(0, 8);
            yield return UIBoyfriendWorkCtrlVertical.RefreshInterval;
            span = SyncTime.DiffTimeSpan(info.deadline);
        }
    }

    /// <summary>
    /// Raises the click button event.
    /// </summary>
    public void OnClickBtn()
    {
        // A null srcData means Show found no source entry, so the click is ignored before the
        // click sound plays.
        if (!GlobalFunc.CheckField("UI_OriginShow.OnClickBtn", this.itemSrcInfo) || null == srcData)
        {
            return;
        }
        
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        
        // Starts as null. The branches that open a scene set it to that scene's decorator and pass
        // itemSrcInfo as the only scene argument.
        AbsModuleInOutDecorator decorator = null;
        switch (srcData.Scene)
        {
            // Scene None means the source is not a place to go to, so only a tip is shown.
            case GameScene.None:
                SourceToOther();
                break;
            case GameScene.Map:
                SourceToMap(decorator);
                break;
            case GameScene.BoyFriend:
                decorator = new BoyFriendCtrlVertical.BoyFriendItemSrcDecorator();
                SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(srcData.Scene, decorator, new object[] { itemSrcInfo });
                break;
            case GameScene.ClothManufacture:
                SourceToClothManufacture(decorator);
                break;
            case GameScene.ClothColouration:
                SourceToClothColouration(decorator);
                break;
            case GameScene.Evolution:
                SourceToEvolution(decorator);
                break;
            case GameScene.TreasureBox:
                decorator = new TreasureBoxCtrl.TreasureBoxSourceDecorator();
                SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(srcData.Scene, decorator, new object[] { itemSrcInfo });
                break;
            case GameScene.Achievement:
                SourceToAchievement(decorator);
                break;
            case GameScene.Mall:
                decorator = new MallItemSourceDecorator();
                SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(srcData.Scene, decorator, new object[] { itemSrcInfo });
                break;
            case GameScene.MatchMall:
                SourceToMatchMall(decorator);
                break;
            case GameScene.Sociaty:
                // Guild sources need both the unlocked system and guild membership; when either is
                // missing, IsCanEnterSociaty has already shown the tip.
                if (!IsCanEnterSociaty())
                {
                    break;
                }
                decorator = new SociatyCtrl.SociatyDecorator();
                SourceToSociaty(decorator);
                break;
            case GameScene.TreasureBoxMall:
                SourceToTreasureBoxMall(decorator);
                break;
            default:
                // Unhandled scenes only log an error; the click does nothing else.
                Logger.LogError(String.Format("Invalid SrcScene = {0}", srcData.Scene));
                break;
        }
    }

    /// <summary>
    /// Opens the achievement scene only when the system is unlocked, the player level reaches the
    /// achievement's UnlockGrade, and the achievement is tracked and not finished. Each other case
    /// shows a tip, while an empty id list or an unknown achievement id ends without any feedback.
    /// </summary>
    private void SourceToAchievement(AbsModuleInOutDecorator decorator)
    {
        if (IsSystemUnlocked(ESystemType.Achievement))
        {
            if (null != itemSrcInfo && itemSrcInfo.InternalSrcIds.Length > 0)
            {
                var achievementId = itemSrcInfo.InternalSrcIds[0];
                var achievementData = AchievementDB.Instance.GetAchievement(achievementId);
                if (null != achievementData)
                {
                    var netData = NetDataMgr.GetNetData<AchievementNetDatas>();
                    if (GameMainController.Instance.MainActorAttr.Level < achievementData.UnlockGrade)
                    {
                        TipsManager.Instance.ShowTips(TipsType.Sure, string.Format(GameConstDB.Instance.GetConstByKey("AchievementNeedLevel"), achievementData.UnlockGrade));
                    }
                    else
                    {
                        var info = netData.GetAchievementInfo(achievementId);
                        if (null != info)
                        {
                            if (AchieveState.Finished == info.State)
                            {
                                //the achievement is over
                                TipsManager.Instance.ShowTips(TipsType.Sure, string.Format(GameConstDB.Instance.GetConstByKey("AchievementOver"), achievementData.Name));
                            }
                            else
                            {
                                decorator = new AchievementSourceDecorator();
                                SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(srcData.Scene, decorator, new object[] { itemSrcInfo });
                            }
                        }
                        else
                        {
                            // Without tracked info, the achievement either waits on an earlier
                            // active one, whose name is shown, or -1 comes back and it is treated
                            // as already over.
                            var activeAchieveId = netData.GetActiveAchievement(achievementId);
                            if (-1 != activeAchieveId)
                            {
                                var activeAchiveData = AchievementDB.Instance.GetAchievement(activeAchieveId);
                                if (null != activeAchiveData)
                                {
                                    //your have completed this achievement before finish the achievement :
                                    //[0xff8c00]{0}[-]
                                    TipsManager.Instance.ShowTips(TipsType.Sure, string.Format(GameConstDB.Instance.GetConstByKey("AchievementNeedPrevFinish"), activeAchiveData.Name));
                                }
                            }
                            else
                            {
                                //the achievement is over
                                TipsManager.Instance.ShowTips(TipsType.Sure, string.Format(GameConstDB.Instance.GetConstByKey("AchievementOver"), achievementData.Name));
                            }
                        }
                    }
                }
            }
        }
        else
        {
            ShowSystemLocked();            
        }
    }

    /// <summary>
    /// 是否可以进入公会
    /// </summary>
    /// <returns>可用与否</returns>
    private bool IsCanEnterSociaty()
    {
        bool isCanEnter = false;
        if (IsSystemUnlocked(ESystemType.Guild))
        {
            // A Guild value of 0 means no guild has been joined.
            if (GameMainController.Instance.MainActorAttr.Guild == 0)
            {
                //"尚未加入工会，无法进入工会！"
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("NotJoinSociatyNow"));
            }
            else
            {
                isCanEnter = true;
            }
        }
        else
        {
            ShowSystemLocked();
        }

        return isCanEnter;
    }

    private void SourceToSociaty(AbsModuleInOutDecorator decorator)
    {
        SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(srcData.Scene, decorator, new object[] { itemSrcInfo });
    }

    public override void OnEnableEx()
    {
        if (this.workInfo != null && this.workInfo.WorkState == EBoyFriendWorkState.Busy)
        {
            StartCoroutine(this.RefreshCountDownLabel(this.workInfo));
            this.originBtn.isEnabled = false;
        }
    }

    /// <summary>
    /// Handles sources that only show a tip. The three activity-type paths show draw-state text
    /// from GetSourceTips, LevelProgress shows the formatted level name, and the rest show
    /// srcData.Tips as stored, including any ';' separators.
    /// </summary>
    private void SourceToOther()
    {
        switch (srcData.Path)
        {
            case SourcePath.Activety:
            case SourcePath.SevenDayLogin:
            case SourcePath.DailySign:
                TipsManager.Instance.ShowTips(TipsType.Sure, GetSourceTips(srcData));
                break;
            case SourcePath.LevelProgress:
                TipsManager.Instance.ShowTips(TipsType.Sure, GetSourceName(srcData));
                break;
            default:
                TipsManager.Instance.ShowTips(TipsType.Sure, srcData.Tips);
                break;
        }
    }

    private void SourceToMatchMall(AbsModuleInOutDecorator decorator)
    {
        if (IsSystemUnlocked(ESystemType.Pk))
        {
            decorator = new MatchMallDecorator();
            SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(srcData.Scene, decorator, new object[] { itemSrcInfo });
        }
        else
        {
            ShowSystemLocked();
        }
    }

    private void SourceToTreasureBoxMall(AbsModuleInOutDecorator decorator)
    {
        if (IsSystemUnlocked(ESystemType.TreasureBox))
        {
            decorator = new TreasureBoxMallDecorator();
            SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(srcData.Scene, decorator, new object[] { itemSrcInfo });
        }
        else
        {
            ShowSystemLocked();
        }
    }

    private void SourceToClothColouration(AbsModuleInOutDecorator decorator)
    {
        // When the dye scene is already open, the click only closes the item detail window instead
        // of reopening the scene.
        if (SceneManager.CurScene == GameScene.ClothColouration)
        {
            //close item detail window
            DetailController.CloseItemDetail();
        }
        else if (IsSystemUnlocked(ESystemType.Dye))
        {
            decorator = new ClothColourationCtrl.ClothColourationSourceDecorator();
            SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(
                srcData.Scene,
                decorator,
                new object[] { itemSrcInfo });
        }
        else
        {
            ShowSystemLocked();
        }
    }

    private void SourceToClothManufacture(AbsModuleInOutDecorator decorator)
    {
        if (IsSystemUnlocked(ESystemType.Make))
        {
            decorator = new ClothManufactureCtrl.ClothManufactureSourceDecorator();
            SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(srcData.Scene, decorator, new object[] { itemSrcInfo });
        }
        else
        {
            ShowSystemLocked();
        }
    }

    private void SourceToEvolution(AbsModuleInOutDecorator decorator)
    {
        if (IsSystemUnlocked(ESystemType.Evolve))
        {
            decorator = new EvolutionDecorator();
            SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(srcData.Scene, decorator, new object[] { itemSrcInfo });
        }
        else
        {
            ShowSystemLocked();
        }
    }

    private void SourceToMap(AbsModuleInOutDecorator decorator)
    {
        // IsCanEnterMap and EnterMap both read the first internal id; without one, only an error
        // is logged.
        if (itemSrcInfo.InternalSrcIds.Length < 1)
        {
            Logger.LogError("ItemSourceInfo data is error!");
            return;
        }

        if (IsCanEnterMap())
        {
            EnterMap();
        }
        else
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("StayTuned"));
        }
    }

    /// <summary>
    /// Reads the map number from the second and third digits of the level id: id 10305 gives "03",
    /// so map 3, which is allowed unless it exceeds NowMaxMapId. The id needs at least three digits
    /// for Substring to succeed.
    /// </summary>
    private bool IsCanEnterMap()
    {
        int srcId = itemSrcInfo.InternalSrcIds[0];
        int mapId = int.Parse(srcId.ToString().Substring(1, 2));
        if (mapId > ConstValueDB.Instance.GetConstByKey("NowMaxMapId"))
        {
            return false;
        }

        return true;
    }

    private void EnterMap()
    {
        // An unknown level id falls back to the first level in LevelDB, and the later checks then
        // run on that level.
        LevelData ld = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(this.itemSrcInfo.InternalSrcIds[0]);

        if (ld == null)
        {
            ld = SingletonVirtualDataBase<LevelDB>.Instance.levels[0];
        }

        if (null != ld)
        {
            bool isCanEnter = true;
            string info = string.Empty;
            
            // Difficulty 2 levels need princess access. When it is missing, the map checks are
            // skipped and the princess-locked tip is shown.
            if (ld.Difficulties == 2)
            {
                isCanEnter = GameMainController.Instance.IsCanEnterPrincessLevel;
                if (!isCanEnter)
                {
                    info = GameConstDB.Instance.GetConstByKey("PrincessLvellocked");
                }
            }
            
            if (isCanEnter)
            {
                OtomeMapData d = null;
                // Stops with the not-unlocked tip when the chapter has no map data or is locked
                // for this difficulty (MaidenState for difficulty 1, PrincessState otherwise).
                GlobalNetworkDB.Instance.MapDatas.TryGetValue(ld.ChapterId, out d);
                State state = State.unlocked;
                if (d != null)
                {
                    state = ld.Difficulties == 1 ? d.MaidenState : d.PrincessState;
                }
                
                if (d != null && state != State.locked)
                {
                    // A level missing from the chapter's map data is treated the same as a locked
                    // level.
                    OtomeLevel level = d.GetOtomeLevel(itemSrcInfo.InternalSrcIds[0]);
                    if (level != null)
                    {
                        if (level.LevelState == State.locked)
                        {
                            isCanEnter = false;
                            info = GameConstDB.Instance.GetConstByKey("HasNotUnlockLevel");
                        }
                    }
                    else
                    {
                        isCanEnter = false;
                        info = GameConstDB.Instance.GetConstByKey("HasNotUnlockLevel");
                    }
                }
                else
                {
                    TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("HasNotUnlockLevel"));
                    return;
                }
            }
            
            // Only a level that passed every check opens the map scene with the map decorator;
            // otherwise the tip collected above is shown.
            if (isCanEnter)
            {
                AbsModuleInOutDecorator decorator = new UIMapCtrl.MapItemSourceDecorator();
                SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(srcData.Scene, decorator, new object[] { itemSrcInfo });
            }
            else
            {
                TipsManager.Instance.ShowSmallTips(info);
            }
        }
        else
        {
            Logger.LogError(String.Format("not found leveldata by id = {0}", this.itemSrcInfo.InternalSrcIds[0]));
        }
    }

    /// <summary>
    /// Returns IsUnlocked from the main controller's unlock status for the given system type.
    /// </summary>
    private bool IsSystemUnlocked(ESystemType mUnlockType)
    {
        return GameMainController.Instance.GetSystemUnlockStatus(mUnlockType).IsUnlocked;
    }

    /// <summary>
    /// Shared tip for every source whose system is still locked.
    /// </summary>
    private void ShowSystemLocked()
    {
        //this system ranks high and is not unlocked temporarily.
        TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("SystemLocked"));
    }

    #endregion
}

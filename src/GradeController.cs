/*
 * Runs the grade screen shown after a level, for both story levels and guild levels. It reveals
 * style scores one at a time, then shows the final grade with motion, sound and particles,
 * animates experience gain, hands out rewards and plays rank-up displays. Story entry goes through
 * InitSync; guild entry goes through GradeSociatyMapDecorator, which fills PassLevelInfo and the
 * level id before SociatyInit. Each path installs its own EndHandler, RestartHandler and
 * AddExpHandler, so ShowAddExp, DoGradeFinish and OnRestartClicked act per path without branching.
 * Phases advance through mUICtrl.OpenMark with 2, 3 and 4.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Protocols;


public class GradeController : UiLogicBase
{
    /// <summary>
    /// Guild pass response whose reward token, stone and accumulated score feed the guild
    /// experience step. Only GradeSociatyMapDecorator sets it.
    /// </summary>
    GuildPassLevelRsp PassLevelInfo;
    GameMainController m_GameMainCtrl;
    PlayerAttribute mainActorAttr;
    int CurStateLevelId;
    int currentScore = 0;
    /// <summary>
    /// Minimum total score per grade, checked from index 0 upward by ShowStyleScore. Index i stands
    /// for grade value 5 - i, so the first entry is the highest grade.
    /// </summary>
    int[] gradeMinScore;
    [SerializeField]
    UI_Grade mUICtrl;
    public GradeInfos mGradeInfos = new GradeInfos();
    int actorLevelBeforeReward;
    int actorExpBeforeReward;
    int actorLevelAfterReward;
    int actorExpAfterReward;
    /// <summary>
    /// Horizontal speed of the starlight effect, in local units per second, used by Update.
    /// </summary>
    public float effectStarightSpeed = 180;
    /// <summary>
    /// Coefficients of y = A·x² + C for the starlight path. InitData fills them so the curve passes
    /// through the start height at x = 0 and through the end position.
    /// </summary>
    float ParabolaEquationA;
    float ParabolaEquationC;
    /// <summary>
    /// Pose the main player is moved to when InitAnimation first fetches its motion controller.
    /// </summary>
    Vector3 CharacPos = new Vector3(0, 0, 5.21f);
    Vector3 CharacRot = new Vector3(0, -180, 0);
    public Vector3 effectStarlightStartPos = new Vector3(0, -25, 0);
    public Vector3 effectStarlightEndPos = new Vector3(-222, -312, 0);
    /// <summary>
    /// While true, Update moves the starlight effect along the parabola. OpenStartlightEffect sets
    /// it, and it is cleared once the end x is reached.
    /// </summary>
    bool StarStartflag = false;
    [SerializeField]
    ParticleSystem effectGradeS;
    [SerializeField]
    ParticleSystem effectGradeOther;
    [SerializeField]
    ParticleSystem effectBoom;
    [SerializeField]
    ParticleSystem effectStarlight;
    /// <summary>
    /// Level shown on the experience bar. It starts at the pre-reward level and rises one step per
    /// ExpBarOnUpgrade.
    /// </summary>
    int expBarLevel = 0;
    MotionData motionData;
    MotionController mPlayerAniCtrl;
    public float defaultAnimCrossTime = 0.1f;
    /// <summary>
    /// Per-path callbacks installed by InitScenarioAction or InitSociatyAction and invoked through
    /// GlobalFunc.InvokeCallback, which lets one UI drive both paths.
    /// </summary>
    System.Action EndHandler;
    System.Action RestartHandler;
    System.Action AddExpHandler;
    LevelRankUpdateNtf mRankUpData;
    RankUpController rankUpCtrl;
    System.Action onRankUpFinish;
    /// <summary>
    /// Passed to the rank-up controller together with the player's own rank and percent.
    /// </summary>
    public int MaxRank = 20;
    /// <summary>
    /// Thresholds read from ConstValueDB in SetSkipBtnState. JudgeCanSkip and the skip tip text
    /// rely on them having been loaded there first.
    /// </summary>
    int skipLevel;
    int skipVip;

    /// <summary>
    /// 供外部读取，表示通关后的关卡状态
    /// </summary>
    public static LevelProgressState ProgressState;
    public int[] GradeMinScore
    {
        get
        {
            return gradeMinScore;
        }
    }
    /// <summary>
    /// 意外角色解锁目标的Id
    /// </summary>
    public int? UnlockBoyFriendId = null;

    public void OnSelectionTellOtherClick()
    { }

    /// <summary>
    /// Guild entry point. gradeMinScore comes from the guild grade table and must be set before
    /// ShowStyleScore iterates it. The guild handlers are installed last, replacing any story
    /// handlers.
    /// </summary>
    private void SociatyInit()
    {
        gradeMinScore = SociatyLevelGradeDB.Instance.GetMinSocre(CurStateLevelId);
        mUICtrl.InitSociatyGradeUI(CurStateLevelId);
        InitAnimation();
        InitData();

        ShowStyleScore();
        InitSociayUiInfo();
        InitSociatyAction();
    }

    void InitSociatyAction()
    {
        EndHandler = SociatyFinishedAction;
        RestartHandler = SociatyRestartAction;
        AddExpHandler = SociatyAddEXPHandler;
    }

    void InitSociayUiInfo()
    {
        bool isBoss = false;

        var SociatyPlayerData = NetDataMgr.GetNetData<SociatyMapOnLineData>();

        // Restart is offered only when pass attempts remain and the level has no record yet or is
        // unlocked or passed. Any other state disables it.
        isBoss = SociatyPlayerData.RemainPassLevelTimes > 0;
        if (isBoss)
        {
            var OwnerSociatyLevel = SociatyPlayerData.GetGuildLevelData(CurStateLevelId);

            isBoss = (null == OwnerSociatyLevel || OwnerSociatyLevel.LevelState == Protocols.State.unlocked
                    || OwnerSociatyLevel.LevelState == Protocols.State.passedlevels);
        }


        // Guild results never open the buy-tips page from GradeEnd.
        IsShowHelpTips = false;
        mUICtrl.UpdateRestartBtnInfo(isBoss);
    }

    void SociatyAddEXPHandler()
    {
        var sociatyLevelData = SingletonVirtualDataBase<SociatyLevelDB>.Instance.GetLevelDataById(CurStateLevelId);
        // Without level data this returns before any UI change, so mark 3 is not opened in that
        // case.
        if (null == sociatyLevelData)
            return;

        mUICtrl.InitSociatyGuildToken(PassLevelInfo.RewardToken, PassLevelInfo.RewardStone);

        mUICtrl.InitSociatySlider(PassLevelInfo.AccScore, sociatyLevelData.AccScore);

        mUICtrl.OpenMark(3);
    }

    void SociatyFinishedAction()
    {
        GameMainController.Instance.ResetPlayerActorClothes2Free();

        SceneManager.Instance.BackToPrevSystem();
    }

    void SociatyRestartAction()
    {
        // Reopens the bag with the guild-map decorator and the current level id, so the same guild
        // level can be played again.
        BagCtrl.BagSociatyMapDecorator decorator = new BagCtrl.BagSociatyMapDecorator();

        SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(GameScene.Bag, decorator, false, CurStateLevelId);
    }
    /// <summary>
    /// 当前游戏关卡数据
    /// </summary>
    public LevelData CurrentLevelData
    {
        get
        {
            // Loads the level for GameMainController's current level id on first read and caches
            // it. Assigning null makes the next read load it again.
            if (m_leveldata == null)
            {
                int levelId = GameMainController.Instance.CurrentLevelID;

                m_leveldata = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(levelId);
            }

            return m_leveldata;
        }
        set
        {
            m_leveldata = value;
        }
    }
    LevelData m_leveldata = null;

    protected override GameScene CurLogicScene
    {
        get { return GameScene.Grade; }
    }

    protected override void RegNetworkHandlers()
    {
        AddNetworkHandler(ProtoID.CMD_BUY_DRESS_TIPS_RSP, OnBuyTipsRsp);
    }

    void OnBuyTipsRsp(Protocols.Protocol proto)
    {
        // Responses that arrive before the tips page has been created are dropped.
        if (m_scenarioTipsControl != null)
        {
            m_scenarioTipsControl.OnBuyTipsRsp(proto);
        }
    }

    public override void InitSync(object[] initDatas)
    {
        // Order matters here. InitScenarioData fills mGradeInfos and gradeMinScore, which InitData
        // and ShowStyleScore read. InitAnimation sets m_GameMainCtrl, which the restart handler
        // later uses.
        m_IsDelayHideLoading = false;
        InitScenarioData(initDatas);
        InitScenarioUi();
        InitScenarioAction();
        InitGradeAnimInfo();
        StartPlayGradeAnim();
    }



    void InitScenarioData(object[] initDatas)
    {
        // Arguments by position: level id, score response, rank update notice, then the optional
        // unlock target id.
        CurStateLevelId = GlobalFunc.ArgsParse<int>(0, initDatas);
        CalculateScoreRsp mData = GlobalFunc.ArgsParse<CalculateScoreRsp>(1, initDatas);
        mRankUpData = GlobalFunc.ArgsParse<LevelRankUpdateNtf>(2, initDatas);
        UnlockBoyFriendId = GlobalFunc.ArgsParse<int?>(3, initDatas);

        // Without a score response, mGradeInfos keeps its previous contents and no completion
        // message is sent.
        if (null != mData)
        {
            mGradeInfos.Serialized(mData);
            NtfLevelInfo();
        }
        // Story results may show the buy-tips page after an F grade; the guild path turns this
        // off.
        IsShowHelpTips = true;

        // Thresholds are keyed by CurrentLevelData, which comes from GameMainController's current
        // level id rather than from CurStateLevelId.
        gradeMinScore = LevelGradeDB.Instance.GetMinSocre(CurrentLevelData.Id);
    }

    private void NtfLevelInfo()
    {
        if (null != ScenarioController.Instance)
        {
            // Only grades above F count as a completion.
            if (ScoreGrade.F < mGradeInfos.Grade)
            {
                //proxy给目标系统广播忠诚度信息
                Messenger<MsgScenario>.Broadcast(MsgScenario.LevelCompletion, CurStateLevelId);
            }
        }
        else
        {
            Logger.LogError("ScenarioController.Instance is null.");
        }
    }

    void InitScenarioUi()
    {
        mUICtrl.InitScenario(CurStateLevelId);
    }

    void InitScenarioAction()
    {
        EndHandler = ScenarioFinishedHandler;
        RestartHandler = OnSociatyMapSociatyRestart;
        AddExpHandler = ScenarioAddExpHandler;
    }

    void ScenarioFinishedHandler()
    {
        ScenarioController ctr = ScenarioController.Instance;

        if (ctr != null)
        {
            // Closes the choices dialog command. Then it either rebuilds the scenario scene, if
            // the scenario's ending has not played, or exits the scenario.
            ctr.SetCommandDone(CommandType.ShowChoicesDialog);
            if (ctr.IfPlayScenarioEnd == false)
            {
                ctr.gameObject.SetActive(true);
                ctr.StartCoroutine(ctr.ReBuildScene());
            }
            else
            {
                ctr.ExitScenario();
            }
        }
        else
            Logger.LogWarning("can't find ScenarioController.Instance");
    }

    void ScenarioAddExpHandler()
    {
        // ExpBarOnUpgrade runs once per level crossed, and ExpBarOnFinish runs once at the end.
        mUICtrl.AddExp(mGradeInfos.AwardExp, ExpBarOnFinish, ExpBarOnUpgrade);
    }

    void OnSociatyMapSociatyRestart()
    {
        // For difficulty 2 or branch levels, restart is blocked with a tip when the remaining
        // daily count equals the level's daily pass count. It is also blocked when stamina is
        // below the level's cost. Otherwise the game state returns to Scenario and the bag opens.
        var otomeLevel = GlobalNetworkDB.Instance.GetOtomeLevelData(CurStateLevelId);
        var levelData = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(CurStateLevelId);
        if (null != otomeLevel)
        {
            if (2 == levelData.Difficulties || levelData.IsBranch)
            {
                if (otomeLevel.DailyLimitRemainder == levelData.GetDailyPassLevelTimes())
                {
                    TipsManager.Instance.ShowTips(
                        TipsType.Sure,
                        GameConstDB.Instance.GetConstByKey("NotEnoughLevelTime"),
                        null,
                        null,
                        true);
                    return;
                }
            }
        }

        if (m_GameMainCtrl.MainActorAttr.Stamina < levelData.GetCostStamina())
        {
            TipsManager.Instance.ShowTips(
                TipsType.Sure,
                GameConstDB.Instance.GetConstByKey("NotEnoughStamina"),
                 null,
                 null, true);
            return;
        }

        m_GameMainCtrl.CurGameState = GameState.Scenario;
        BagCtrl.BagScenarioDecorator mBagDecorator = new BagCtrl.BagScenarioDecorator();
        SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(GameScene.Bag, mBagDecorator, false);
    }
    bool IsShowHelpTips = false;
    ScenarioBuyTipsControl m_scenarioTipsControl;
    [SerializeField]
    ScenarioBuyTipsControl m_scenarilTipsPrefab;
    void InitScenarioTipsPage()
    {
        // The tips page is created from the prefab only once. It is parented under the child named
        // Camera, its transform is reset, and later calls reuse it.
        if (m_scenarioTipsControl == null)
        {
            m_scenarioTipsControl = Instantiate(m_scenarilTipsPrefab) as ScenarioBuyTipsControl;
            m_scenarioTipsControl.transform.parent = transform.FindChild("Camera");
            m_scenarioTipsControl.transform.ResetTransform();
        }
    }

    void InitGradeAnimInfo()
    {
        InitData();
        InitAnimation();
    }

    void InitAnimation()
    {
        // The player is repositioned only the first time the motion controller is fetched; later
        // calls reuse the cached controller.
        if (mPlayerAniCtrl == null && GameMainController.Instance != null)
        {
            mPlayerAniCtrl = GameMainController.Instance.GetMainPlayerMotionCtrl();
            GameMainController.Instance.MainPlayer.transform.position = CharacPos;
            GameMainController.Instance.MainPlayer.transform.eulerAngles = CharacRot;
        }
        motionData = MotionDB.Instance.GetMotionDataByScene(GameScene.Grade);
        // The stand pose plays only when motion data for the grade scene exists.
        if (motionData != null)
        {
            mPlayerAniCtrl.PlayStand(false);
        }
        else
        {
            Logger.LogError("Grade MotionData is null");
        }
        m_GameMainCtrl = GameMainController.Instance;
    }

    void InitData()
    {
        // With the default start (0, -25) and end (-222, -312), C is -25 and A is -287 / 49284,
        // about -0.00582. So x = -222 gives y = -312.
        ParabolaEquationC = effectStarlightStartPos.y;
        ParabolaEquationA = (effectStarlightEndPos.y - ParabolaEquationC) / (effectStarlightEndPos.x * effectStarlightEndPos.x);
        mainActorAttr = GameMainController.Instance.MainActorAttr;
        currentScore = 0;

        int currentLevel = mainActorAttr.Level;
        // Experience minus the table's UpLevelTotalExp for the current level gives the progress
        // inside that level.
        int remainingExp = mainActorAttr.Experience - UpgradeExpDB.Instance.getUpGradeExp(mainActorAttr.Level).UpLevelTotalExp;
        int incrementalExp = mGradeInfos.AwardExp;

        actorLevelAfterReward = currentLevel;
        actorExpAfterReward = remainingExp;
        UpgradeData upgradeData;
        // Walks back through the levels to find where the player stood before the award. While the
        // award exceeds the progress in a level, it drops one level, removes that progress from
        // the award, and takes the lower level's full UpLevelExp. Example: at level 5 with 30
        // progress, an award of 100 and level 4 needing 200, one step gives level 4 with 70 award
        // left, and 200 - 70 = 130 before the reward.
        while (remainingExp < incrementalExp)
        {
            --currentLevel;
            incrementalExp -= remainingExp;
            upgradeData = UpgradeExpDB.Instance.getUpGradeExp(currentLevel);
            if (upgradeData != null)
            {
                remainingExp = upgradeData.UpLevelExp;
            }
            else
            {
                Logger.Log(string.Format("not found UpgardeData in {0} level", currentLevel));
            }
        }

        remainingExp -= incrementalExp;
        actorLevelBeforeReward = currentLevel;
        actorExpBeforeReward = remainingExp;
        // The bar starts at the pre-reward level and climbs through ExpBarOnUpgrade.
        expBarLevel = actorLevelBeforeReward;
        int actorMaxLevelExp = UpgradeExpDB.Instance.getUpGradeExp(actorLevelBeforeReward).UpLevelExp;

        mUICtrl.InitCharacterLevel(currentLevel, actorMaxLevelExp, actorExpBeforeReward, mGradeInfos.AwardExp, mGradeInfos.AwardGold, true);

        mUICtrl.SetSmallStyleScore(mGradeInfos.AttrScores, mGradeInfos.AttrDes);

        SetSkipBtnState();
    }

    void SetSkipBtnState()
    {
        skipLevel = ConstValueDB.Instance.GetConstByKey("GradeSkipLevel");
        skipVip = ConstValueDB.Instance.GetConstByKey("GradeSkipVip");

        // Without a skip button nothing else is updated, including the tip.
        if (null == mUICtrl.skipGo)
        {
            return;
        }

        if (null == NoviceMgr.Instance)//一旦解锁跳过
        {
            mUICtrl.skipGo.SetActive(true);
        }
        else
        {
            // The skip button is hidden while the novice guide is running.
            mUICtrl.skipGo.SetActive(!NoviceMgr.Instance.IsNoviceRuning);
        }

        //策划需求，等级过高，则隐藏提示
        if (null != mUICtrl.skipTips)
        {
            //屏蔽vip系统
            if (SystemShield.CheckMoudleIsShield(GameMoudle.Vip))
            {
                mUICtrl.skipTips.SetActive(false);
            }
            else 
            {
                // The tip shows only when JudgeCanSkip fails, and it states the level and VIP
                // needed.
                mUICtrl.skipTips.SetActive(!JudgeCanSkip());
                mUICtrl.ShowSkipTips(skipLevel, skipVip);
            }
        }
    }

    void StartPlayGradeAnim()
    {
        ShowStyleScore();
    }

    public void ShowStyleScore()
    {
        // Picks the first threshold the running score meets. With thresholds {90, 80, 70} and a
        // score of 85, index 1 matches and grade value 4 is shown; if none match, F is shown.
        bool isRight = false;
        for (int i = 0; i < gradeMinScore.Length; i++)
        {
            if (currentScore >= gradeMinScore[i])
            {
                mUICtrl.ShowLeftGrad((ScoreGrade)(5 - i));
                isRight = true;
                break;
            }
        }
        if (!isRight)
            mUICtrl.ShowLeftGrad(ScoreGrade.F);

        // Shows the head style score. Once ScoreBarAddScore has consumed every style score,
        // ShowGrade is scheduled after 0.5 seconds instead.
        if (mGradeInfos.AttrScores.Count > 0)
        {
            mUICtrl.ShowStyleScore(mGradeInfos.AttrScores[0], mGradeInfos.AttrDes[0]);
        }
        else
        {
            Timer.RegSchedule(0.5f, delegate() { ShowGrade(); }, false);
            return;
        }
    }

    /// <summary>
    /// 完全播放后的事件
    /// </summary>
    public void ScoreBarAddScore()
    {
        // Adds the head style score to the running total, then removes it and its description.
        // This keeps both lists aligned for the next ShowStyleScore.
        if (mGradeInfos.AttrScores.Count > 0)
        {
            int score = mGradeInfos.AttrScores[0];

            currentScore += score;

            mUICtrl.ScoreBarAddScore(score);

            mUICtrl.SetTotalScore(currentScore);
            mGradeInfos.AttrScores.RemoveAt(0);
            mGradeInfos.AttrDes.RemoveAt(0);
        }
    }

    void ShowGrade()
    {
        // Final reveal: the server's grade and total replace the running values, followed by
        // motion, effects and evaluation text. Mark 2 opens 4 seconds later through ShowGradeEnd.
        // SkipGrade can also call this directly.
        string eva = null;
        GradeEvaluteDataDB gradeDb = DatabaseMgr.GetGameDB<GradeEvaluteDataDB>();
        eva = gradeDb.GetEvalutionDesByGrade(mGradeInfos.Grade);
        ShowGradeMotion(mGradeInfos.Grade);
        mUICtrl.HideFristPhase();
        mUICtrl.SetTotalScore(mGradeInfos.Score);
        mUICtrl.ShowEnglishRemarks(mGradeInfos.Grade);
        mUICtrl.ShowRightGrade(mGradeInfos.Grade);
        OpenGradeEffect(mGradeInfos.Grade);
        mUICtrl.ShowPetRemarks(eva);
        StartCoroutine(ShowGradeEnd());

        mUICtrl.PlaySmallStyleAnim();
        //通知场景评分完毕
        Messenger<MsgNovice>.Broadcast(MsgNovice.GradeShowEnd);
    }

    void ShowGradeMotion(ScoreGrade grade)
    {
        // Grades other than S, A, B, C and F play no motion or sound.
        switch (grade)
        {
            case ScoreGrade.S:
                mPlayerAniCtrl.PlayMotion("GradeS", false, true);
                AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger17);
                break;
            case ScoreGrade.C:
            case ScoreGrade.B:
            case ScoreGrade.A:
                mPlayerAniCtrl.PlayMotion("GradeABC", false, true);

                AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger18);
                break;
            case ScoreGrade.F:
                mPlayerAniCtrl.PlayMotion("GradeF", false, true);

                AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger19);
                break;
        }
    }

    void OpenGradeEffect(ScoreGrade grade)
    {
        // An S grade waits 0.4 seconds, then plays both effects. An F grade hides both. Any other
        // grade hides the S effect and plays only the shared one.
        if (grade == ScoreGrade.S)
        {
            Timer.RegSchedule(0.4f, delegate()
            {
                effectGradeS.gameObject.SetActive(true);
                effectGradeOther.gameObject.SetActive(true);
                effectGradeS.Play();
                effectGradeOther.Play();
            });
        }
        else if (grade == ScoreGrade.F)
        {
            effectGradeS.gameObject.SetActive(false);
            effectGradeOther.gameObject.SetActive(false);
        }
        else
        {
            effectGradeS.gameObject.SetActive(false);
            effectGradeOther.gameObject.SetActive(true);
            effectGradeOther.Play();
        }
    }

    IEnumerator ShowGradeEnd()
    {
        yield return new WaitForSeconds(4f);

        mUICtrl.OpenMark(2);
    }

    /// <summary>
    /// 经验飘完后触发效果
    /// </summary>
    public void ExpBarOnFinish()
    {
        // Shows the experience still missing for the next level after the reward. For example, 200
        // needed with 130 held gives 70.
        mUICtrl.ShowExpDisparty(UpgradeExpDB.Instance.getUpGradeExp(actorLevelAfterReward).UpLevelExp - actorExpAfterReward);

        // If a level was gained, the level-up screen shows first and opens mark 3 when it is done.
        // Otherwise mark 3 opens at once.
        if (actorLevelBeforeReward < actorLevelAfterReward)
        {
            UIUpGround.ShowUpGround(actorLevelBeforeReward, actorLevelAfterReward, OpenMaskThree);
        }
        else
        {
            OpenMaskThree();
        }

    }
    public void ExpBarOnUpgrade()
    {
        expBarLevel++;
        mUICtrl.UpgradeLevel(expBarLevel);
        // The slider maximum follows the requirement of the level just reached.
        mUICtrl.expSlider.maxExp = UpgradeExpDB.Instance.getUpGradeExp(expBarLevel).UpLevelExp;
    }

    public void ShowAddExp()
    {
        GlobalFunc.InvokeCallback(AddExpHandler);
    }

    void OpenMaskThree()
    {
        mUICtrl.OpenMark(3);
    }

    /// <summary>
    /// 经验，金币飘动效果结束后触发效果
    /// </summary>
    public void DoGradeFinish()
    {
        GlobalFunc.InvokeCallback(EndHandler);
    }

    public void ReceiveReward()
    {

        // Builds one reward list in this order: server rewards, then award item ids, then
        // experience and gold when they are positive.
        List<RewardItem> awardItems = new List<RewardItem>();
        if (mGradeInfos.Rewards != null)
            awardItems.AddRange(mGradeInfos.Rewards);

        if (null != mGradeInfos.AwardItemIds)
        {
            for (int i = 0; i < mGradeInfos.AwardItemIds.Length; i++)
            {
                // Index 0 of AwardItemIds is the candy item, counted by CandyCount and skipped
                // when that count is 0. Every later id counts as one item.
                if (0 == i)
                {
                    if (0 == mGradeInfos.CandyCount)
                    {
                        continue;
                    }
                    RewardItem itemCandy = new RewardItem
                        {
                            type = RewardType.Item,
                            value = mGradeInfos.AwardItemIds[i],
                            count = mGradeInfos.CandyCount
                        };
                    awardItems.Add(itemCandy);
                }
                else
                {
                    //item
                    RewardItem itemOtate = new RewardItem
                    {
                        type = RewardType.Item,
                        value = mGradeInfos.AwardItemIds[i],
                        count = 1
                    };
                    awardItems.Add(itemOtate);
                }
            }
        }
        if (mGradeInfos.AwardExp > 0)
        {
            //Exp
            RewardItem itemExp = new RewardItem
            {
                type = RewardType.Exp,
                value = mGradeInfos.AwardExp,
                count = 1
            };
            awardItems.Add(itemExp);
        }

        if (mGradeInfos.AwardGold > 0)
        {
            RewardItem itemGold = new RewardItem
            {
                value = mGradeInfos.AwardGold,
                count = 1
            };
            awardItems.Add(itemGold);
        }
        // With nothing to show, GradeEnd runs at once; otherwise it runs as the award popup's
        // callback.
        if (awardItems.Count > 0)
        {
            AwardItemController.Show(awardItems, GradeEnd, true);
        }
        else
        {
            GradeEnd();
        }
    }

    public void GradeEnd()
    {
        // An F grade on the story path opens the buy-tips page for this level before mark 4 opens.
        if (mGradeInfos.Grade == ScoreGrade.F && IsShowHelpTips)
        {
            InitScenarioTipsPage();
            m_scenarioTipsControl.InitTipsStatus(CurStateLevelId, false, null);
            m_scenarioTipsControl.ShowScenarioTip();
        }
        mUICtrl.OpenMark(4);
    }

    public void ShowRankUp(System.Action onFinish)
    {
        // onFinish is stored so that every exit, including the friend stage, ends through it.
        onRankUpFinish = onFinish;
        if (mRankUpData != null)
        {
            if (rankUpCtrl == null)
            {
                rankUpCtrl = GlobalFunc.GetRankUpCtrl(this.transform);
            }
            // A rank or percent of -1 skips the self rank-up display and finishes at once.
            if (mRankUpData.rank != -1)
            {
                if (mRankUpData.percent != -1)
                {
                    rankUpCtrl.ShowSelfRankUp(mRankUpData.rank, mRankUpData.percent, MaxRank, ShowFriendRankUp);
                }
                else
                {
                    RankUpFinish();
                }
            }
            else
            {
                RankUpFinish();
            }
        }
        else
        {
            RankUpFinish();
        }
    }

    void ShowFriendRankUp()
    {
        // 只有好友排名更新的时候才会播放
        if (IsFriendRankUp())
        {
            // The friend stage plays only when the notice lists at least one friend; otherwise it
            // finishes at once.
            rankUpCtrl.ShowFriendRankUp(mRankUpData.score, mRankUpData.friends, onRankUpFinish);
        }
        else
        {
            RankUpFinish();
        }
    }

    bool IsFriendRankUp()
    {
        // 好友的个数大于0
        return mRankUpData.friends.Count > 0;
    }

    void RankUpFinish()
    {
        if (onRankUpFinish != null)
        {
            onRankUpFinish();
        }
    }

    public void OpenBoomEffect()
    {
        effectBoom.gameObject.SetActive(true);
        effectBoom.Play();
        OpenStartlightEffect();
    }

    public void OpenStartlightEffect()
    {
        // Turning the effect off, rewinding its TweenPosition and turning it back on restarts it
        // from the beginning. Update then drives it along the parabola.
        effectStarlight.gameObject.SetActive(false);
        TweenPosition starTween = effectStarlight.GetComponent<TweenPosition>();
        starTween.ResetToBeginning();
        effectStarlight.gameObject.SetActive(true);
        StarStartflag = true;
    }

    public void OnRestartClicked()
    {
        GlobalFunc.InvokeCallback(RestartHandler);
    }

    public void SkipGrade()
    {
        // With the VIP system shielded, skipping is always allowed. Otherwise JudgeCanSkip
        // decides, and a failed check shows a tip filled with the VIP and level thresholds.
        if (SystemShield.CheckMoudleIsShield(GameMoudle.Vip))
        {
            ShowGrade();
        }
        else
        {
            if (JudgeCanSkip())
            {
                ShowGrade();
            }
            else
            {
                TipsManager.Instance.ShowSmallTips(string.Format(GameConstDB.Instance.GetConstByKey("GradeSkipTips"), skipVip, skipLevel));
            }
        }
    }

    public bool JudgeCanSkip()
    {
        // Meeting either the level or the VIP threshold is enough.
        if (GameMainController.Instance.MainActorAttr.Level >= skipLevel)
        {
            return true;
        }
        else if (GameMainController.Instance.MainActorAttr.VIPGrade >= skipVip)
        {
            return true;
        }
        return false;
    }

    void Update()
    {
        if (StarStartflag)
        {
            // x moves left by speed times frame time, and y follows the parabola. At 180 units per
            // second, the default path from x = 0 to -222 takes about 1.23 seconds. It stops once
            // x reaches or passes the end x.
            float curX = effectStarlight.transform.localPosition.x - Time.deltaTime * effectStarightSpeed;
            float curY = ParabolaEquationA * curX * curX + ParabolaEquationC;
            effectStarlight.transform.localPosition = new Vector3(curX, curY);

            if (curX <= effectStarlightEndPos.x)
            {
                StarStartflag = false;
            }
        }
    }

    /// <summary>
    /// 保存UI数据
    /// </summary>
    public override void SaveSystemInfo(bool isRestore = false)
    {
        SceneManager.Instance.SaveSystemData(new GradeRuntimeSceneData(GameScene.Grade, isRestore));
    }

    public class GradeSelectionDecorator : AbsModuleInOutDecorator
    {
        GradeController gradeController = null;

        public GradeSelectionDecorator()
        { }

        public override void DecorateModule(IModuleInOutCtrl ctrl)
        {
            gradeController = ctrl as GradeController;
            if (gradeController == null)
            {
                Logger.LogError("ctrl can't convert to gradeController.");
            }
        }

        public override void InitSync(object[] args)
        {
            var awardInfo = GlobalFunc.ArgsParse<GetEquipsScoreRsp>(0, args);
            // Returns without changing anything when GlobalFunc.CheckField rejects the response or
            // the controller.
            if (!GlobalFunc.CheckField(string.Empty, awardInfo, gradeController))
            {
                return;
            }
            gradeController.mGradeInfos.Serialize(awardInfo);
        }
    }

    public class GradeSociatyMapDecorator : AbsModuleInOutDecorator
    {
        GradeController gradeController = null;
        public GradeSociatyMapDecorator()
        { }
        public override void DecorateModule(IModuleInOutCtrl ctrl)
        {
            gradeController = ctrl as GradeController;

            if (gradeController == null)
            {
                Logger.LogError("ctrl can't convert to gradeController.");
            }
        }

        public override void InitSync(object[] args)
        {
            // The level id and pass info are copied only when both arguments are present;
            // SociatyInit runs either way.
            if (null != args && 2 <= args.Length)
            {
                var awardInfo = GlobalFunc.ArgsParse<GuildPassLevelRsp>(0, args);
                gradeController.mGradeInfos.Serialize(awardInfo);
                gradeController.CurStateLevelId = GlobalFunc.ArgsParse<int>(1, args);
                gradeController.PassLevelInfo = awardInfo;
            }

            gradeController.SociatyInit();
        }
    }
}

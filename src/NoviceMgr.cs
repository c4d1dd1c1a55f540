/*
 * Runs a step-by-step novice tutorial. A lazily created singleton combines server progress
 * (NoviceNetDatas) with static config (NoviceStaticDatas), picks a starting group for a guide
 * system, and walks that group's steps one at a time. Each step gets a guide state object, which
 * runs as a coroutine once the step's scene is current. StartGuide must be called first to build
 * static data, register listeners and load the UI, and Destroy undoes all of it. Finished steps
 * come back through GuideStepDone, which reports them to the server and advances to the next step
 * or group, or finishes the system. Scene changes may trigger another system's guide, breaking a
 * running one first.
 */
using System.Collections;
using System.Collections.Generic;
using Protocols;

public class NoviceMgr
{
    /// <summary>
    /// Destroy sets this back to null, so the next Instance access runs the constructor again.
    /// </summary>
    private static NoviceMgr instance = null;
    private NoviceNetDatas netDatas = null;
    private NoviceStaticDatas staticDatas = null;
    private NoviceGuideController uiCtrl = null;
    private NoviceGroup curGroup = null;
    private NoviceStep curStep = null;
    private AbsGuideState curState = null;
    /// <summary>
    /// Iterators of the coroutines now running, kept so BreakState can stop them; a finishing
    /// coroutine clears a field only if it still holds that coroutine's own iterator.
    /// </summary>
    private IEnumerator stateItor = null;
    private IEnumerator runStateItor = null;
    /// <summary>
    /// One request object reused for every recorded step; only StepId is rewritten before each
    /// send.
    /// </summary>
    private RecordNoviceStepReq stepReq = new RecordNoviceStepReq();

    // 当前是否Novice显示
    private bool isNoviceShowing = true;

    public static NoviceMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NoviceMgr();
            }
            return instance;
        }
    }

    public NoviceGuideController UICtrl
    {
        get { return uiCtrl; }
    }

    /// <summary>
    /// BlockNormalFlow is set true only when novice is enabled and the forced guide is not yet
    /// complete; otherwise it keeps its default of false.
    /// </summary>
    private NoviceMgr()
    {
        netDatas = NetDataMgr.GetNetData<NoviceNetDatas>();
        if (!LockCfg.OpenNovice) return;
        BlockNormalFlow = !netDatas.IsComplete(NoviceSystem.ForceGuide);
    }

    /// <summary>
    /// Tears down everything StartGuide set up and frees the singleton. CleanEvents drops every
    /// MsgNovice listener, including ShowNovice and TriggerSystemGuide, so no step or trigger
    /// handler survives.
    /// </summary>
    public static void Destroy()
    {
        if (instance == null) return;
        NetworkChangeManager.Unregister(ProtoID.CMD_GUIDE_PROCUPDATE_RSP, instance.OnGuideProcessRsp);
        Messenger<MsgNovice>.CleanEvents();
        Messenger<MsgGlobal>.RemoveListener<GameScene>(MsgGlobal.AfterSceneChange, instance.OnSceneChanged);
        NetDataMgr.Remove<NoviceNetDatas>();
        if (instance.staticDatas != null)
        {
            instance.staticDatas.Destroy();
        }
        instance.BlockNormalFlow = false;
        if (null != instance.uiCtrl)
        {
            instance.uiCtrl.Destroy();
        }
        ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, "UI_NoviceGuide");
        instance = null;
    }

    /// <summary>
    /// 是否拦截正常流程
    /// </summary>
    public bool BlockNormalFlow { get; private set; }

    /// <summary>
    /// 开始引导
    /// </summary>
    public void StartGuide()
    {
        // Static data is built before the check because IsAllComplete reads its system list; if
        // novice is disabled or every open system is done, the manager destroys itself at once.
        staticDatas = new NoviceStaticDatas();
        if (!LockCfg.OpenNovice || IsAllComplete())
        {
            Destroy();
            return;
        }
        Messenger<MsgGlobal>.Listen<GameScene>(MsgGlobal.AfterSceneChange, OnSceneChanged);
        Messenger<MsgNovice>.Listen<bool>(MsgNovice.ShowNovice, OnShowNovice);
        uiCtrl = ResourceMgr.LoadAsset<NoviceGuideController>(AssetManage.AssetType.Prefab, "UI_NoviceGuide");
        NetworkChangeManager.Register(ProtoID.CMD_GUIDE_PROCUPDATE_RSP, OnGuideProcessRsp);
        // 已完成强制引导
        if (netDatas.IsComplete(NoviceSystem.ForceGuide))
        {
            // System-triggered guides are accepted only once the forced guide is done; until then
            // the forced guide starts right away, and OnTriggerSystemGuide lets it jump to its
            // step's scene.
            Messenger<MsgNovice>.Listen<NoviceSystem>(MsgNovice.TriggerSystemGuide, OnTriggerSystemGuide);
        }
        else
        {
            OnTriggerSystemGuide(NoviceSystem.ForceGuide);
        }
    }

    /// <summary>
    /// 新手引导是否全部完成
    /// </summary>
    /// <returns></returns>
    public bool IsAllComplete()
    {
        // Systems whose IsOpen is false are ignored, so an empty or all-closed system list counts
        // as complete.
        foreach (var sys in staticDatas.Systems.Systems)
        {
            if (!sys.IsOpen)
            {
                continue;
            }
            if (!netDatas.IsComplete(sys.System))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Server reply to a group progress update; an unparsable reply or a nonzero error leaves
    /// netDatas unchanged.
    /// </summary>
    private void OnGuideProcessRsp(Protocol msgentry)
    {
        UpdateGuideProcessRsp rsp = NetworkLogic.ParseProtocol<UpdateGuideProcessRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }
        if (rsp.error != 0)
        {
            Logger.LogError("[Novice] UpdateGuideProcessRsp Error = {0}", rsp.error);
            return;
        }
        netDatas.UpdateProcess(rsp);
    }

    // 获取系统对应起始引导组
    private NoviceGroup GetStartGroup(NoviceSystem sys)
    {
        // A recorded group id of 0 or less means no saved progress, so the configured start group
        // is chosen, depending on whether the current scene is the system's trigger scene.
        // Otherwise the saved group is mapped to its break-back group. If that group may not
        // repeat and netDatas refuses it, the chain moves forward to the next allowed group.
        int groupId = netDatas.GetLastGroupId(sys);
        NoviceGroup group = null;
        if (groupId <= 0)
        {
            NoviceSystemInfo info = staticDatas.Systems.GetSystemInfo(sys);
            groupId = staticDatas.Systems.GetStartGroup(sys, info.TriggerScene == SceneManager.CurScene);
            group = staticDatas.Groups.GetGroupInfo(groupId);
        }
        else
        {
            groupId = staticDatas.Groups.GetBreakBackGroup(groupId);
            group = staticDatas.Groups.GetGroupInfo(groupId);
            if (group == null)
            {
                return null;
            }
            if (!group.CanRepeat && !netDatas.CanGuide(sys, group.GroupId))
            {
                group = GetNextGroup(group);
            }
        }
        return group;
    }

    // 获取下一个能执行的组
    private NoviceGroup GetNextGroup(NoviceGroup group)
    {
        // Walks the NextGroup chain and returns the first group netDatas allows. For example, if A
        // points to B, B is refused and B points to C, which is allowed, the result is C. A
        // NextGroup of 0 on the starting group, or an id with no group info, yields null.
        if (group == null)
        {
            return null;
        }
        if (group.NextGroup == 0)
        {
            return null;
        }
        NoviceGroup newGroup = null;
        while (true)
        {
            newGroup = staticDatas.Groups.GetGroupInfo(group.NextGroup);
            if (newGroup == null)
            {
                break;
            }
            if (netDatas.CanGuide(newGroup.System, newGroup.GroupId))
            {
                return newGroup;
            }
            group = newGroup;
        }
        return null;
    }

    // 系统引导完成
    private void SystemComplete(NoviceSystem sys)
    {
        // Finishing the forced guide is what opens the system-trigger listener when the guide
        // started before it was done. Current group, step and state are cleared, and the whole
        // manager is destroyed once every open system is complete.
        Logger.Log("[Novice] {0} Guide Complete.", sys);
        if (sys == NoviceSystem.ForceGuide)
        {
            Messenger<MsgNovice>.Listen<NoviceSystem>(MsgNovice.TriggerSystemGuide, OnTriggerSystemGuide);
        }
        uiCtrl.BlockEvents = false;
        uiCtrl.ClearPrevGuide();
        curState = null;
        curStep = null;
        curGroup = null;
        if (IsAllComplete())
        {
            Destroy();
        }
    }

    /// <summary>
    /// Returns 0 when no group is active.
    /// </summary>
    public int CurGroupId
    {
        get
        {
            if (curGroup == null)
                return 0;

            return curGroup.GroupId;
        }
    }

    //新手引导是否开启
    public bool IsNoviceRuning
    {
        get
        {
            return curState != null;
        }
    }

    private void GuideNextGroup()
    {
        if (curGroup == null)
        {
            return;
        }
        // If no further group is allowed, GuideGroup gets null and does nothing; curGroup and
        // curStep keep their old values while curState stays null.
        GuideGroup(GetNextGroup(curGroup), false);
    }

    private void GuideGroup(NoviceGroup newGroup, bool jumpScene)
    {
        // A null group or one without steps is ignored without touching curGroup; otherwise the
        // guide starts from the first id in SingleSteps.
        if (newGroup == null || newGroup.SingleSteps.Length <= 0)
        {
            return;
        }
        curGroup = newGroup;
        NoviceStep nextStep = staticDatas.GetStep(newGroup.SingleSteps[0]);
        if (jumpScene)
        {
            GuideStepAndJump(nextStep);
        }
        else
        {
            GuideStep(nextStep);
        }
    }

    private void GuideNextStep()
    {
        if (curGroup == null || curStep == null)
        {
            return;
        }
        // A step id of 0 or less means the group has no step after this one, so control moves to
        // the next group.
        int nextStepId = curGroup.GetNextStep(curStep.StepId);
        if (nextStepId <= 0)
        {
            GuideNextGroup();
        }
        else
        {
            GuideStep(staticDatas.GetStep(nextStepId));
        }
    }

    /// <summary>
    /// The state is created right away, but it only runs now if its scene is current; otherwise the
    /// next scene change starts it through OnSceneChanged. curStep is updated even when no state
    /// can be created.
    /// </summary>
    public void GuideStep(NoviceStep newStep)
    {
        if (newStep == null) return;
        curStep = newStep;
        curState = CreateGuideState(newStep, uiCtrl);
        if (curState != null)
        {
            if (newStep.Scene == SceneManager.CurScene)
            {
                RunState();
            }
        }
        else
        {
            Logger.LogError("Can't get a GuideState={0}, curGuideState is null.", newStep.StepId);
        }
    }

    private void GuideStepAndJump(NoviceStep newStep)
    {
        // The state is created before switching scenes, so the scene change that follows starts
        // it. A step with no scene sends the player to the Hall. Scenario steps enter the scenario
        // using the FirstMapId and FirstGirlLevelId constants.
        GuideStep(newStep);
        if (newStep == null) return;
        if (newStep.Scene == GameScene.None)
        {
            SceneManager.Instance.ShowScene(GameScene.Hall);
            return;
        }
        if (newStep.Scene == SceneManager.CurScene)
        {
            return;
        }
        if (newStep.Scene == GameScene.Scenario)
        {
            GameMainController.Instance.EnterScenario(
                ConstValueDB.Instance.GetConstByKey("FirstMapId"),
                ConstValueDB.Instance.GetConstByKey("FirstGirlLevelId"));
        }
        else
        {
            SceneManager.Instance.ShowScene(newStep.Scene);
        }
    }

    /// <summary>
    /// Only the current state may finish a step, so calls from stale or broken states are ignored.
    /// Every step is recorded with the server. Group progress is sent only when the group counts as
    /// complete at this step and netDatas allows syncing it. curState is cleared before advancing
    /// so the next GuideStep can install a new one.
    /// </summary>
    public void GuideStepDone(AbsGuideState doneState)
    {
        if (doneState != curState) return;
        if (doneState == null) return;
        if (curStep == null || curGroup == null) return;
        curState = null;
        stepReq.StepId = curStep.StepId;
        NetworkLogic.SendProto(stepReq, false);
        Logger.Log("NoviceMgr.GuideStepDone:Group={0}, Step={1}", curGroup.GroupId, curStep.StepId);
        if (curStep.ResetLayer)
        {
            uiCtrl.BlockEvents = false;
        }
        if (curGroup.IsGroupComplete(curStep.StepId) && netDatas.CanSyncGroup(curGroup.System, curGroup.GroupId))
        {
            UpdateGuideProcessReq req = new UpdateGuideProcessReq()
            {
                type = curGroup.System,
                guideId = curGroup.GroupId,
                IsComplete = staticDatas.IsSystemComplete(curGroup.System, curGroup.GroupId),
            };
            NetworkLogic.SendProto(req, curGroup.NeedSync);
            Logger.Log("UpdateGuideProcessReq Sys = {0}, Group = {1}, Complete = {2}",
                req.type, req.guideId, req.IsComplete);
        }
        // Whether this is the last step is checked separately from group completion: the last
        // group of a system ends that system, any other group continues to the next group, and
        // earlier steps continue within the group.
        if (curGroup.IsLastStep(curStep.StepId))
        {
            // 系统引导完成
            if (staticDatas.Systems.IsLastGroup(curGroup.System, curGroup.GroupId))
            {
                SystemComplete(curGroup.System);
            }
            else
            {
                GuideNextGroup();
            }
        }
        else
        {
            GuideNextStep();
        }
    }

    // 触发系统新手
    private void OnTriggerSystemGuide(NoviceSystem sys)
    {
        // Ignores None, systems already completed and systems not open. Input blocking is turned
        // on before the group starts, and only the forced guide may jump scenes.
        if (sys == NoviceSystem.None)
        {
            return;
        }
        // 系统已开启完成引导
        if (netDatas.IsComplete(sys) || !staticDatas.Systems.IsOpen(sys))
        {
            return;
        }
        NoviceGroup group = GetStartGroup(sys);
        if (group != null)
        {
            uiCtrl.BlockEvents = true;
            GuideGroup(group, sys == NoviceSystem.ForceGuide);
        }
    }

    /// <summary>
    /// The trigger check runs first because it can break the running state and start a new one;
    /// after that, a state that exists but has not started (waiting for this scene) is run.
    /// </summary>
    private void OnSceneChanged(GameScene curScene)
    {
        // 尝试触发系统新手
        TryTriggerSystemGuide(curScene);
        if (curState == null) return;
        if (!curState.IsRuning)
        {
            RunState();
        }
    }

    #region 系统新手引导

    /// <summary>
    /// 系统新手触发条件检查
    /// </summary>
    public bool CanTriggerSystem(NoviceSystemInfo sysInfo)
    {
        // ScenarioPrincess also needs the princess level to be enterable. && binds tighter than
        // ||, so there are two alternatives: IsPass systems trigger once their level is passed,
        // and the others trigger while their level is the current one.
        if (sysInfo.System == NoviceSystem.ScenarioPrincess &&
            !GameMainController.Instance.IsCanEnterPrincessLevel)
        {
            return false;
        }
        return sysInfo.IsPass && GlobalNetworkDB.Instance.CheckLevelPassed(sysInfo.TriggerLevel) ||
               !sysInfo.IsPass && GameMainController.Instance.CurrentLevelID == sysInfo.TriggerLevel;
    }

    // 获取中断后回退场景
    private GameScene GetBreakTriggerScene(NoviceSystemInfo sysInfo, out bool isBreakStart)
    {
        // With no record, or no finished group (0 or less), the system resumes from
        // BreakStartGroup and isBreakStart is true. Otherwise it resumes from the break-back group
        // of the last finished group. The resume scene is that of the group's first step, or None
        // if the group or step is missing.
        NoviceNetData netData = netDatas.GetData(sysInfo.System);
        int groupId = 0;
        if (netData == null || netData.LastFinishGroup <= 0)
        {
            isBreakStart = true;
            groupId = sysInfo.BreakStartGroup;
        }
        else
        {
            isBreakStart = false;
            groupId = staticDatas.Groups.GetBreakBackGroup(netData.LastFinishGroup);
        }
        NoviceGroup group = staticDatas.Groups.GetGroupInfo(groupId);
        if (group != null && group.SingleSteps.Length > 0)
        {
            int breakStepId = group.SingleSteps[0];
            NoviceStep step = staticDatas.Steps.GetStep(breakStepId);
            if (step != null)
            {
                return step.Scene;
            }
        }
        return GameScene.None;
    }

    private void TryTriggerSystemGuide(GameScene scene)
    {
        // 当前有引导，打断当前引导
        if (curState != null)
        {
            // A state still waiting for its scene is left alone and nothing new is triggered; only
            // a running state is broken.
            if (!curState.IsRuning) return;
            Logger.LogWarning("[Novice] Break gudie for StepId:{0}", curState.GuideInfo.StepId);
            BreakState();
        }

        // Entering the Scenario scene never triggers a system guide.
        if (scene == GameScene.Scenario) return;

        foreach (var sysInfo in staticDatas.Systems.Systems)
        {
            if (!sysInfo.IsOpen || netDatas.IsComplete(sysInfo.System))
            {
                continue;
            }
            // A system whose trigger condition fails is still considered if it was already
            // triggered before, so it can resume.
            if (!CanTriggerSystem(sysInfo) && !netDatas.IsTriggered(sysInfo.System))
            {
                continue;
            }

            GameScene triggerScene = GameScene.None;
            // A first trigger happens only in the system's trigger scene; an already-triggered
            // system resumes in the scene computed from its saved progress.
            if (!netDatas.IsTriggered(sysInfo.System) && sysInfo.TriggerScene == scene)
            {
                triggerScene = sysInfo.TriggerScene;
            }
            // 已触发过，根据记录判断是否需要二次触发
            else
            {
                bool isBreakStart;
                triggerScene = GetBreakTriggerScene(sysInfo, out isBreakStart);
                // When resuming from the break start in the Hall and that group differs from the
                // start group, the server's progress is set to StartGroup, leaving IsComplete at
                // its default.
                if (isBreakStart && scene == GameScene.Hall && sysInfo.BreakStartGroup != sysInfo.StartGroup)
                {
                    UpdateGuideProcessReq req = new UpdateGuideProcessReq()
                        {
                            type = sysInfo.System,
                            guideId = sysInfo.StartGroup,
                        };
                    NetworkLogic.SendProto(req, true);
                }
            }
            // At most one system starts per scene change, because the loop breaks after the first
            // system whose scene matches.
            if (triggerScene != scene)
            {
                continue;
            }
            OnTriggerSystemGuide(sysInfo.System);
            // 当前场景在弹框里，强制关闭
            if (netDatas.IsComplete(NoviceSystem.ForceGuide))
            {
                Messenger<MsgNovice>.Broadcast<GameScene>(MsgNovice.ClosePopup, scene);
            }
            break;
        }
    }

    #endregion

    /// <summary>
    /// Maps the step's operation type to a state class; any type not listed yields null, which
    /// GuideStep logs as an error.
    /// </summary>
    public static AbsGuideState CreateGuideState(NoviceStep step, NoviceGuideController ctrl)
    {
        if (step == null) return null;
        AbsGuideState newState = null;
        switch (step.Operation.GuideType)
        {
            case ENoviceGuideType.Click:
                newState = new ClickGuideEvent(step, ctrl);
                break;
            case ENoviceGuideType.PressShow:
                newState = new PressGuideEvent(step, ctrl);
                break;
            case ENoviceGuideType.Dialog:
                newState = new DialogGuideEvent(step, ctrl);
                break;
            case ENoviceGuideType.FilterObject:
                newState = new FilterObjectGuideEvent(step, ctrl);
                break;
            case ENoviceGuideType.ClickBlank:
                newState = new ClickBlankGuideEvent(step, ctrl);
                break;
            case ENoviceGuideType.ClickItem:
                newState = new ClickItemGuideEvent(step, ctrl);
                break;
            case ENoviceGuideType.SaveEquip:
                newState = new SaveEquitEvent(step, ctrl);
                break;
            case ENoviceGuideType.FirstNamed:
                newState = new FirstNamedGuideState(step, ctrl);
                break;
            case ENoviceGuideType.Grade:
                newState = new GradeGuideState(step, ctrl);
                break;
            case ENoviceGuideType.AcceptAward:
                newState = new AcceptAwardGuideEvent(step, ctrl);
                break;
            case ENoviceGuideType.IssueReward:
                newState = new IssueRewardGuideEvent(step, ctrl);
                break;
            case ENoviceGuideType.LevelClick:
                newState = new LevelClickState(step, ctrl);
                break;
            case ENoviceGuideType.MapQuit:
                newState = new MapQuitState(step, ctrl);
                break;
            case ENoviceGuideType.GradeQuit:
                newState = new QuitGradeGuideState(step, ctrl);
                break;
        }
        return newState;
    }

    /// <summary>
    /// Shows or hides the guide UI. Input blocking follows visibility only while a state is
    /// running. isNoviceShowing gates when a pending RunStateCoroutine may begin.
    /// </summary>
    private void OnShowNovice(bool isShow)
    {
        uiCtrl.gameObject.SetActive(isShow);
        if (curState != null && curState.IsRuning)
        {
            // 触发系统时阻止该系统所有起始引导组的第一步操作
            // 取消触发系统时需等该系统起始引导组第一步开始操作后才能解除阻止
            // 故该bool开始被置为false后，判断已有步骤，来判断何时清除该阻止
            // isNoviceShowing是为了避免某些情况下未调用ShowNovice(false),但是所State已经开始运行
            uiCtrl.BlockEvents = isShow;
        }
        isNoviceShowing = isShow;
    }

    /// <summary>
    /// Captures its own iterator first so that, when it ends, it clears runStateItor and stateItor
    /// only if a newer RunState or state has not replaced them. It waits one frame at a time while
    /// the guide is hidden, then starts the UI and the state's coroutine and waits for it to
    /// finish.
    /// </summary>
    private IEnumerator RunStateCoroutine()
    {
        IEnumerator ownRunItor = runStateItor;
        while(!isNoviceShowing)
            yield return null;

        uiCtrl.StartGuide(curState);
        IEnumerator ownStateItor = curState.StartGuide();
        stateItor = ownStateItor;
        yield return Timer.StartCoroutine(stateItor);

        if (stateItor == ownStateItor)
        {
            stateItor = null;
        }
        if (runStateItor == ownRunItor)
        {
            runStateItor = null;
        }
    }

    /// <summary>
    /// Stores the new iterator so BreakState can stop it, replacing whatever iterator was stored
    /// before.
    /// </summary>
    private void RunState()
    {
        runStateItor = RunStateCoroutine();
        Timer.StartCoroutine(runStateItor);
    }

    // 打断当前状态
    private void BreakState()
    {
        if (runStateItor != null)
        {
            Timer.StopCoroutine(runStateItor);
        }
        if (stateItor != null)
        {
            Timer.StopCoroutine(stateItor);
        }
        if (curState != null)
        {
            curState.ClearState();
            curState = null;
        }
        uiCtrl.BlockEvents = false;
    }
}

/*
 * Drives the vertical hall screen. InitUiCtrl links it to a HallCtrlVertical and the player
 * attributes, hides the extra panels, and shows the shared player info panel. It also requests the
 * activity list and subscribes to quest and messenger events that switch notice badges on and off.
 * Button handlers either change scene, usually after hallCtrl.SaveSystemInfo(false) and a
 * statistics request, or open a second-level menu over a blocking layer that OnBlockClick
 * dismisses. Secondary prefabs such as the mail panel and the sign-in view are loaded on first
 * use, their names are recorded in assetCache for OnDestroy to unload, and OnRelease undoes the
 * subscriptions made during InitUiCtrl.
 */
using UnityEngine;
using Protocols;
using System;

/// <summary>
/// 横版大厅
/// </summary>
public class UIHallCtrlVertical : MonoBehaviour
{
    [SerializeField]
    private TweenTransform rightMenuTween;
    [SerializeField]
    private TweenPosition pendantTween;
    [SerializeField]
    private GameObject blockGo;
    [SerializeField]
    private GameObject[] extraElements;

    [SerializeField]
    private TweenPosition mailTips;

    public GameObject AchiReachTips;

    [SerializeField]
    private Transform playerInfoAnchor;

    [SerializeField]
    private GameObject ActivityBtnNotice;
    [SerializeField]
    private GameObject SuitBtnNotice;
    [SerializeField]
    private GameObject DailyQuestNotice;
    [SerializeField]
    private GameObject TreasureBoxNotice;

    [SerializeField]
    private UIGrid activityEntranceGrid;
    //在大厅右侧
    private TweenControlTips curExtraMenu;
    /// <summary>
    /// The second-level menu currently open over blockGo; it is null when no menu is open, and then
    /// OnBlockClick does nothing.
    /// </summary>
    private PlayerAttribute mainActorAttr;
    private MailController mailCtr;
    private HallCtrlVertical hallCtrl;
    private UIDailySignInDesView dailySignInDesView;
    private GameObject questObject;//每日任务,只有前7天可点击才显示
    private string MAIL_CONTROLLER_NAME = "UI_Mail";
    private string dailySignInDesName = "DailySignInDesView";
    /// <summary>
    /// Direction for the next right-menu tween. It starts true, so the first finished pendant tween
    /// plays the menu forward, and it flips after every finish.
    /// </summary>
    private bool isRightMenuOpen = true;
    [SerializeField]
    Transform CommonUiParentTrans;

    public GameObject effectShowPosition;
    private GameObject effect;

    [SerializeField]
    private Transform  attachAnchor;

    [SerializeField]
    private GameObject TreasureBoxGO;
    /// <summary>
    /// Callback from the user info panel, run once when the mail menu opened from there is
    /// dismissed; OnClickMail clears it, and it is cleared again after it runs.
    /// </summary>
    private Action InfoToEmailAction;

    /// <summary>
    /// Must run before any button handler, because those read hallCtrl and mainActorAttr, which are
    /// only set here.
    /// </summary>
    public void InitUiCtrl(HallCtrlVertical hallCtrl, PlayerAttribute mainActorAttr)
    {
        EffectShow();
        this.hallCtrl = hallCtrl;
        HideExtraUi();
        this.mainActorAttr = mainActorAttr;
        UIPlayerInfoCtrl.ShowPlayerInfo(playerInfoAnchor);
        InitActivityBtnState();//调用频率降低
        UpdateAchiReachTips();

        // Each time the pendant tween finishes, the right menu plays in the current direction and
        // the flag flips, so successive clicks alternately open and close the menu.
        pendantTween.AddOnFinished(delegate ()
        {
            rightMenuTween.Play(isRightMenuOpen);
            isRightMenuOpen = !isRightMenuOpen;
        });

        QuestNetData.Instance.RegUpdateAction(UpdateQuestEvent);
        // Called once directly so the daily quest badge is correct before QuestNetData fires its
        // first update.
        UpdateQuestEvent();
    }

    public void OnRelease()
    {
        // Removes the quest action added in InitUiCtrl and the four messenger listeners added in
        // InitActivityBtnState, using the same delegates so they match.
        QuestNetData.Instance.RemoveAction(UpdateQuestEvent);
        Messenger<MsgActivity>.RemoveListener(MsgActivity.ActivityNoticeChanged, activityEntranceGrid.Reposition);
        Messenger<MsgActivity>.RemoveListener<ActivityType, int>(MsgActivity.ShowActivityDesView, ShowDailySignInDes);
        Messenger<UserInfoMsg>.RemoveListener<Action>(UserInfoMsg.ShowEmail, OnClickMailFromUserInfo);
        Messenger<MsgActivity>.RemoveListener(MsgActivity.ActivityUpdateActvivityBtn, UpdateActivityBtn);
    }
    private void InitActivityBtnState()
    {
        // The activity list is requested on every init without waiting for a reply; the listeners
        // below then react to later activity broadcasts.
        NetworkLogic.SendProto(new ActivityListReq(), false);

        //即便信息已存在，也确认一次，因为有各种情况会导致不一致
        Messenger<MsgActivity>.Listen(MsgActivity.ActivityNoticeChanged, activityEntranceGrid.Reposition);
        Messenger<MsgActivity>.Listen<ActivityType, int>(MsgActivity.ShowActivityDesView, ShowDailySignInDes);
        Messenger<UserInfoMsg>.Listen<Action>(UserInfoMsg.ShowEmail, OnClickMailFromUserInfo);
        Messenger<MsgActivity>.Listen(MsgActivity.ActivityUpdateActvivityBtn, UpdateActivityBtn);
    }

    private void UpdateQuestEvent()
    {
        // The badge follows CheckQuestReached each time QuestNetData invokes the registered
        // action.
        DailyQuestNotice.SetActive(QuestNetData.Instance.CheckQuestReached());
    }

    /// <summary>
    /// 更新活动显示状态
    /// </summary>
    private void UpdateActivityBtn()
    {
        ActivityNetData activityNewData = NetDataMgr.GetNetData<ActivityNetData>();
        ActivityBtnNotice.SetActive(activityNewData.GetActivityBtn());
    }

    AchievementNetDatas achievementNetDatas = null;
    public void UpdateAchiReachTips()
    {
        // The AchievementNetDatas reference is fetched once and reused on later calls.
        if(achievementNetDatas == null) {
            achievementNetDatas = NetDataMgr.GetNetData<AchievementNetDatas>();
        }

        // The tip object is optional; when it is unassigned, the reward check is skipped entirely.
        if (AchiReachTips) {
            AchiReachTips.SetActive(achievementNetDatas.HasAchieveReward());
        }
    }

    private void HideExtraUi()
    {
        blockGo.SetActive(false);
        if (extraElements != null)
        {
            foreach (GameObject go in extraElements)
            {
                if (go == null)
                    continue ;
                go.SetActive(false);
            }
        }
    }

    void _EnterScenario()
    {
        // Calls SaveSystemInfo(false) before switching to the Map scene, the same step that most
        // other scene-leaving handlers take first.
        hallCtrl.SaveSystemInfo(false);
        SceneManager.Instance.ShowScene(GameScene.Map);
    }

    /// <summary>
    /// 显示信件提示
    /// </summary>
    public void SetMailTips(bool isHasMailUnDraw, bool isFull)
    {
        // With undrawn mail the tip tween plays in reverse; otherwise it plays forward.
        if (isHasMailUnDraw)
        {
            mailTips.PlayReverse();
        }
        else
        {
            mailTips.PlayForward();
        }
    }

    /// <summary>
    /// 显示服装推荐
    /// </summary>
    public void SetSuitBtnNotice(bool state)
    {
        // Only acts while the badge is hidden, so once shown it stays shown:
        // SetSuitBtnNotice(false) after SetSuitBtnNotice(true) leaves it active.
        if (!SuitBtnNotice.activeSelf)
        {
            SuitBtnNotice.SetActive(state);
        }
    }

    public void SetTreasureBoxTipsNotice(bool state)
    {
        if(TreasureBoxNotice)
        {
            TreasureBoxNotice.SetActive(state);
        }
    }

    private AssetNameCache assetCache = new AssetNameCache();
    void OnDestroy()
    {
        // Unloads every name recorded in assetCache, covering the mail panel, the sign-in view and
        // the daily quest prefab loaded by this hall.
        assetCache.UnloadAll();
    }

    //资源管理类新加方法
    private T GetItemPrefab<T>(AssetManage.AssetType resType, string resName) where T : MonoBehaviour
    {
        //资源加载
        GameObject pfItemPrefab = ResourceMgr.LoadAsset<GameObject>(resType, resName);
        // The name is recorded before the result is checked, so it is recorded even when the load
        // returned null.
        assetCache.Cache(resType, resName);
        if (pfItemPrefab != null)
        {
            T t2 = pfItemPrefab.GetComponent<T>();
            if (t2 != null)
            {
                // A found component is parented under CommonUiParentTrans, given that parent's
                // layer and unit scale, and left inactive so the caller decides when to show it.
                t2.transform.parent = CommonUiParentTrans;
                NGUITools.SetLayer(t2.gameObject, CommonUiParentTrans.gameObject.layer);
                t2.transform.localScale = Vector3.one;
                t2.gameObject.SetActive(false);
            }
            // Returns null without logging when the prefab has no T component; only a failed load
            // is logged below.
            return t2;
        }
        Logger.LogError(string.Format("Cannot Load Resrource  ,type is  {0} ,Res name is {1}", resType, resName));
        return null;
    }


    private void ShowDailySignInDes(ActivityType type, int activityId)
    {
        // Only DailySignInReward activities are handled; every other ShowActivityDesView broadcast
        // is ignored.
        if (type != ActivityType.DailySignInReward)
        {
            return;
        }
        // The view is loaded on the first request and reused afterwards.
        if (dailySignInDesView == null)
        {
            dailySignInDesView = this.GetItemPrefab<UIDailySignInDesView>(AssetManage.AssetType.Prefab, dailySignInDesName);
            assetCache.Cache(AssetManage.AssetType.Prefab, dailySignInDesName);
        }
        if (dailySignInDesView != null)
        {
            ActivityNetData activityNewData = NetDataMgr.GetNetData<ActivityNetData>();
            IActivityDetailDataInfo activityData = activityNewData.GetActivityDetailData(activityId);
            if (activityData != null)
            {
                // Nothing is shown unless the detail for activityId exists and is an
                // ActivityDailySignInDetailData.
                ActivityDailySignInDetailData dailySignInDetailData = activityData as ActivityDailySignInDetailData;
                if (dailySignInDetailData != null)
                {
                    dailySignInDesView.ShowDailySignInDes(dailySignInDetailData.GetSignInNetData, activityId);
                }
            }
        }
    }

    /// <summary>
    /// 每日任务
    /// </summary>
    public void OnDailyQuestClick()
    {
        //每日任务
        if (questObject == null)
        {
            // Loaded once and kept in questObject; later clicks only reparent it, reset its
            // transform and reactivate it.
            questObject = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, "DailyQuest");
            assetCache.Cache(AssetManage.AssetType.Prefab, "DailyQuest");
        }
        if (questObject != null)
        {
            questObject.transform.parent = CommonUiParentTrans;
            GlobalFunc.ResetTransform(questObject.transform);
            questObject.SetActive(true);
        }

        //关闭任务动画效果
        DisableSystemEffectReq req = new DisableSystemEffectReq();
        // Asks the server to stop the DaysTask effect on every open, then broadcasts the Quest
        // system guide trigger.
        req.SystemType = ESystemType.DaysTask;
        NetworkLogic.SendProto(req, false);

        Messenger<MsgNovice>.Broadcast(MsgNovice.TriggerSystemGuide, NoviceSystem.Quest);
    }

    /// <summary>
    /// 限时活动
    /// </summary>
    public void OnActionClick()
    {
        ActivityCtrl.Instance.ShowActivityEntrancesView(true);
    }

    public void OnClickRightMenu()
    {
        // Resetting first restarts the pendant tween on every click, so the finished handler from
        // InitUiCtrl toggles the right menu each time.
        pendantTween.ResetToBeginning();
        pendantTween.PlayForward();
    }

    public void ShowSecondMenu(TweenControlTips showGo)
    {
        // blockGo is shown behind the menu so a click outside it reaches OnBlockClick, which hides
        // curExtraMenu.
        blockGo.SetActive(true);
        curExtraMenu = showGo;
        showGo.gameObject.SetActive(true);
        showGo.ShowTweenControl();

        //发 统计 打点流
        if (showGo.gameObject.name == "Manufacture")
        {
            // The Manufacture statistic depends on the GameObject name, so renaming that menu
            // object stops this request from being sent.
            AllStatisticsReq req = new AllStatisticsReq();
            req.request = AllStatistics.ClickManufacture;
            NetworkLogic.SendProto(req, false);
        }
    }

    public void OnClickBoyFriend()
    {
        TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("NotOpen"));
    }

    public void OnClickScenario()
    {
        AllStatisticsReq req = new AllStatisticsReq();
        req.request = AllStatistics.StartScenario;
        // The player's level is sent with the statistic; mainActorAttr must already be set by
        // InitUiCtrl.
        req.level = mainActorAttr.Level;
        NetworkLogic.SendProto(req, false);

        _EnterScenario();
    }

    public void OnBlockClick()
    {
        if (curExtraMenu != null)
        {
            // blockGo is hidden and InfoToEmailAction runs only after the hide tween finishes.
            // curExtraMenu is cleared immediately, so further clicks during the tween do nothing.
            curExtraMenu.HideTweenControl(() =>
            {
                blockGo.SetActive(false);

                if(InfoToEmailAction != null)
                {
                    InfoToEmailAction();
                    InfoToEmailAction = null;

                }
            });
            curExtraMenu = null;
        }
    }

    /// <summary>
    /// 好友
    /// </summary>
    public void OnClickFriend()
    {
        SceneManager.Instance.ShowScene(GameScene.Friends);
    }

    /// <summary>
    /// 信件
    /// </summary>
    public void OnClickMail()
    {
        // Clears any pending return action, so a plain mail click never reopens the user info
        // panel; OnClickMailFromUserInfo sets it again afterwards.
        InfoToEmailAction = null;
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        if (mailCtr == null)
        {
            // The mail panel is loaded once through GetItemPrefab and reused on later clicks.
            mailCtr = this.GetItemPrefab<MailController>(AssetManage.AssetType.Prefab, MAIL_CONTROLLER_NAME);
        }
        if (mailCtr != null)
        {
            
            // The mail limit and both mail lists come from hallCtrl, which InitUiCtrl must have
            // set.
            mailCtr.MaxMailCount = hallCtrl.MailMaxCount;
            mailCtr.uiHallCtr = this;
            ShowSecondMenu(mailCtr.GetComponent<TweenControlTips>());
            mailCtr.ShowMailList(hallCtrl.AllMails, hallCtrl.OtherMails);
        }
    }

    private void OnClickMailFromUserInfo(Action action)
    {
        // Order matters here. OnClickMail clears InfoToEmailAction, so the action from
        // UserInfoShowPanelCtrl.OnClickEmailPanel is stored afterwards. It then runs when
        // OnBlockClick dismisses the mail menu, which shows the user info panel again.
        OnClickMail();
        InfoToEmailAction = action;
    }

    /// <summary>
    /// 试衣间
    /// </summary>
    public void OnClickFittingRoom()
    {
        AllStatisticsReq req = new AllStatisticsReq();
        req.request = AllStatistics.EnterDress;
        req.level = mainActorAttr.Level;
        NetworkLogic.SendProto(req, false);

        hallCtrl.SaveSystemInfo(false);
        SceneManager.Instance.ShowScene(GameScene.Bag);
    }

    /// <summary>
    /// 人鱼小屋
    /// </summary>
    public void OnClickClothingStore()
    {
        hallCtrl.SaveSystemInfo(false);
        SceneManager.Instance.ShowScene(GameScene.Mall);
    }

    /// <summary>
    /// 成就
    /// </summary>
    public void OnAchievementClick()
    {
        hallCtrl.SaveSystemInfo(false);
        SceneManager.Instance.ShowScene(GameScene.Achievement);

        //关闭限时活动提示动画效果
        DisableSystemEffectReq req = new DisableSystemEffectReq();
        // The Achievement effect is switched off after the scene change is requested, unlike the
        // daily quest handler, which sends first.
        req.SystemType = ESystemType.Achievement;
        NetworkLogic.SendProto(req, false);
    }

    /// <summary>
    /// 珠宝
    /// </summary>
    public void OnClickTreasureBox()
    {
        // Switches scene without SaveSystemInfo, unlike the fitting room, shop, PK and wardrobe
        // handlers.
        SceneManager.Instance.ShowScene(GameScene.TreasureBox);

        AllStatisticsReq statisticReq = new AllStatisticsReq();
        statisticReq.request = AllStatistics.ClickTreasureBox;
        NetworkLogic.SendProto(statisticReq, false);
    }

    /// <summary>
    /// 人鱼对决
    /// </summary>
    public void OnClickPkMatch()
    {
        AllStatisticsReq req = new AllStatisticsReq();
        req.request = AllStatistics.EnterPK;
        req.level = mainActorAttr.Level;
        NetworkLogic.SendProto(req, false);

        hallCtrl.SaveSystemInfo(false);
        SceneManager.Instance.ShowScene(GameScene.Match);
    }

    public void OnWardrobeClick()
    {
        hallCtrl.SaveSystemInfo(false);
        SceneManager.Instance.ShowScene(GameScene.Wardrobe);
    }

    /// <summary>
    /// 公会?
    /// </summary>
    public void OnClickSociaty()
    {
        SceneManager.Instance.ShowScene(GameScene.Sociaty);
    }

    void EffectShow()
    {
        // The effect is loaded only on the first call, but it is reparented under
        // effectShowPosition and centred on every call.
        if(null == effect)
        {
            effect = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, "effect_ui_36");
        }
        effect.transform.parent = effectShowPosition.transform;
        effect.transform.localPosition = Vector3.zero;
    }
}

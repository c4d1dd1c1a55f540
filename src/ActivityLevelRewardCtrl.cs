/*
 * Activity panel for level-pass rewards with two tabs, Girls and Princess. Each tab shows its
 * reward list in a wrap grid built once in Init. Showing a tab also sets the new-state tips for
 * both tabs and swaps between a claim area and a finished area. Claiming sends a put-reward
 * request and remembers the clicked progress entry. A successful matching response shows that
 * entry's rewards and then redraws the current tab.
 */
using UnityEngine;
using System.Collections.Generic;
public class ActivityLevelRewardCtrl : ActivityItem
{
    public enum PassLevelType
    {
        Girls = 0,
        Princess = 1,
    }
    private PassLevelType CurPassLevelType = PassLevelType.Girls;
    [SerializeField]
    private TweenTransform BtnBg;
    [SerializeField]
    private GameObject girlNewTips;
    [SerializeField]
    private GameObject princessNewTips;
    [SerializeField]
    private UIScrollView scrollView;
    public UILevelRewardItem itemPrefab;
    public UIWrapGrid warpGrid;

    /// <summary>
    /// Built lazily on the first ShowPage and reused after that; its item controls are kept in
    /// temporyLevelItems.
    /// </summary>
    private UIWrapGridInfo<UILevelRewardItem, Protocols.LevelRewardItem> wrapLevelGrid;
    [SerializeField]
    private GameObject CanDrawPart;
    [SerializeField]
    private GameObject DrawFinishedPart;

    [SerializeField]
    private UISprite DrawFinishSprTitle;
    [SerializeField]
    private UILabel DrawfinishSprLab;
    public int loopCount = 6;
    private List<UILevelRewardItem> temporyLevelItems = new List<UILevelRewardItem>();

    /// <summary>
    /// Progress entry of the last claim request, read by OnDrawActivityRsp; null until the first
    /// claim.
    /// </summary>
    private LevelProgress CurLevelProgressInfo;

    private ActivityLevelRewardDetailData levelDetailData
    {
        get
        {
            return activityDetailInfo as ActivityLevelRewardDetailData;
        }
    }


    protected override void InitItem()
    {
        AddNetworkHandler(Protocols.ProtoID.CMD_ACTIVITY_PUTREWARD_RSP, new NetworkEventHandler(OnDrawActivityRsp));
    }

    protected override void Show()
    {
        TweenControlTips.ShowTweenControl(gameObject);
        // Button and Push entry pick the tab from the current map difficulty; Entrance always
        // opens the Girls tab.
        switch (EnterType)
        {
            case ShowActivityType.Button:
            case ShowActivityType.Push:
                DoInDirectStart();
                break;
            case ShowActivityType.Entrance:
                DoDirectStart();
                break;
        }

    }

    private void DoInDirectStart()
    {
        // Outside the map scene nothing is shown.
        if (SceneManager.CurScene == GameScene.Map)
        {
            if (GameMainController.Instance.CurScenarioDifficulty == EDifficulty.High)
            {
                BtnBg.PlayForward();
                CurPassLevelType = PassLevelType.Princess;
            }
            else
            {
                BtnBg.PlayReverse();
                CurPassLevelType = PassLevelType.Girls;
            }
            ShowPage(CurPassLevelType);
            return;
        }

    }

    private void DoDirectStart()
    {
        // Princess is set first because OnGirlBtnClick returns early when Girls is already
        // current; this forces the Girls page to draw.
        CurPassLevelType = PassLevelType.Princess;
        OnGirlBtnClick();
    }

    private void Init()
    {
        if (null == wrapLevelGrid)
        {
            wrapLevelGrid = new UIWrapGridInfo<UILevelRewardItem, Protocols.LevelRewardItem>(itemPrefab, warpGrid, loopCount);
            wrapLevelGrid.ScrollView = scrollView;
            wrapLevelGrid.CachedItemCtrls = temporyLevelItems;
            wrapLevelGrid.InitCallback = (UILevelRewardItem item, Protocols.LevelRewardItem rewardItem) =>
            {
                item.InitLevelRewardItem(rewardItem);
                // Rows whose reward is not enabled get a handler that only shows a locked tip and
                // sends no request.
                if (rewardItem.enable)
                {
                    item.DoDrawRewardCallback = DoDrawItem;
                }
                else
                {
                    item.DoDrawRewardCallback = CannotDrawItem;
                }
            };
        }
    }

    private void ShowPage(PassLevelType passType)
    {
        // UpdateState runs before the tab changes because it covers both tabs; UpdateObjectVisible
        // and the data fetch run after because they read CurPassLevelType.
        Init();
        UpdateState();
        CurPassLevelType = passType;
        UpdateObjectVisible();
        List<Protocols.LevelRewardItem> ReardItems = levelDetailData.GetDetailLevelRewardDatas(CurPassLevelType);
        wrapLevelGrid.ShowGrid(ReardItems);
    }

    private void CannotDrawItem(LevelProgress LevelRewardItem)
    {
        TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("ActivityLocked"));

    }

    private void DoDrawItem(LevelProgress LevelRewardItem)
    {
        CurLevelProgressInfo = LevelRewardItem;

        Protocols.ActivityPutRewardReq req = new Protocols.ActivityPutRewardReq();
        // index carries the progress entry's Id and id carries the activity id; the response is
        // matched back through rsp.req.id.
        req.index = LevelRewardItem.Id;
        req.id = activityId;
        NetworkLogic.SendProto(req, true);
    }



    private void UpdateState()
    {
        ActivityLevelRewardDetailData activitydetailData = levelDetailData;
        girlNewTips.SetActive(activitydetailData.IsHasNewState(PassLevelType.Girls));
        princessNewTips.SetActive(activitydetailData.IsHasNewState(PassLevelType.Princess));
    }

    private void UpdateObjectVisible()
    {
        bool isDrawFinished = levelDetailData.IsDrawFinished(CurPassLevelType);
        CanDrawPart.SetActive(!isDrawFinished);
        DrawFinishedPart.SetActive(isDrawFinished);
        if (isDrawFinished)
        {
            // Girls is 0, so it gets the first sprite and the girl text; Princess gets the others.
            DrawFinishSprTitle.spriteName = (int)CurPassLevelType == 0 ? "gongxi" : "taibangle";
            DrawFinishSprTitle.MakePixelPerfect();
            DrawfinishSprLab.text = (int)CurPassLevelType == 0 ? GameConstDB.Instance.GetConstByKey("HasFinishGirlLevelReward") : GameConstDB.Instance.GetConstByKey("HasFinishPrincessLevelReward");
        }
    }

    public void OnPrincessBtnClick()
    {
        // Clicking the tab that is already current does nothing, so the tween and redraw only run
        // on a real switch.
        if (CurPassLevelType == PassLevelType.Princess)
            return;
        BtnBg.PlayForward();
        ShowPage(PassLevelType.Princess);
    }

    public void OnGirlBtnClick()
    {
        if (CurPassLevelType == PassLevelType.Girls)
            return;
        BtnBg.PlayReverse();
        ShowPage(PassLevelType.Girls);
    }


    public void OnHidelClick()
    {
        TweenControlTips.HideTweenControl(gameObject, Hide);
    }

    private void OnDrawActivityRsp(Protocols.Protocol proto)
    {
        Protocols.ActivityPutRewardRsp rsp = proto.GetBody() as Protocols.ActivityPutRewardRsp;
        // Only a successful response for this activity, after a claim made here, shows rewards;
        // other responses are ignored, and the award view's callback redraws the current tab.
        if (null != CurLevelProgressInfo && null != rsp && rsp.req.id == activityId && (uint)rsp.error == 0)
        {
            AwardItemController.Show(CurLevelProgressInfo.RewardInfoItems(), () =>
            {
                ShowPage(CurPassLevelType);
            });
        }

    }

}

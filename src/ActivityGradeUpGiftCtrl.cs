/*
 * Shows the level-up gift activity as a recycled scroll list of reward entries taken from the
 * activity detail. Show opens the page, fills the list and starts listening for GradeUpDraw
 * messages carrying a level; a level that passes CanDrawReward is sent as a put-reward request. On
 * a successful response the rewards for the returned index are shown, that entry is removed from
 * the detail data and the list is rebuilt. OnClickBlock stops listening and hides the page.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocols;

public class ActivityGradeUpGiftCtrl : ActivityItem
{
    [SerializeField]
    private UIGradeUpGiftItem ItemPerfab;
    [SerializeField]
    private UIWrapContent wrapContent;
    [SerializeField]
    public int wrapCount = 6;

    public Transform temporyNullTrans;
    private List<UIGradeUpGiftItem> GradeUpList = new List<UIGradeUpGiftItem>();
    private WrapShowItemsInfo<UIGradeUpGiftItem, GradeUpRewardItem> ListWrap;

    [SerializeField]
    private UIScrollView scrollView;

    private GradeUpRewardData netData
    {
        get
        {
            return activityDetailInfo as GradeUpRewardData;
        }
    }

    protected override void InitItem()
    {
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_PUTREWARD_RSP, OnPutRewardRsp);
    }

    protected override void Show()
    {
        TweenControlTips.ShowTweenControl(gameObject);
        RefreshGrid();
        // Registered here and removed in OnClickBlock, so each Show should be paired with that
        // close.
        Messenger<MsgActivity>.Listen<int>(MsgActivity.GradeUpDraw, DrawGift);
    }

    void RefreshGrid()
    {
        InitWrapInfo();
        List<GradeUpRewardItem> list = netData.Rewards;
        UI_CommonLogic.ShowWrapItems(ListWrap, list, true, false);
        // Returns the scroll view to its start after each refill, including the one after an entry
        // is removed.
        scrollView.ResetPosition();
    }

    void InitWrapInfo()
    {
        if (ListWrap == null)
        {
            ListWrap = new WrapShowItemsInfo<UIGradeUpGiftItem, GradeUpRewardItem>(ItemPerfab, wrapCount, wrapContent, temporyNullTrans, GradeUpList);
            ListWrap.InitCallback = (Ctrl, Data) =>
            {
                Ctrl.InitItem(Data);
            };
        }
    }

    void DrawGift(int level)
    {
        // A level that cannot be drawn shows the locked tip and sends nothing.
        if (!netData.CanDrawReward(level))
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("ActivityLocked"));
            return;
        }
        ActivityPutRewardReq req = new ActivityPutRewardReq();
        req.id = activityId;
        req.index = level;
        NetworkLogic.SendProto(req, true);
    }

    void OnPutRewardRsp(Protocol msgentry)
    {
        ActivityPutRewardRsp rsp = NetworkLogic.ParseProtocol<ActivityPutRewardRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }

        if (rsp.error == EErrorCode.SUCCESS && rsp.id == activityId)
        {
            // The index comes from the request echoed in the response, not from local state.
            int drawIndex = rsp.req.index;
            // Rewards are read before RemoveData drops the entry, since both go through the same
            // detail data.
            AwardItemController.Show(netData.GetRewards(drawIndex), null, true, 6, false);
            netData.RemoveData(drawIndex);
            RefreshGrid();
        }
        else
        {
            // Otherwise the response's error code is reported.
            GlobalFunc.ShowNetworkError(rsp.error);
        }
    }

    public void OnClickBlock()
    {
        Messenger<MsgActivity>.RemoveListener<int>(MsgActivity.GradeUpDraw, DrawGift);
        TweenControlTips.HideTweenControl(gameObject, Hide);
    }
}

/*
 * Runs the cumulative-recharge activity page, which has a suit showcase view and a tier list view
 * for claiming rewards. InitItem registers the gift response handler and loads the recharge table,
 * grouping its tiers by suit; Show opens the showcase when at least one suit exists and otherwise
 * goes straight to the list. In the showcase, curSelectId indexes SuitIds and drives the labels,
 * the claim badge, the arrows and the 3D model. In the list, a row's draw click sends a gift
 * request and records curDrawId; a successful response shows the rewards and, once that popup
 * closes, refreshes the row with that ID.
 */
using System.Collections.Generic;
using Protocols;
using System;
using UnityEngine;

public class ActivityAccRechargeCtrl : ActivityItem
{
    #region 页面子状态

    /// <summary>
    /// Which view is on screen; set when each view opens and read by OnToChargeClick and
    /// OnHideClick to pick the panel to tween out.
    /// </summary>
    enum PageState
    {
        Model,
        Exchange,
    }
    PageState curPageState;

    #endregion

    #region 模型展示页面

    public UILabel nowCostDiamond;
    public UILabel suitNameLab;
    public UILabel suitNeedDiaomondLab;
    public UISprite suitDrawState;
    public UILabel suitDesLab;
    public UISprite leftBtn;
    public UISprite rightBtn;
    public GameObject modelDisisplayPart;
    public int cameraDeepth;
    public Vector3 modelShowPos;
    public Vector3 modelShowRos;

    /// <summary>
    /// Suit ID to the tier IDs whose Recharge amounts are summed for that suit's cost; its keys, in
    /// enumeration order, become SuitIds.
    /// </summary>
    Dictionary<int, List<int>> CurSuitIds;
    List<int> SuitIds;
    /// <summary>
    /// Index into SuitIds, not a suit ID; the arrow handlers clamp it to 0..SuitIds.Count-1.
    /// </summary>
    int curSelectId;

    /// <summary>
    /// Suit ID to the tier IDs that ChakeSuitIsState inspects to derive the suit's claim state.
    /// </summary>
    Dictionary<int, List<int>> AllSuitIds;

    #endregion

    #region 兑换内容

    public GameObject DrawPart;
    public UILabel DruationLab;
    public UILabel NowprogressInfoLabel;
    public GameObject ExchangeTips;
    public UIGrid ItemGrid;
    public UIScrollView ItemScrollView;
    public UIPanel scrollPanel;
    GridShowInfo<ActivityAccItem, OtomeVipData.PayAccountRechargeData> activityAccItems;
    List<ActivityAccItem> cachedItems = new List<ActivityAccItem>();
    public ActivityAccItem accItemPrefab;
    string stringDruation
    {
        get { return GameConstDB.Instance.GetConstByKey("ActionDruationTimeDes"); }
    }
    PayAccRechargeDB accRechargeDataBase;
    /// <summary>
    /// Null when the activity detail is of another type; nowRechargeValue then reads 0.
    /// </summary>
    ActivityAccRechargeNetData accNetData
    {
        get
        {
            var data = activityDetailInfo as ActivityAccRechargeNetData;
            return data;
        }
    }
    int nowRechargeValue
    {
        get
        {
            var data = accNetData;
            return data != null ? data.NowAccoutDiamond : 0;
        }
    }
    /// <summary>
    /// True only when the table loaded and yielded at least one suit; decides Show's first view and
    /// where OnHideClick goes from the list.
    /// </summary>
    bool IsHaveSuitData;

    /// <summary>
    /// Tier whose claim is in flight; the response handler reads no tier from the response, so
    /// ShowAward and UpdateDrawItem use this value, and a second click before the response replaces
    /// it.
    /// </summary>
    int curDrawId;
    #endregion

    SuitData curSuitData;

    protected override void InitItem()
    {
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_ACCRECHARGE_GIFT_RSP, OnActivityAccRechargeGiftRsp);
        InitModelData();
    }

    protected override void Show()
    {
        if (IsHaveSuitData)
        {
            ShowModelDisplayView();
        }
        else
        {
            ShowDrawPageView();
        }
    }


    #region 兑换部分

    void ShowDrawPageView()
    {
        curPageState = PageState.Exchange;
        TweenControlTips.ShowTweenControl(DrawPart);

        InitGridInfo();
        InitTimeLab();
        ShowGrid();
    }

    void InitGridInfo()
    {
        if (activityAccItems == null)
        {
            // Created once. Each row receives OnDrawItemClick as its DrawHandler, so claims from
            // every row come back to this controller.
            activityAccItems = new GridShowInfo<ActivityAccItem, OtomeVipData.PayAccountRechargeData>(accItemPrefab, ItemGrid, cachedItems);
            activityAccItems.InitCallback = (ctrl, data) =>
            {
                ctrl.gameObject.SetActive(true);
                ctrl.DisplayItemInfo(data);
                ctrl.DrawHandler = OnDrawItemClick;
            };
        }
    }
    void InitTimeLab()
    {
        ActivityLocalData data = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetLocalDataByType(ActivityType.AccRecharge);
        if (data != null)
        {
            var StartTime = data.StartDateTime;
            var EndTime = data.EndDateTime;
            // The format string receives eight values in order: start month, day, hour, minute,
            // then the same four for the end.
            DruationLab.text = string.Format(stringDruation, StartTime.Month, StartTime.Day, StartTime.Hour, StartTime.Minute,
                                                              EndTime.Month, EndTime.Day, EndTime.Hour, EndTime.Minute);
        }
        // Shows the running recharge total from the activity detail, or 0 when no detail of this
        // type exists.
        NowprogressInfoLabel.text = nowRechargeValue.ToString();
    }
    void ShowGrid()
    {
        if (accRechargeDataBase != null)
        {
            UI_CommonLogic.ShowScrollGrid<ActivityAccItem, OtomeVipData.PayAccountRechargeData>(activityAccItems, accRechargeDataBase.PayCountDatas);
        }
    }
    void OnDrawItemClick(int itemId)
    {
        curDrawId = itemId;
        ActivityAccRechargeGiftReq req = new ActivityAccRechargeGiftReq();
        req.id = activityId;
        req.AccRechargeID = itemId;
        NetworkLogic.SendProto(req, false);
    }
    void OnActivityAccRechargeGiftRsp(Protocol proto)
    {
        ActivityAccRechargeGiftRsp rsp = proto.GetBody() as ActivityAccRechargeGiftRsp;
        // Responses for other activity IDs or with an error code are ignored; the reward shown is
        // looked up by curDrawId.
        if (rsp != null && rsp.ErrorCode == 0 && rsp.id == activityId)
        {
            ShowAward(curDrawId);
        }
    }
    void ShowAward(int accItemId)
    {
        if (accRechargeDataBase != null)
        {
            var item = accRechargeDataBase.GetPayAccountItem(accItemId);
            if (item != null)
            {
                // UpdateDrawItem is the close callback, so the row refresh waits until the reward
                // popup is dismissed.
                AwardItemController.Show(item.AwardRewardItems, UpdateDrawItem, true, 6, false);
            }
        }
    }

    void UpdateDrawItem()
    {
        // Searches the cached rows for the stored tier ID; UpdateState then rereads DrawState from
        // the tier data that row holds.
        var itemCtrl = cachedItems.Find(m => m.DrawItemId == curDrawId);
        itemCtrl.UpdateState(curDrawId);
    }
    #endregion

    #region 模型展示部分

    void ShowModelDisplayView()
    {
        curPageState = PageState.Model;
        InitDisplayView();
        TweenControlTips.ShowTweenControl(modelDisisplayPart);
        ShowModelPage();
    }

    void ShowModelPage()
    {
        if(SuitIds.Count < curSelectId)
        {
            return;
        }
        InitSuitInfoLab();
        InitSuidStateInfo();
        InitLeft_RightBtnState();
        ShowModel();
    }

    void InitDisplayView()
    {
        // Starts on the first suit whose state is not 2 (all claimed), or index 0 if every suit is
        // claimed. Example: states [2, 1, 0] select index 1.
        curSelectId = 0;
        for (int i = 0; i < SuitIds.Count; i++)
        {
            if (ChakeSuitIsState(SuitIds[i]) != 2)
            {
                curSelectId = i;
                break;
            }
        }
    }

    void InitModelData()
    {
        // If the table is absent, the suit maps and SuitIds stay null and IsHaveSuitData stays
        // false, so Show goes to the list view.
        accRechargeDataBase = DatabaseMgr.GetGameDB<PayAccRechargeDB>(false);
        if (accRechargeDataBase != null)
        {
            CurSuitIds = accRechargeDataBase.GetSuitIds();
            AllSuitIds = accRechargeDataBase.GetAllSuitIds();
            // This order defines what the left and right arrows step through.
            SuitIds = new List<int>(CurSuitIds.Keys);
            if (SuitIds != null && SuitIds.Count >= 1)
            {
                IsHaveSuitData = true;
            }
        }
    }

    void InitSuitInfoLab()
    {
        var item = accRechargeDataBase.GetItemDataBySuitId(SuitIds[curSelectId]);
        // The tier description serves as a format string with the tier's Recharge amount as its
        // only argument.
        if (item != null && suitDesLab)
        {
            suitDesLab.text = string.Format(item.Description, item.Recharge);
        }

        if (curSelectId >= SuitIds.Count)
        {
            return;
        }
        curSuitData = SuitdataDB.Instance.GetSuitData(SuitIds[curSelectId]);
        if (curSuitData == null)
        {
            return;
        }
        suitNameLab.text = curSuitData.SuitName;
        ExchangeTips.SetActive(accRechargeDataBase.IsHaveUnDrawItem());
    }

    /// <summary>
    /// 初始化套装兑换碎片花费及兑换状态信息
    /// </summary>
    void InitSuidStateInfo()
    {
        int accRecharValue = nowRechargeValue;
        nowCostDiamond.text = accRecharValue.ToString();
        // Cost is the sum of Recharge over the suit's tiers in CurSuitIds; example: tiers of 300
        // and 700 show 1000.
        List<int> items = CurSuitIds[SuitIds[curSelectId]];
        int NeedDiaomondNum = 0;
        int tmpState = ChakeSuitIsState(SuitIds[curSelectId]);
        foreach (int id in items)
        {
            var item = accRechargeDataBase.GetPayAccountItem(id);
            NeedDiaomondNum += item.Recharge;
        }
        suitNeedDiaomondLab.text = NeedDiaomondNum.ToString();
        // State 0 hides the badge; state 1 shows sprite "keduihuan" and state 2 shows "yiduihuan".
        suitDrawState.gameObject.SetActive(tmpState != 0);
        suitDrawState.spriteName = tmpState == 2 ? "yiduihuan" : "keduihuan";
    }

    void InitLeft_RightBtnState()
    {
        // The arrows are only dimmed by disabling their sprites; the click handlers clamp the
        // index themselves, so a click at either end keeps the selection and redraws it.
        leftBtn.enabled = curSelectId > 0;
        rightBtn.enabled = curSelectId < SuitIds.Count - 1;
    }
    void ShowModel()
    {
        ModelDisplayCtrl.DisplayClothes(curSuitData.SuitIds, cameraDeepth, modelShowPos, modelShowRos);
    }
    /// <summary>
    /// Returns 0 as soon as a found tier is CannotDraw, 2 when every found tier is HasDraw,
    /// otherwise 1; tiers missing from the table are skipped, and a suit absent from AllSuitIds
    /// yields 2. Example: [HasDraw, CanDraw] gives 1, [HasDraw, HasDraw] gives 2, [CanDraw,
    /// CannotDraw] gives 0.
    /// </summary>
    int ChakeSuitIsState(int suitId)
    {
        bool isHadCanDraw = true;
        if (AllSuitIds.ContainsKey(suitId))
        {
            for (int i = 0; i < AllSuitIds[suitId].Count; i++)
            {
                var item = accRechargeDataBase.GetPayAccountItem(AllSuitIds[suitId][i]);
                if (item != null)
                {
                    if (item.DrawState == OtomeVipData.PayAccountRechargeData.DrawStateEnum.CannotDraw)
                    {
                        return 0;
                    }
                    isHadCanDraw = isHadCanDraw && item.DrawState == OtomeVipData.PayAccountRechargeData.DrawStateEnum.HasDraw;
                }
            }
        }
        return isHadCanDraw ? 2 : 1;

    }
    #endregion

    #region 按钮点击

    public void ToLeftSuitClick()
    {
        curSelectId--;
        curSelectId = Mathf.Max(0, curSelectId);
        ShowModelPage();
    }

    public void ToRightSuitClick()
    {
        curSelectId++;
        curSelectId = Mathf.Min(curSelectId, SuitIds.Count - 1);
        ShowModelPage();
    }

    public void OnToChargeClick()
    {
        // Only the panel of the current view is tweened out.
        GameObject hideGameObject = curPageState == PageState.Exchange ? DrawPart : modelDisisplayPart;
        ModelDisplayCtrl.Hide();
        // After the hide tween the page deactivates itself; the callback handed to the pay panel
        // broadcasts ShowTargetActivity with this page's entry type and activity ID.
        TweenControlTips.HideTweenControl(hideGameObject, () =>
        {
            UIPayCtrl.ShowPayInfoPanel(() =>
            {
                Messenger<MsgActivity>.Broadcast<ShowActivityType, int>(MsgActivity.ShowTargetActivity, EnterType, activityId);
            });
            gameObject.SetActive(false);
        });
    }

    public void OnToExchangeClick()
    {
        ModelDisplayCtrl.Hide();
        // The list view is built only after the showcase finishes hiding, through the tween's
        // completion callback.
        TweenControlTips.HideTweenControl(modelDisisplayPart, ShowDrawPageView);
    }

    public void OnHideClick()
    {
        // From the list, closing returns to the showcase when suits exist, otherwise hides the
        // activity; from the showcase the model is hidden first and the activity closes.
        if (curPageState == PageState.Exchange)
        {
            if (IsHaveSuitData)
            {
                TweenControlTips.HideTweenControl(DrawPart, ShowModelDisplayView);
            }
            else
            {
                TweenControlTips.HideTweenControl(DrawPart, Hide);
            }
        }
        else
        {
            ModelDisplayCtrl.Hide();
            TweenControlTips.HideTweenControl(modelDisisplayPart, Hide);
        }

    }
    #endregion
}

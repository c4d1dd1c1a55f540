/*
 * Drives a red-packet activity panel through three screens chosen from the server detail flags:
 * claim the packet, open it, then choose a direct or a multiplied diamond reward. Each click
 * records a step in curProcess and sends a request, and the handlers registered in InitItem
 * refresh the screens or show the reward. The reward handler fills in a diamond amount only when
 * the echoed request index agrees with curProcess. A multiplied reward that the server does not
 * yet allow goes through a payment first, and the matching trade response then sends the same
 * multiplied claim.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocols;
public class ActivityRedPacketCtrl : ActivityItem
{
    /// <summary>
    /// Sprite names for DirectSprite: ShowReceive sets NOT_RECEIVE_NAME once the direct reward has
    /// been drawn and HAS_RECEIVE_NAME before that.
    /// </summary>
    private const string HAS_RECEIVE_NAME = "button-1";
    private const string NOT_RECEIVE_NAME = "button-2";
    /// <summary>
    /// Step the player last started here. Init is the starting value, Get and Open are set by the
    /// claim and open clicks, and Direct and Double are set by the reward clicks and the payment
    /// confirmation.
    /// </summary>
    public enum RedPacketProcess
    {
        Init = 0,
        Get = 1,
        Open = 2,
        Direct = 3,
        Double = 4,
        NextDay = 5,
    }
    public GameObject ReceiveView;
    public GameObject OpenView;
    public GameObject ChooseView;
    public UILabel GetTitle;
    public UILabel GetContent;
    public UILabel OpenContent;
    public UILabel ReceiveTitle;
    public UILabel ReceiveContent;
    public UILabel TimeDes;
    public UILabel DiamondsNumbleShow;
    public OtomeButton DirectButton;
    public UISprite DirectSprite;
    public OtomeButton DoubleButton;
    public GameObject HasReceive;
    public GameObject HasDoubleReceive;

    private RedPacketProcess curProcess = RedPacketProcess.Init;
    /// <summary>
    /// Pay id taken from PayInfoDB for the multiplied reward; its string form is compared with the
    /// trade response's order info so that only this purchase triggers the claim.
    /// </summary>
    private int redPacketOrderInfo;
    // 详情存储信息
    private ActivityRedPacketDetailInfo netDetailData
    {
        get
        {
            return activityDetailInfo as ActivityRedPacketDetailInfo;
        }
    }
    /// <summary>
    /// Registers the handlers when the item is set up, so they are in place before any click method
    /// sends a request.
    /// </summary>
    protected override void InitItem()
    {
        RegNetRsp();
    }
    /// <summary> 添加网络回调 </summary>
    private void RegNetRsp()
    {
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_REDPACKETINFO_RSP, OnActivityRedPacketInfoRsp);
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_PUTREWARD_RSP, OnActivityPutRewardRsp);
        AddNetworkHandler(ProtoID.CMD_PAY_TRADE_RSP, OnTradeSuccess);
    }
    /// <summary> 动态改变界面 </summary>
    private void DynamicsShowView()
    {
        // After a claim or open step the panel tweens out, rebuilds the screen for the new flags
        // and tweens back in; for any other step the screen is rebuilt in place.
        if (curProcess == RedPacketProcess.Open || curProcess == RedPacketProcess.Get)
        {
            TweenControlTips.HideTweenControl(gameObject, () =>
                {
                    ShowView();
                    TweenControlTips.ShowTweenControl(gameObject);
                });
        }
        else
        {
            ShowView();
        }
    }
    protected override void Show()
    {
        // On first show the panel tweens in and the screen is built directly, without the
        // hide-then-show used for refreshes.
        TweenControlTips.ShowTweenControl(gameObject);
        ShowView();
    }
    #region 显示界面
    /// <summary> 显示界面 </summary>
    private void ShowView()
    {
        // Flags are checked in order, so the claim screen wins over the open screen, which wins
        // over the choose screen; e.g. HasGetRedPacket true and HasOpenRedPacket false gives
        // ShowOpen.
        if (!netDetailData.RedPacket.HasGetRedPacket)
        {
            ShowGet();
        }
        else if (!netDetailData.RedPacket.HasOpenRedPacket)
        {
            ShowOpen();
        }
        else
        {
            ShowReceive();
        }
    }
    /// <summary> 显示领取界面 </summary>
    private void ShowGet()
    {
        // Each screen method toggles the three roots only when all are assigned: ShowGet activates
        // ReceiveView, ShowOpen activates OpenView and ShowReceive activates ChooseView.
        if (ReceiveView && OpenView && ChooseView)
        {
            ReceiveView.SetActive(true);
            OpenView.SetActive(false);
            ChooseView.SetActive(false);
        }
        if (GetTitle && GetContent)
        {
            // Title and text come from this activity's main view config; a missing entry leaves
            // the labels unchanged.
            ActivityViewData viewData = SingletonVirtualDataBase<ActivityViewDB>.Instance.GetViewDataByTypeViewId(activityId, (int)ActivityEViewType.ViewType_MainView);
            if(viewData != null)
            {
                GetTitle.text = viewData.Title;
                GetContent.text = viewData.Content;
            }
            
        }
        if (TimeDes)
        {
            ActivityLocalData curLocalData = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetLocalDataByType(ActivityType.RedPacket);
            if(curLocalData != null)
            {
                System.DateTime startTime = curLocalData.StartDateTime;
                System.DateTime endTime = curLocalData.EndDateTime;
                // The TimeInterval template gets eight values: start month, day, hour and minute,
                // then end month, day, hour and minute, with hours and minutes passed through
                // GlobalFunc.TimeConversion.
                TimeDes.text = string.Format(GameConstDB.Instance.GetConstByKey("TimeInterval"),
                    startTime.Month, startTime.Day, GlobalFunc.TimeConversion(startTime.Hour), GlobalFunc.TimeConversion(startTime.Minute),
                    endTime.Month, endTime.Day, GlobalFunc.TimeConversion(endTime.Hour), GlobalFunc.TimeConversion(endTime.Minute));
            }
        }
    }
    /// <summary> 显示打开界面 </summary>
    private void ShowOpen()
    {
        if (ReceiveView && OpenView && ChooseView)
        {
            ReceiveView.SetActive(false);
            OpenView.SetActive(true);
            ChooseView.SetActive(false);
        }
        if (OpenContent)
        {
            // Uses the pop-up view config; only its content is shown on this screen.
            ActivityViewData viewData = SingletonVirtualDataBase<ActivityViewDB>.Instance.GetViewDataByTypeViewId(activityId, (int)ActivityEViewType.ViewType_PopUpView);
            if(viewData != null)
            {
                OpenContent.text = viewData.Content;
            }
        }
    }
    /// <summary> 显示领取界面 </summary>
    private void ShowReceive()
    {
        ActivityRedPacketDetailInfo info = netDetailData;
        if (ReceiveView && OpenView && ChooseView)
        {
            ReceiveView.SetActive(false);
            OpenView.SetActive(false);
            ChooseView.SetActive(true);
        }
        if (ReceiveTitle && ReceiveContent)
        {
            ActivityViewData viewData = SingletonVirtualDataBase<ActivityViewDB>.Instance.GetViewDataByTypeViewId(activityId, (int)ActivityEViewType.ViewType_PopUp2View);
            if(viewData != null)
            {
                ReceiveTitle.text = viewData.Title;
                ReceiveContent.text = viewData.Content;
            }
        }
        if (DiamondsNumbleShow)
        {
            // Shows the base gift amount, not the multiplied one.
            DiamondsNumbleShow.text = info.RedPacket.RedPacketGift.ToString();
        }
        if (DirectButton && DoubleButton)
        {
            // Both reward buttons disappear once the multiplied reward is drawn; after a direct
            // draw the direct button stays visible, only its sprite changes, and
            // OnDirectReceiveClick refuses a second tap.
            DirectButton.gameObject.SetActive(!info.RedPacket.HasDrawDouble);
            DoubleButton.gameObject.SetActive(!info.RedPacket.HasDrawDouble);
            if (info.RedPacket.HasDrawDirect)
            {
                DirectSprite.spriteName = NOT_RECEIVE_NAME;
            }
            else
            {
                DirectSprite.spriteName = HAS_RECEIVE_NAME;
            }
        }
        if(HasReceive && HasDoubleReceive)
        {
            // Both markers are reset first so that at most one shows: the multiplied marker takes
            // precedence over the direct one, and neither appears while nothing has been drawn.
            HasReceive.SetActive(false);
            HasDoubleReceive.SetActive(false);
            if (info.RedPacket.HasDrawDouble)
            {//两个都已经领取
                HasDoubleReceive.SetActive(true);
            }
            else if (info.RedPacket.HasDrawDirect)
            {//之领取了直接领取
                HasReceive.SetActive(true);
            }
        }
    }
    #endregion

    #region 点击事件
    public void OnCloseClick()
    {
        // The panel hides only after the tween finishes, whose callback calls the base Hide.
        TweenControlTips.HideTweenControl(gameObject, Hide);
    }
    /// <summary> 领取红包 </summary>
    public void OnGetClick()
    {
        // The step is recorded before sending so that the info response animates the screen
        // change.
        curProcess = RedPacketProcess.Get;
        ActivityRedPacketOpReq req = new ActivityRedPacketOpReq();
        req.id = activityId;
        req.OpType = ERedPacketOpType.Get;
        NetworkLogic.SendProto(req, false);
    }
    /// <summary> 打开红包 </summary>
    public void OnOpenClick()
    {
        curProcess = RedPacketProcess.Open;
        ActivityRedPacketOpReq req = new ActivityRedPacketOpReq();
        req.id = activityId;
        req.OpType = ERedPacketOpType.Open;
        NetworkLogic.SendProto(req, false);
    }
    /// <summary> 直接领取 </summary>
    public void OnDirectReceiveClick()
    {
        // A repeat direct draw shows a tip instead of sending a request.
        if (netDetailData.RedPacket.HasDrawDirect)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("RedPacketHasDraw"));
            return;
        }
        curProcess = RedPacketProcess.Direct;
        SendToReceiveReq(ERedPacketType.DirectDraw);
    }
    /// <summary> 二倍领取 </summary>
    public void OnDoubleReceiveClick()
    {
        ActivityRedPacketDetailInfo info = netDetailData;
        // Nothing happens once the multiplied reward has been drawn.
        if (info.RedPacket.HasDrawDouble)
        {//已经领取了
            return;
        }
        // When the server allows it, the claim is sent at once; otherwise the player is asked to
        // pay first.
        if (info.RedPacket.CanDrawDouble)
        {
            curProcess = RedPacketProcess.Double;
            SendToReceiveReq(ERedPacketType.DoubleDraw);
        }
        else
        {
            // The tip shows the recharge money, the base gift and the full multiplied amount, e.g.
            // gift 50 with MultipleCount 3 shows 150.
            string outTip = string.Format(GameConstDB.Instance.GetConstByKey("RedPacketDouble"), info.RechargeMoney, info.RedPacket.RedPacketGift, info.RedPacket.RedPacketGift * info.MultipleCount);
            TipsManager.Instance.ShowTips(TipsType.YesNo, outTip, () =>
                {
                    // curProcess is set only when the player confirms, so declining leaves the
                    // previous step in place.
                    curProcess = RedPacketProcess.Double;
                    RedPacketPay();
                }, null, true);
        }
    }
    #endregion

    #region 发送协议
    /// <summary> 发送领取红包请求 </summary>
    /// <param name="type">请求类型</param>
    private void SendToReceiveReq(ERedPacketType type)
    {
        ActivityPutRewardReq req = new ActivityPutRewardReq();
        req.id = activityId;
        // The enum value travels as the reward index, which the reward response echoes back in
        // rsp.req.index.
        req.index = (int)type;
        NetworkLogic.SendProto(req, false);
    }
    /// <summary> 红包支付 </summary>
    private void RedPacketPay()
    {
        redPacketOrderInfo = SingletonVirtualDataBase<PayInfoDB>.Instance.GetRedPacketPayId();
        // A negative pay id ends the flow without paying; the caller has already set curProcess to
        // Double.
        if (redPacketOrderInfo < 0)
        {
            return;
        }
        OtomeVipData.PayItemInfoData itemData = SingletonVirtualDataBase<PayInfoDB>.Instance.GetPayInfoDataById(redPacketOrderInfo);
        // A pay id with no config row is paid with price 0.
        PCommonLogic.Pay(itemData != null ? itemData.RBMPrice : 0, redPacketOrderInfo);
    }
    #endregion

    #region 接收协议
    /// <summary> 红包详情 </summary>
    /// <param name="proto"></param>
    private void OnActivityRedPacketInfoRsp(Protocol proto)
    {
        ActivityRedPacketInfoRsp rsp = NetworkLogic.ParseProtocol<ActivityRedPacketInfoRsp>(proto);
        // Responses for other activities or with a nonzero error code are ignored.
        if (rsp.ErrCode == 0 && rsp.id == activityId)
        {
            DynamicsShowView();
        }
    }
    /// <summary> 接收奖励 </summary>
    /// <param name="proto"></param>
    private void OnActivityPutRewardRsp(Protocol proto)
    {
        ActivityPutRewardRsp rsp = NetworkLogic.ParseProtocol<ActivityPutRewardRsp>(proto);
        // The detail is read as it stands when the response arrives, so HasDrawDirect tells
        // whether the direct share was already given.
        ActivityRedPacketDetailInfo info = netDetailData;
        if (rsp.error == 0 && rsp.req.id == activityId)
        {
            List<RewardItem> list = new List<RewardItem>();
            // One diamond reward entry; its value is filled in only when the echoed index and
            // curProcess agree on the step.
            RewardItem diamond = new RewardItem() { type = RewardType.Diamond, count = 1 };
            list.Add(diamond);
            if (rsp.req.index == 1 && curProcess == RedPacketProcess.Direct)
            {//直接领取
                diamond.value = info.RedPacket.RedPacketGift;
            }
            else if (rsp.req.index == 2 && curProcess == RedPacketProcess.Double)
            {//二倍领取
                // After a direct draw only the remaining multiples are added: gift 100 with
                // MultipleCount 2 shows 100 here, the direct 100 having been shown earlier, while
                // without a direct draw the full 200 is shown.
                if (info.RedPacket.HasDrawDirect)
                {//已经领取了直接领取的红包，再领取二倍
                    diamond.value = info.RedPacket.RedPacketGift * (info.MultipleCount - 1);
                }
                else
                {
                    diamond.value = info.RedPacket.RedPacketGift * info.MultipleCount;
                }
            }
            AwardItemController.Show(list);
        }
    }
    /// <summary> 支付成功回调 </summary>
    /// <param name="proto"></param>
    private void OnTradeSuccess(Protocol proto)
    {
        TradeRsp rsp = NetworkLogic.ParseProtocol<TradeRsp>(proto);
        // An isSuccess value of 0 is treated as success, and the order info must equal this
        // panel's pay id as a string before the multiplied claim is sent.
        if (rsp.isSuccess == 0 && rsp.orderInfo == redPacketOrderInfo.ToString())
        {
            SendToReceiveReq(ERedPacketType.DoubleDraw);
        }
    }
    #endregion
}

/*
 * Drives the recharge panel. ShowPayInfoPanel sends the payment message, loads the panel prefab
 * once into a static instance, wires the view's click, VIP and hide callbacks and fills the view
 * with pay item data. A buy click records the pay id, sets the red packet state and starts the
 * payment. The trade response then shows a success or failure tip and adds guild activity for the
 * recorded id. While enabled, the controller follows player attribute updates to refresh the VIP
 * display.
 */
using Protocols;
using UnityEngine;

public class UIPayCtrl : NetworkBehaviour
{
    public UIPayView payView;
    private static UIPayCtrl instance;
    private EventTag vipInfoTag;
    private int LastVipGread;
    /// <summary>
    /// Last clicked pay id. The trade response handler reads it, so only the most recent purchase
    /// gets its guild activity.
    /// </summary>
    private int curPayId;

    private System.Action backHandler;

    void Start()
    {
        AddNetworkHandler(ProtoID.CMD_PAY_TRADE_RSP, OnTradeSuccess);
    }

    public override void OnEnableEx()
    {
        vipInfoTag = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventPlayerAttrUpdate>>(EventId.Event_PlayerAttrUpdate, HandleEventPlayerAttrUpdate);
        Messenger<PayMsgs>.Listen(PayMsgs.PayItemInfoNtf, payView.UpdatePayItems);
        // Baseline grade used to detect an upgrade in HandleEventPlayerAttrUpdate.
        LastVipGread = GameMainController.Instance.MainActorAttr.VIPGrade;
    }

    public override void OnDisableEx()
    {
        if (vipInfoTag != null)
        {
            EventController.Instance.EventSystem.DetachHandler(vipInfoTag);
        }
        Messenger<PayMsgs>.RemoveListener(PayMsgs.PayItemInfoNtf, payView.UpdatePayItems);
    }

    private void HandleEventPlayerAttrUpdate(EventPlayerAttrUpdate eventPlayerAttr)
    {
        // Any attribute key containing VIP, in any letter case, refreshes the display. The effect
        // plays only when the grade differs from the baseline, which then moves to the new grade.
        if (eventPlayerAttr.AttrKey.ToUpper().Contains("VIP"))
        {
            payView.UpdateVipInfo(GameMainController.Instance.MainActorAttr.VIPGrade);
            if (LastVipGread != GameMainController.Instance.MainActorAttr.VIPGrade)
            {
                payView.ShowVipUpgreadEffect();
                LastVipGread = GameMainController.Instance.MainActorAttr.VIPGrade;
            }
        }
    }

    private void ShowVipPage()
    {
        // think：取消回调，太坑了，又不能指定七日狂欢暂时先这么处理，根据结果判断是通过回调还是刷新界面决定返回怎么处理
        backHandler = null;
        // Clearing backHandler above means a later HideCallBack runs no caller callback. An id of
        // -1 means no VIP gift bag activity exists, and nothing opens.
        int activityId = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetFirstTypeActivityId(ActivityType.VipGiftBag);
        if (-1 != activityId)
        {
            Messenger<MsgActivity>.Broadcast<ShowActivityType, int>(MsgActivity.ShowTargetActivity, ShowActivityType.Button, activityId);
        }
    }

    private void OnPayItemClick(int payId, int rmbPrice)
    {
        curPayId = payId;
        SetRedPackageInfo(payId);
        PCommonLogic.Pay(rmbPrice, payId);
    }

    private void OnTradeSuccess(Protocol proto)
    {
        TradeRsp PBody = proto.GetBody() as TradeRsp;
        // isSuccess 0 is treated as success. Guild activity is added on either outcome.
        if (PBody.isSuccess == 0)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("Buy_Success"));
        }
        else
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("Buy_Failed"));
        }
        AddSociatyDatas();
    }

    private void AddSociatyDatas()
    {
        OtomeVipData.PayItemInfoData curPayInfoData = SingletonVirtualDataBase<PayInfoDB>.Instance.GetPayInfoDataById(curPayId);
        if (curPayInfoData != null && curPayInfoData.GuildAct > 0)
        {
            SociatyNetDatas sociatyNet = NetDataMgr.GetNetData<SociatyNetDatas>();
            sociatyNet.AddSociatyActivity(curPayInfoData.GuildAct);
        }
    }

    private void SetRedPackageInfo(int payId)
    {
        OtomeVipData.PayItemInfoData curPayInfoData = SingletonVirtualDataBase<PayInfoDB>.Instance.GetPayInfoDataById(payId);
        // The red packet state is on only for items with GuildHongbao above zero. The view's hide
        // callback turns it off again.
        if (curPayInfoData != null && curPayInfoData.GuildHongbao > 0)
        {
            GameMainController.Instance.ChangeRedPackageState(true);
        }
        else
        {
            GameMainController.Instance.ChangeRedPackageState(false);
        }
    }

    private void showPayInfoPanel(System.Action backAction)
    {
        InitViewAction();
        // Callbacks are re-wired on every show, and this call's callback replaces any earlier
        // backHandler.
        backHandler = backAction;
        payView.ShowChargePanel(SingletonVirtualDataBase<PayInfoDB>.Instance.GetPayInfoDatas(false));
        payView.UpdateVipInfo(GameMainController.Instance.MainActorAttr.VIPGrade);
    }

    private void InitViewAction()
    {
        payView.ClickHandler = OnPayItemClick;
        payView.ToVipHandler = ShowVipPage;
        payView.HideCallBack = () =>
        {
            GlobalFunc.InvokeCallback(backHandler);
            GameMainController.Instance.ChangeRedPackageState(false);
        };
    }

    public static void ShowPayInfoPanel()
    {
        ShowPayInfoPanel(null);
    }

    /// <summary>
    /// Sends the payment message and opens the recharge panel; the callback runs when the panel
    /// closes.
    /// </summary>
    public static void ShowPayInfoPanel(System.Action callBack)
    {
        // The payment message is sent on every call, before the panel is loaded or shown.
        PCommonLogic.SendPaymentMessage();
        // Unity's overloaded equality makes a destroyed panel compare equal to null, so after
        // OnDestroy the prefab is loaded again.
        if (instance == null)
        {
            instance = ResourceMgr.LoadAsset<UIPayCtrl>(AssetManage.AssetType.Prefab, "RechargePanel");
        }
        instance.showPayInfoPanel(callBack);
    }

    void OnDestroy()
    {
        ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, "RechargePanel");
    }
}

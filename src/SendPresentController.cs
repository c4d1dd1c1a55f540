/*
 * Controls the send-gift panel: InitSendPresent stores the allowed item types, the remaining send
 * count and the diamond cost, then opens the selection panel, which gathers matching bag items and
 * hands them with the count to UI_SendPresentController. Buying more sends goes out as a
 * BuySendGiftCountReq, and UpdatePresentInfos pushes a new count and cost into the confirm panel.
 * The send-gift response handler is registered in Start and only logs errors; the success case is
 * left to the classes that use this one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocols;

// 送礼面板控制器
public class SendPresentController : NetworkBehaviour {
    #region Fields

    [SerializeField]
    private UI_SendPresentController m_UICtrl;      // UI控制器

    // 服务器回复送礼包成功
    public Action<int> onRspSuccessed;

    // 可送的礼包类型
    private ItemType[] m_ItemTypes;

    // 存储可送礼包数据
    private List<ItemData> m_PresentDatas = new List<ItemData>();

    #endregion Fields

    #region Properties

    // 可送礼次数
    public int CanSendTimes { get; private set; }
    // 送礼需要的钻石数
    public int SendNeededMoney { get; set; }
    // 商城数据
    public object MallData { get; set; }

    #endregion Properties

    #region PublicMethods

    /// <summary>
    /// 初始化送礼面板
    /// </summary>
    /// <param name="canSendTimes"></param>
    public void InitSendPresent(ItemType[] types, int canSendTimes, int sendNeededMoney) {
        // Initialization stops here, leaving the previous fields unchanged, when the global
        // network database does not exist yet.
        if (GlobalNetworkDB.Instance == null) {
            Logger.LogError("GlobalNetworkDB.Instance is null.");
            return;
        }

        SendNeededMoney = sendNeededMoney;
        CanSendTimes = canSendTimes;
        m_ItemTypes = types;
        // ShowSelectPanel reads m_ItemTypes and CanSendTimes, so they must be set before this
        // call.
        ShowSelectPanel();
    }

    /// <summary>
    /// 显示选择礼物面板
    /// </summary>
    public void ShowSelectPanel() {
        //显示里面可送礼物数据
        TweenControlTips.ShowTweenControl(transform.FindChild("TweenControl").gameObject);
        gameObject.SetActive(true);
        // The list is rebuilt on every show so it reflects the current bag contents.
        StorePresentDatas(m_ItemTypes);
        m_UICtrl.ShowSelectPresentPanel(m_PresentDatas, CanSendTimes);
    }

    /// <summary>
    /// 显示确认面板
    /// </summary>
    public void ShowConfirmPanel() {
        m_UICtrl.ShowConfirmPanel();
    }

    /// <summary>
    /// 将道具送给男朋友
    /// </summary>
    /// <param name="itemId"></param>
    public void SendToBoyFriend(int itemId, int count) {
    }

    /// <summary>
    /// 购买多次送礼次数
    /// </summary>
    public void BuySendTimes() {
        BuySendGiftCountReq req = new BuySendGiftCountReq();
        // The request is sent without any fields set.
        NetworkLogic.SendProto(req as ProtoBody, true);
    }

    /// <summary>
    /// 更新送礼信息
    /// </summary>
    /// <param name="canSendTimes"></param>
    /// <param name="sendNeededMoney"></param>
    public void UpdatePresentInfos(int canSendTimes, int sendNeededMoney) {
        SendNeededMoney = sendNeededMoney;
        CanSendTimes = canSendTimes;
        m_UICtrl.UpdateConfirmPanel(canSendTimes);
    }

    #endregion PublicMethods

    #region PrivateMethods

    /// <summary>
    /// 服务器回复送礼物
    /// </summary>
    /// <param name="proto"></param>
    private void OnSendGiftRsp(Protocol proto) {
        SendGiftRsp rsp = NetworkLogic.ParseProtocol<SendGiftRsp>(proto);
        if (rsp == null) {
            return;
        }

        if (rsp.ErrCode == 0) {
            // 消息由调用此类的类处理
        } else {
            Logger.LogError("SendGiftRsp return error.");
        }
    }

    /// <summary>
    /// 获取可送礼物数据
    /// </summary>
    /// <param name="types"></param>
    private void StorePresentDatas(ItemType[] types) {
        if (types != null) {
            // A null types array logs an error and keeps the list from the previous call instead
            // of clearing it.
            m_PresentDatas.Clear();
            List<ItemData> items = null;
            foreach (var type in types) {
                items = GameMainController.Instance.GetPackageNetData.GetBagItemsByItemType(type);
                // Items are appended in the order of the types array, and a type with no items
                // adds nothing.
                if (items != null && items.Count > 0) {
                    m_PresentDatas.AddRange(items);
                }
            }
        } else {
            Logger.LogError("Parameter 'types' is null.");
        }
    }

    private void Start() {
        // 送礼物
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_SENDGIFT_RSP, OnSendGiftRsp);

    }

    #endregion
}

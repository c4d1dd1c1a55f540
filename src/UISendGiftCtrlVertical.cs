/*
 * Drives gift giving to a boyfriend through three pieces: a grid of gift items from the package, a
 * confirm view where the player adjusts a send count within limits, and server requests for
 * sending gifts and buying send times. ShowSelectView sets netData, which the count limits, labels
 * and requests all read, so it runs before the confirm view opens. A successful send response
 * plays a part of the boyfriend's gift scenario. A favor update notice is held until the next part
 * finishes and is then shown as an award. Clicking the event block closes the scenario.
 */
using UnityEngine;
using Protocols;

public class UISendGiftCtrlVertical : NetworkBehaviour
{
    [SerializeField]
    private BoyFriendCtrlVertical logicCtrl;
    [SerializeField]
    private TweenControlTips confirmView;
    private PackageNetData packageDatas;
    private BoyFriendNetData netData;

    [SerializeField]
    private UIGrid layoutGrid;
    [SerializeField]
    private UIScrollView giftScrollView;
    [SerializeField]
    private UIItemGift giftPrefab;
    private GridShowInfo<UIItemGift, Item> gridInfo;
    [SerializeField]
    private UIItemGift giftItemInfo;
    [SerializeField]
    private OtomeButton plusBtn;
    [SerializeField]
    private OtomeButton minusBtn;
    [SerializeField]
    private UILabel sendCountLabel;
    [SerializeField]
    private UILabel favorDgreeLabel;
    [SerializeField]
    private UILabel canSendTimesLabel;

    private Item curSendGift;
    private GiftInfo giftInfo;
    public int GiftMaxSendTimes = 10;
    private int sendCount;
    /// <summary>
    /// 购买赠送次数所需钻石
    /// </summary>
    public int CurSendGiftMoney
    {
        get
        {
            if (netData != null)
            {
                // The price rises by 10 for each purchase already made. BuySendGiftCount 0 costs
                // 10 and 2 costs 30. Without net data the price is 10.
                return (netData.BuySendGiftCount + 1) * 10;
            }
            return 10;
        }
    }
    [SerializeField]
    private GameObject eventBlock;
    [SerializeField]
    private GameObject selectView;

    private BoyFriendScenarioCtrl scenarioCtrl;
    private FavorDegreeUpdataNtf favorDegreeUpdataNtf;

    public void ShowSelectView()
    {
        _InitFields();
        if (GlobalFunc.CheckField("UISendGiftCtrlVertical.ShowSelectView", packageDatas, gridInfo))
        {
            UI_CommonLogic.ShowScrollGrid(gridInfo, packageDatas.GetPackageItemByType(ItemType.Gift));
            // netData is refreshed only when the check passes; otherwise the previously loaded
            // data stays.
            netData = logicCtrl.CurNetData;
        }
        // These resets run whether or not the grid was filled, so the event block and confirm view
        // always start hidden.
        eventBlock.SetActive(false);
        gameObject.SetActive(true);
        confirmView.gameObject.SetActive(false);
    }
    /// <summary>
    /// 点击购买按钮跳转到礼物商城界面
    /// </summary>
    public void OnClickMall()
    {
        SceneManager.Instance.ShowScene(GameScene.Mall, new object[] { netData.Id });
    }

    public void OnClickBack()
    {
        // Clearing this makes the next send response load the scenario file again instead of only
        // playing a part.
        scenarioCtrl = null;
        logicCtrl.ShowPersonalView(netData.Id);
    }

    private void _InitFields()
    {
        if (gridInfo == null)
        {
            gridInfo = new GridShowInfo<UIItemGift, Item>(giftPrefab, layoutGrid);
            gridInfo.ScrollView = giftScrollView;
            gridInfo.InitCallback = (gift, data) =>
            {
                gift.ShowInfo(data, ShowConfirmView);
            };
        }
        if (packageDatas == null)
        {
            packageDatas = GameMainController.Instance.GetPackageNetData;
        }
    }
    /// <summary>
    /// 当前最多可赠送的数量，不能大于背包内礼物的数量和剩余赠送次数
    /// </summary>
    public int CurMaxCanSendCount
    {
        get
        {
            // With 5 gifts in the package and 3 send times left, the result is 3. With no send
            // times left it is 0, which is below the starting count of 1.
            return Mathf.Min(curSendGift.Count, netData.SendGiftCount);
        }
    }
    /// <summary>
    /// 显示确认界面，根据当前的礼物信息和赠送次数信息界面确认界面
    /// </summary>
    public void ShowConfirmView(Item gift)
    {
        if (!GlobalFunc.CheckField("UISendGiftCtrlVertical.ShowConfirmView", gift))
        {
            return;
        }
        // Each opening restarts the count at 1 and caches the gift's info for the favor total.
        curSendGift = gift;
        giftInfo = SendGiftDB.Instance.GetGiftInfo(gift.Id);
        sendCount = 1;
        _UpdateSendInfo();
        giftItemInfo.ShowInfo(gift, null);
        confirmView.gameObject.SetActive(true);
        confirmView.ShowTweenControl();
    }
    /// <summary>
    /// 赠送次数信息的初始化
    /// </summary>
    private void _UpdateSendInfo()
    {
        canSendTimesLabel.text = netData.SendGiftCount.ToString();
        sendCountLabel.text = sendCount.ToString();
        // Shows the total favor: sending 3 gifts worth 20 each displays 60.
        favorDgreeLabel.text = (sendCount * giftInfo.FavorDegree).ToString();
        // Plus is enabled only below the limit and minus only above 1, matching the guards in
        // OnClickPlus and OnClickMinus.
        plusBtn.SetSwitchState(sendCount < CurMaxCanSendCount);
        minusBtn.SetSwitchState(sendCount > 1);
    }
    /// <summary>
    /// 减号按钮的回调函数
    /// </summary>
    public void OnClickMinus()
    {
        if (sendCount > 1)
        {
            sendCount--;
            _UpdateSendInfo();
        }
    }
    /// <summary>
    /// 加号按钮的回调函数
    /// </summary>
    public void OnClickPlus()
    {
        if (sendCount < CurMaxCanSendCount)
        {
            sendCount++;
            _UpdateSendInfo();
        }
    }
    /// <summary>
    /// MAX按钮的回调函数
    /// </summary>
    public void OnClickMax()
    {
        // Jumps straight to the limit, which is 0 when no send times remain; OnClickSure then
        // shows a tip instead of sending.
        sendCount = CurMaxCanSendCount;
        _UpdateSendInfo();
    }
    /// <summary>
    /// 购买次数按钮的回调函数
    /// </summary>
    public void OnClickBuySendTimes()
    {
        // The diamond balance is checked before the yes/no prompt, and the request is sent only if
        // the player confirms.
        if (GlobalFunc.CheckTokenBalance(RewardType.Diamond, CurSendGiftMoney))
        {
            TipsManager.Instance.ShowTips(TipsType.YesNo,
                string.Format(GameConstDB.Instance.GetConstByKey("BuySendTimesTips"), CurSendGiftMoney), () =>
            {
                BuySendGiftCountReq buyReq = new BuySendGiftCountReq();
                buyReq.BoyfriendId = netData.Id;
                NetworkLogic.SendProto(buyReq, true);
            });
        }
        else
        {
            TipsManager.Instance.ShowTips(TipsType.Sure,
                GameConstDB.Instance.GetConstByKey("NotEnoughGold"));
        }
    }
    /// <summary>
    /// 点击取消赠送按钮的回调函数
    /// </summary>
    public void OnClickCancel()
    {
        confirmView.HideTweenControl(() =>
        {
            ShowSelectView();
        });
    }
    /// <summary>
    /// 点击确定赠送按钮的回调函数
    /// </summary>
    public void OnClickSure()
    {
        if (curSendGift != null)
        {
            // The limit is read again at send time; with no send times left, a tip is shown
            // instead of a request.
            if (CurMaxCanSendCount <= 0)
            {
                TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("NoSendGiftTimes"));
            }
            else
            {
                SendGiftReq req = new SendGiftReq();
                req.BoyfriendId = netData.Id;
                req.Count = sendCount;
                req.GiftId = curSendGift.Id;
                NetworkLogic.SendProto(req, true);
            }
        }
        else
        {
            Logger.LogError("m_CurSendItem is null.");
        }
        // The confirm view closes after every branch, and OnClickCancel then reopens the select
        // view to refresh the grid.
        OnClickCancel();
    }
    /// <summary>
    /// 接受服务器赠送礼物回调后的处理逻辑
    /// </summary>
    /// <param name="giftId">礼物ID</param>
    /// <param name="eventId">事件ID，如果为0，则按照顺序接受第一部分和第二部分，</param>
    public void SendGiftFeedback(int giftId, int eventId)
    {
        if (!GlobalFunc.CheckField("BoyFriendCtrlVertical.SendGiftFeedback", LoveNoteDB.Instance))
        {
            Logger.LogError("There is null Database or Controller.");
            return;
        }
        //播放第几部分剧情
        int playPartIndex = 0;
        // eventId 0 or 1 plays part 0 when LoveNoteDB.CheckLoveNote is true for this gift, and
        // part 1 otherwise. eventId 2 or higher plays that part directly, so 3 plays part 3.
        if (eventId < 2)
        {//0, 1
            playPartIndex = LoveNoteDB.Instance.CheckLoveNote(netData.Id, ELoveNoteType.Gift, giftId) ? 0 : 1;
        }
        else
        {//2，3
            playPartIndex = eventId;
        }
        // The scenario file is loaded only while scenarioCtrl is null, that is on the first send
        // or after OnClickBack. Later sends play a part of the scenario that is already loaded.
        if (scenarioCtrl == null)
        {
            scenarioCtrl = logicCtrl.ScenarioCtrl;
            string fileName = ScenarioUtils.GetScenarioCsvPath(EScenarioType.BoyFriend, false, netData.Id);
            scenarioCtrl.StartScenarioPlay(fileName, null, playPartIndex);
        }
        else
        {
            scenarioCtrl.PlayPart(playPartIndex);
        }
        BackgroundManager.EnableModelCamera = false;
        // The handler is registered again for each send so that a held favor notice is shown when
        // this part ends.
        scenarioCtrl.SetHandler(_OnPartFinished, null);
        selectView.SetActive(false);
    }

    private bool _OnPartFinished(int curId)
    {
        if (!GlobalFunc.CheckField("OnPassageFinished", scenarioCtrl))
        {
            return false;
        }
        // The notice is used once: it is shown for the first part that finishes after it arrives,
        // then cleared.
        if (favorDegreeUpdataNtf != null)
        {
            scenarioCtrl.FavorTipsCtrl = logicCtrl.FavorTipsCtrl;
            scenarioCtrl.ShowScenarioAward(null, favorDegreeUpdataNtf.favorDegree, eventBlock);
            favorDegreeUpdataNtf = null;
        }
        return false;
    }

    /// <summary>
    /// Closes the scenario, turns back on the model camera that SendGiftFeedback turned off, and
    /// shows the select view again.
    /// </summary>
    public void OnClickBlock()
    {
        eventBlock.SetActive(false);
        scenarioCtrl.HideScenario();
        BackgroundManager.EnableModelCamera = true;
        selectView.SetActive(true);
    }

    private void _OnBuySendGiftCountRsp(Protocol msgentry)
    {
        BuySendGiftCountRsp req = NetworkLogic.ParseProtocol<BuySendGiftCountRsp>(msgentry);
        if (req != null)
        {
            if (req.ErrCode == EErrorCode.EER_NoError)
            {
                // Labels and buttons refresh only after a successful purchase; any other error
                // code leaves them unchanged.
                _UpdateSendInfo();
            }
        }
    }

    private void _OnSendGiftRsp(Protocol msgentry)
    {
        SendGiftRsp rsp = NetworkLogic.ParseProtocol<SendGiftRsp>(msgentry);
        if (rsp != null)
        {
            if (rsp.ErrCode == EErrorCode.EER_NoError)
            {
                SendGiftFeedback(rsp.GiftId, rsp.EventId);
            }
        }
    }

    private void _OnFavorDegreeUpdataNtf(Protocol msgentry)
    {
        // Replaces any earlier notice that has not been shown yet.
        favorDegreeUpdataNtf = NetworkLogic.ParseProtocol<FavorDegreeUpdataNtf>(msgentry);
    }

    /// <summary>
    /// Response handlers are registered once in Start. The send response leads into
    /// SendGiftFeedback, and the favor notice is read later by _OnPartFinished.
    /// </summary>
    void Start()
    {
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_BUYSENDGIFTCOUNT_RSP, _OnBuySendGiftCountRsp);
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_SENDGIFT_RSP, _OnSendGiftRsp);
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_FAVORDEGREEUPDATE_NTF, _OnFavorDegreeUpdataNtf);
    }
}

/*
 * Drives the guild council panel, which switches between an info/log page, a member rank page and
 * a red envelope page, and uses curPageState to skip reopening the page already shown. Show has to
 * run first, because it caches the SociatyNetDatas instance that the other methods read, wires the
 * envelope view callbacks and opens the info page. Pages that need server data send a request. The
 * matching handler registered in Start stores the reply in netDatas and then renders the view.
 */
using Protocols;
using UnityEngine;

public class SociatyCouncilCtrl : NetworkBehaviour
{

    #region 组件

    [SerializeField] private UITabSwitch tabSwitch;
    [SerializeField]
    private UITabItem startTab;
    private SociatyNetDatas netDatas;

    private enum CouncilCtrlState
    {
        Closed,
        MsgInfoPage,
        RedPackage,
        ActivityRank,
    }
    #endregion


    private CouncilCtrlState curPageState;

    [SerializeField]
    private UISociatyInfoView infoView;

    [SerializeField]
    private UISociatyMemberRankView rankView;
    [SerializeField]
    private UIMemberRankItem selfRank;
    public UISociatyRedPackageView redPackageView;

    /// <summary>
    /// netDatas must be fetched before UpdateRedCountInfo and ShowInfoView read it; HideOthers
    /// clears every sub-view before the info page opens.
    /// </summary>
    public void Show()
    {
        netDatas = NetDataMgr.GetNetData<SociatyNetDatas>();
        HideOthers();
        InitRedPageAction();
        UpdateRedCountInfo();
        gameObject.SetActive(true);
        ShowInfoView();
    }

    public void Hide()
    {
        // Resetting to Closed lets the next Show reopen the info page, which ShowInfoView would
        // otherwise skip as already current.
        curPageState = CouncilCtrlState.Closed;
        gameObject.SetActive(false);
    }


    #region 系统消息界面
    public override void OnEnableEx()
    {
        // The summary listener is added on enable and removed in OnDisableEx, so summary edits
        // only send requests while the panel is enabled.
        Messenger<MsgSociaty>.Listen<string>(MsgSociaty.AdjustSummary, AdjustSummary);
    }

    public void OnClickQuit()
    {
        //退出公会
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.QuitModule);
        // After broadcasting quit, only the cached red envelope data is cleared.
        ResetNetData();
    }

    public override void OnDisableEx()
    {
        Messenger<MsgSociaty>.RemoveListener<string>(MsgSociaty.AdjustSummary, AdjustSummary);
    }
    void Start()
    {
        // Each handler answers a request sent from this class (summary, envelope list, draw,
        // record, post list), plus the server's post notification.
        AddNetworkHandler(ProtoID.CMD_GUILD_ADJUSTSUMMARY_RSP, OnAdjustSummaryRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_REDENVELOPELIST_RSP, OnGuildRedEnvelopeListRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_DRAWREDENVELOPE_RSP, OnGuildDrawRedEnvelopeRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_REDENVELOPERECORD_RSP, OnGuildRedEnvelopeRecordRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_POSTLIST_RSP, OnGuildPostListRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_POST_NTF, OnGuildPostNtf);
    }
    private void HideOthers()
    {
        infoView.Hide();
        rankView.Hide();
        redPackageView.Hide();
    }

    public void SelectTag(UITabItem tab)
    {
        tabSwitch.Select(tab);
    }

    public void ShowInfoView()
    {
        if (curPageState == CouncilCtrlState.MsgInfoPage)
            return;
        // With no cached logs, the page is shown only once OnGuildPostListRsp receives the list;
        // otherwise it renders at once from the cache.
        if (netDatas.SociatyLogs.Count == 0)
        {
            NetworkLogic.SendProto(new GuildPostListReq(), true);
        }
        else
        {
            ShowInfo();
        }
    }

    private void ShowInfo()
    {
        SetPageStateInfo(CouncilCtrlState.MsgInfoPage);
        tabSwitch.Select(startTab);
        infoView.Show(netDatas.MySociatyInfo, netDatas.SociatyLogs);
        // Only the president counts as master, while both the president and a vice president may
        // edit.
        infoView.IsMaster = netDatas.MyPosition == GuildPosition.President;
        infoView.CanModify = netDatas.MyPosition == GuildPosition.Vp ||
            netDatas.MyPosition == GuildPosition.President;
    }

    void AdjustSummary(string summary)
    {
        var req = new GuildAdjustSummaryReq();
        // A null summary is sent as empty text.
        req.summary = summary ?? string.Empty;
        NetworkLogic.SendProto(req, false);
    }
    void OnAdjustSummaryRsp(Protocol msgentry)
    {
        var rsp = NetworkLogic.ParseProtocol<GuildAdjustSummaryRsp>(msgentry);
        // On error the view reverts to the stored summary, discarding the edit; on success the
        // summary echoed back in rsp.req is stored and then shown.
        if (rsp.error != 0)
        {
            GlobalFunc.ShowNetworkError(rsp.error);
            infoView.SetSummary(netDatas.MySociatyInfo.RawInfo.summary);
        }
        else
        {
            netDatas.UpdateSummary(rsp.req.summary);
            infoView.SetSummary(rsp.req.summary);
        }
    }
    void OnGuildPostListRsp(Protocol msgentry)
    {
        var netMsgs = NetworkLogic.ParseProtocol<GuildPostListRsp>(msgentry);
        if (netMsgs == null) return;
        netDatas.SerializeLogs(netMsgs);
        ShowInfo();
    }

    void OnGuildPostNtf(Protocol msgentry)
    {
        // The notification body is not parsed; the log view is refreshed from whatever
        // netDatas.SociatyLogs currently holds.
        infoView.UpdateLog(netDatas.SociatyLogs);
    }
    #endregion

    #region 排行榜界面

    public void ShowRankView()
    {
        if (curPageState == CouncilCtrlState.ActivityRank)
            return;
        // The rank page renders straight from cached netDatas without sending a request.
        SetPageStateInfo(CouncilCtrlState.ActivityRank);
        rankView.Show(netDatas.MemberRank);
        selfRank.Show(netDatas.MyMemberInfo);
    }

    #endregion

    #region 红包页面

    private void InitRedPageAction()
    {
        redPackageView.DrawRedPackageHandler = DrawRedPackageItem;
        redPackageView.ShowHistoryHandler = DrawRedPackageRecordClick;
    }


    public void ShowRedPackageView()
    {
        if (curPageState == CouncilCtrlState.RedPackage)
            return;
        SetPageStateInfo(CouncilCtrlState.RedPackage);
        // The envelope page is filled only when OnGuildRedEnvelopeListRsp arrives.
        ReqRedPackageInfo();
    }

    private void ReqRedPackageInfo()
    {
        NetworkLogic.SendProto(new GuildRedEnvelopeListReq(), false);
    }

    void OnGuildRedEnvelopeListRsp(Protocol proto)
    {
        var netMsg = proto.GetBody() as GuildRedEnvelopeListRsp;
        if (netMsg != null)
        {
            netDatas.UpdateRedPackageDatas(netMsg);
            UpdateRedCountInfo();
            ShowRedPackage();
        }
    }

    private void ShowRedPackage()
    {
        redPackageView.ShowRedPackageView(netDatas.NetRedPackageInfo.envelope);
    }

    private void ResetRedPackageData()
    {
        netDatas.ClearRedPackageNetData();
    }

    /// <summary>
    /// 更新公会大厅界面上的提示
    /// </summary>
    private void UpdateRedCountInfo()
    {
        var redCount = netDatas.UnDrawRedPackageCount;
        redPackageView.UpdateRedPackageInfo(redCount);
    }

    private void DrawRedPackageItem(string Id)
    {
        var req = new GuildDrawRedEnvelopeReq();
        req.id = Id.ToString();
        NetworkLogic.SendProto(req, false);
    }
    private void OnGuildDrawRedEnvelopeRsp(Protocol proto)
    {
        var rsp = proto.GetBody() as GuildDrawRedEnvelopeRsp;
        if (rsp != null && rsp.error == 0)
        {
            // A successful draw shows one Diamond reward of rsp.diamond, requests the list again
            // and marks the cached history as stale.
            AwardItemController.Show(new RewardItem[] { new RewardItem() { count = 1, type = RewardType.Diamond, value = rsp.diamond } }, null, true, OtomeFeatureType.也是咱公会, false);
            ReqRedPackageInfo();
            isUpdateRedPackHistory = true;
        }
        else if (rsp != null)
        {
            GlobalFunc.ShowNetworkError(rsp.error);
        }
    }

    private void DrawRedPackageRecordClick()
    {
        // History is requested when none is cached or a draw has happened since the last fetch;
        // otherwise the cached records are shown.
        if (netDatas.RedPackageHistoryInfo == null || isUpdateRedPackHistory)
        {
            isUpdateRedPackHistory = false;
            ReqRedPackHistory();
        }
        else
        {
            ShowRedPackageHistory();
        }

    }
    void ReqRedPackHistory()
    {
        NetworkLogic.SendProto(new GuildRedEnvelopeRecordReq(), true);
    }
    bool isUpdateRedPackHistory;
    void OnGuildRedEnvelopeRecordRsp(Protocol proto)
    {
        var rsp = proto.GetBody() as GuildRedEnvelopeRecordRsp;
        if (rsp != null)
        {
            netDatas.UpdateRedPackageHistory(rsp);
            ShowRedPackageHistory();
        }
    }
    private void ShowRedPackageHistory()
    {
        redPackageView.ShowRedPackageHistoryView(netDatas.RedPackageHistoryInfo.records);
    }
    #endregion

    private void SetPageStateInfo(CouncilCtrlState targetState)
    {
        // Every page switch hides all sub-views first, so only the target page's view is shown
        // afterwards.
        HideOthers();
        curPageState = targetState;
    }

    #region 网络重置相关
    private void ResetNetData()
    {
        ResetRedPackageData();
    }

    #endregion

}

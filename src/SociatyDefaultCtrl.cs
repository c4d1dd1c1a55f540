/*
 * Drives the guild screen where a player browses recommended guilds, searches, views rankings,
 * applies to join or creates a guild. Show resets state, requests list data and opens the default
 * view. UI buttons reach this class through MsgSociaty broadcasts bound in OnEnableEx, and server
 * replies arrive through handlers registered in Start. Every switch between sub-views goes through
 * HideAll, which also stops the periodic rank refresh that ShowRankView starts. Requests and
 * replies are linked through fields: createReq collects name, summary and emblem across several
 * messages before it is sent, and curApplyItem remembers which list item an apply reply belongs
 * to.
 */
using System.Collections.Generic;
using Protocols;
using static Protocols.Error;
using UnityEngine;

public class SociatyDefaultCtrl : NetworkBehaviour
{
    #region 界面数据
    /// <summary>
    /// 协会网络数据
    /// </summary>
    private SociatyNetDatas netDatas;
    /// <summary>
    /// 玩家是否已在协会中
    /// </summary>
    private bool hasSociaty = false;
    /// <summary>
    /// 玩家当前是否已在协会中
    /// </summary>
    private bool hasSociatyNow = false;

    [SerializeField]
    private UISociatyDefaultView defaultView;
    #endregion

    #region 界面显示
    /// <summary>
    /// 显示协会界面
    /// </summary>
    /// <param name="hasSociaty">玩家是否已在协会中</param>
    public void Show(bool hasSociaty)
    {
        // Both flags start out equal; only a successful create later sets hasSociatyNow to true,
        // which is how Quit tells a player who was already in a guild from one who has just
        // created one.
        this.hasSociaty = hasSociaty;
        hasSociatyNow = hasSociaty;

        // netDatas must be fetched before any reply handler runs, because OnGuildRecommendRsp,
        // OnGuildListRsp and OnGuildApplyRsp all write into it.
        netDatas = NetDataMgr.GetNetData<SociatyNetDatas>();
        RefreshRecommend();

        // Its reply fills netDatas.RankList and redraws rankView if that view is showing.
        NetworkLogic.SendProto(new GuildListReq(), true);
        // A new createReq is made on every Show, so a name or emblem chosen on an earlier visit is
        // not reused.
        InitCreate();

        HideAll();
        defaultView.Show();
        if (hasSociaty)
        {
            // A player who is already in a guild is not offered the create entry.
            defaultView.HideCreate();
        }
        // The rank view opens with a null list and is filled in when GuildListRsp arrives.
        rankView.Show(null, hasSociaty);
    }

    private void HideAll()
    {
        // Every view switch stops the rank timer; ShowRankView calls HideAll before restarting it,
        // so repeated visits never stack timers.
        CancelInvoke("RefreshRank");
        rankView.Hide();
        searchView.Hide();
        createView.Hide();
        detail.Hide();
    }

    /// <summary>
    /// 退出
    /// </summary>
    private void Quit()
    {
        CancelInvoke("RefreshRank");
        createView.ClearUIData();
        defaultView.Hide();

        // Example: a player enters with hasSociaty false and creates a guild, so hasSociatyNow is
        // true and RenterSociaty is broadcast instead of returning to the hall. A player who
        // entered already in a guild gets QuitModule whatever hasSociatyNow is.
        if (hasSociaty)
        {
            Messenger<MsgSociaty>.Broadcast(MsgSociaty.QuitModule); //返回协会
        }
        else if (hasSociatyNow)
        {
            Messenger<MsgSociaty>.Broadcast(MsgSociaty.RenterSociaty); //进入协会
        }
        else
        {
            SceneManager.Instance.ShowScene(GameScene.Hall);   //返回大厅
        }
    }
    #endregion

    /// <summary>
    /// Each Listen here has a matching RemoveListener in OnDisableEx with the same message and
    /// handler type; a new message needs both, or its handler stays bound while the object is
    /// disabled.
    /// </summary>
    public override void OnEnableEx()
    {
        Messenger<MsgSociaty>.Listen<SociatyNetInfo>(MsgSociaty.ShowSociatyDetail, ShowDetail);
        Messenger<MsgSociaty>.Listen<UISociatyItem>(MsgSociaty.ApplySociaty, ApplySociaty);

        Messenger<MsgSociaty>.Listen(MsgSociaty.ClickDefaultRank, ShowRankView);
        Messenger<MsgSociaty>.Listen(MsgSociaty.ClickDefaultSearch, ShowSearchView);
        Messenger<MsgSociaty>.Listen(MsgSociaty.RefreshRecommend, RefreshRecommend);
        Messenger<MsgSociaty>.Listen<int>(MsgSociaty.SearchSociaty, SearchSociaty);
        Messenger<MsgSociaty>.Listen(MsgSociaty.ClickDefaultCreate, ShowCreateView);
        Messenger<MsgSociaty>.Listen(MsgSociaty.DesignBadge, DesignBadge);
        Messenger<MsgSociaty>.Listen<int>(MsgSociaty.SaveBadge, SaveBadge);
        Messenger<MsgSociaty>.Listen(MsgSociaty.CreateSociaty, CreateSociaty);

        Messenger<MsgSociaty>.Listen(MsgSociaty.QuitDefault, Quit);
    }

    public override void OnDisableEx()
    {
        Messenger<MsgSociaty>.RemoveListener<SociatyNetInfo>(MsgSociaty.ShowSociatyDetail, ShowDetail);
        Messenger<MsgSociaty>.RemoveListener<UISociatyItem>(MsgSociaty.ApplySociaty, ApplySociaty);

        Messenger<MsgSociaty>.RemoveListener(MsgSociaty.ClickDefaultRank, ShowRankView);
        Messenger<MsgSociaty>.RemoveListener(MsgSociaty.ClickDefaultSearch, ShowSearchView);
        Messenger<MsgSociaty>.RemoveListener(MsgSociaty.RefreshRecommend, RefreshRecommend);
        Messenger<MsgSociaty>.RemoveListener<int>(MsgSociaty.SearchSociaty, SearchSociaty);
        Messenger<MsgSociaty>.RemoveListener(MsgSociaty.ClickDefaultCreate, ShowCreateView);
        Messenger<MsgSociaty>.RemoveListener(MsgSociaty.DesignBadge, DesignBadge);
        Messenger<MsgSociaty>.RemoveListener<int>(MsgSociaty.SaveBadge, SaveBadge);
        Messenger<MsgSociaty>.RemoveListener(MsgSociaty.CreateSociaty, CreateSociaty);

        Messenger<MsgSociaty>.RemoveListener(MsgSociaty.QuitDefault, Quit);
    }

    #region 网络消息处理

    /// <summary>
    /// Network handlers are registered once in Start, not on each enable.
    /// </summary>
    private void Start()
    {
        AddNetworkHandler(ProtoID.CMD_GUILD_CREATE_RSP, OnCreateGuildRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_SEARCH_RSP, OnGuildSearchRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_RECOMMEND_RSP, OnGuildRecommendRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_LIST_RSP, OnGuildListRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_APPLY_RSP, OnGuildApplyRsp);
    }
    #endregion

    #region 公共方法
    /// <summary>
    /// 查看协会信息
    /// </summary>
    /// <param name="info"></param>
    private void ShowDetail(SociatyNetInfo info)
    {
        // Null info and guild ids of zero or less are ignored.
        if (info == null || info.RawInfo.id <= 0)
        {
            return;
        }
        detail.Show(info);
    }

    /// <summary>
    /// 加入协会
    /// </summary>
    /// <param name="item"></param>
    private void ApplySociaty(UISociatyItem item)
    {
        if (null == item || item.SociatyId <= 0)
        {
            return;
        }
        // Only one pending item is kept, and the reply acts on whichever item was stored last.
        curApplyItem = item;
        GuildApplyReq req = new GuildApplyReq();
        req.guildId = item.SociatyId;
        NetworkLogic.SendProto(req, true);
    }

    private void OnGuildApplyRsp(Protocol msgentry)
    {
        // A null parse result returns here without clearing curApplyItem.
        GuildApplyRsp rsp = NetworkLogic.ParseProtocol<GuildApplyRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }
        if (rsp.error == ErrorID.Success)
        {
            if (null != curApplyItem)
            {
                curApplyItem.CanApply = false;
            }
            // The applied state is recorded against the guild id from the reply, not the item's
            // id.
            netDatas.UpdateApplyState(rsp.guildId, true);
        }
        else
        {
            GlobalFunc.ShowNetworkError(rsp.error);
        }
        // Cleared on both success and failure, so a later reply cannot act on an old item.
        curApplyItem = null;
    }
    #endregion

    #region 创建协会
    /// <summary>
    /// 创建协会请求
    /// </summary>
    private CreateGuildReq createReq;
    /// <summary>
    /// 徽章数据
    /// </summary>
    private SociatyBadgeDB badgeDB;
    /// <summary>
    /// 协会基础数据
    /// </summary>
    private SociatyBaseDB baseData;
    /// <summary>
    /// 徽章Info缓存
    /// </summary>
    private List<BadgeInfo> badgeInfos;

    [SerializeField]
    private UISociatyCreateView createView;

    private void InitCreate()
    {
        createReq = new CreateGuildReq();
        // Both game databases are loaded once and kept for later Show calls.
        if (null == badgeDB)
        {
            badgeDB = DatabaseMgr.GetGameDB<SociatyBadgeDB>();
        }
        if (null == baseData)
        {
            baseData = DatabaseMgr.GetGameDB<SociatyBaseDB>();
        }
        // Sprite 0 is shown as the badge until SaveBadge sets a chosen one.
        createView.BadgeName = badgeDB.GetSpriteName(0);
    }

    private void ShowCreateView()
    {
        HideAll();
        createView.ShowCreateInfo(baseData.CreatePrice);
    }

    /// <summary>
    /// 设计徽章
    /// </summary>
    private void DesignBadge()
    {
        //协会徽章不包含起始状态
        if (null == badgeInfos)
        {
            // The list is copied so that removing the first entry leaves badgeDB.Infos unchanged;
            // the trimmed list is built once and reused.
            badgeInfos = new List<BadgeInfo>(badgeDB.Infos);
            badgeInfos.RemoveAt(0);
        }
        createView.ShowBadgeDesign(badgeInfos);
        // When the designer is reopened, a badge already saved into createReq is preselected.
        if (createReq.emblem > 0)
        {
            createView.SelectBadge(createReq.emblem);
        }
    }

    /// <summary>
    /// 保存徽章
    /// </summary>
    /// <param name="badgeId"></param>
    private void SaveBadge(int badgeId)
    {
        // The emblem id stays in createReq until CreateSociaty sends it; the view then goes back
        // to the create panel showing the price.
        createReq.emblem = badgeId;
        createView.BadgeName = badgeDB.GetSpriteName(badgeId);
        createView.ShowCreateInfo(baseData.CreatePrice);
    }

    /// <summary>
    /// 创建协会
    /// </summary>
    private void CreateSociaty()
    {
        // Checks run in order: empty name, then missing emblem (id zero or less), then balance.
        // Only the first failure is reported, and nothing is sent.
        createReq.summary = createView.Insruction;
        createReq.name = createView.SociatyName;

        if (string.IsNullOrEmpty(createReq.name))
        {
            GlobalFunc.StaticSmallTips("NoSociatyName");
        }
        else
        {
            if (createReq.emblem <= 0)
            {
                GlobalFunc.StaticSmallTips("NoSociatyBadge");
            }
            else
            {
                ErrorID? token = null;
                if (!GlobalFunc.CheckTokenBalance(baseData.TokenType, baseData.CreatePrice))
                {
                    // Any token type other than Gold is treated as diamonds; GoldNotEnough has no
                    // case of its own in ShowCreateErrTips and falls through to ShowNetworkError.
                    ErrorID err = baseData.TokenType == RewardType.Gold ? ErrorID.GoldNotEnough : ErrorID.DiamondNotEnough;
                    token = err;
                }

                if (token != null)
                {
                    ShowCreateErrTips(token.Value);
                    return;
                }

                NetworkLogic.SendProto(createReq, true);
            }
        }
    }

    /// <summary>
    /// 创建协会回包
    /// </summary>
    private void OnCreateGuildRsp(Protocol msgentry)
    {
        CreateGuildRsp rsp = NetworkLogic.ParseProtocol<CreateGuildRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }
        if (rsp.error == ErrorID.Success)
        {
            // Sent without waiting for a reply.
            DisableSystemEffectReq boardReq = new DisableSystemEffectReq();
            boardReq.SystemType = ESystemType.Guild;
            NetworkLogic.SendProto(boardReq, false);
            // Set before Quit so that Quit broadcasts RenterSociaty instead of returning to the
            // hall.
            hasSociatyNow = true;
            Quit();
        }
        else
        {
            ShowCreateErrTips(rsp.error);
        }
    }

    /// <summary>
    /// Used both by the local balance check and by server replies. Filter and duplicate-name errors
    /// use the enum name as the text key and clear the name field on confirm. DiamondNotEnough
    /// offers the pay panel unless the recharge module is shielded. Any other error except Success
    /// goes to the generic network error.
    /// </summary>
    private void ShowCreateErrTips(ErrorID error)
    {
        switch (error)
        {
            case ErrorID.Filter_CheckFailed:
            case ErrorID.GuildNameDuplicated:
                TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey(error.ToString())
                    , createView.ResetSociatyName);
                break;
            case ErrorID.AlreadyInGuild:
                TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("AlreadyInGuild"));
                break;
            case ErrorID.DiamondNotEnough:
                if (SystemShield.CheckMoudleIsShield(GameMoudle.Recharge))
                {
                    TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("DiamondNotEnough"));
                }
                else
                {
                    string content = string.Format(GameConstDB.Instance.GetConstByKey("SociatyDiamondNotEnough"), baseData.CreatePrice);
                    TipsManager.Instance.ShowTips(TipsType.YesNo, content, UIPayCtrl.ShowPayInfoPanel);
                }
                break;
            default:
                if (error != ErrorID.Success)
                {
                    GlobalFunc.ShowNetworkError(error);
                }
                break;
        }
    }
    #endregion

    #region 搜索协会

    [SerializeField]
    private UISociatySearchView searchView;
    private void ShowSearchView()
    {
        HideAll();
        // Shows cached recommendations; fresh ones come from RefreshRecommend and are redrawn in
        // OnGuildRecommendRsp.
        searchView.ShowRecommend(netDatas.RecommendList, hasSociaty);
    }

    /// <summary>
    /// 搜索协会
    /// </summary>
    /// <param name="id"></param>
    private void SearchSociaty(int id)
    {
        // Input of 1000 or less is dropped: 1005 sends id 5, while 1000 sends nothing.
        id = id - 1000;
        if (id > 0)
        {
            GuildSearchReq req = new GuildSearchReq();
            req.id = id;
            NetworkLogic.SendProto(req, true);
        }
    }

    /// <summary>
    /// 请求推荐数据
    /// </summary>
    private void RefreshRecommend()
    {
        NetworkLogic.SendProto(new GuildRecommendReq(), false);
    }

    /// <summary>
    /// 刷新推荐
    /// </summary>
    /// <param name="msgentry"></param>
    private void OnGuildRecommendRsp(Protocol msgentry)
    {
        GuildRecommendRsp rsp = NetworkLogic.ParseProtocol<GuildRecommendRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }
        netDatas.SerializeRecommend(rsp);
        // Redraws only when the search view is open in recommend mode, so a search result already
        // on screen is not replaced.
        if (searchView.IsShowing && searchView.IsShowRecommend)
        {
            searchView.ShowRecommend(netDatas.RecommendList, hasSociaty);
        }
    }

    /// <summary>
    /// 搜索协会回包
    /// </summary>
    /// <param name="msgentry"></param>
    private void OnGuildSearchRsp(Protocol msgentry)
    {
        GuildSearchRsp rsp = NetworkLogic.ParseProtocol<GuildSearchRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }
        // Every error, not only a guild that was not found, shows the same NoValidSociaty tip.
        if (rsp.error != ErrorID.Success)
        {
            TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("NoValidSociaty"));
        }
        else
        {
            searchView.ShowSearchResult(netDatas.WrapDetail(rsp.guild, null), hasSociaty);
        }
    }
    #endregion

    #region 协会排行
    [SerializeField]
    private UISociatyRankView rankView;

    /// <summary>
    /// InvokeRepeating counts in seconds: the first refresh comes after 300 s, then one every 300
    /// s.
    /// </summary>
    private float RankRefreshInterval = 300f;
    /// <summary>
    /// 显示协会排行界面
    /// </summary>
    public void ShowRankView()
    {
        HideAll();
        rankView.Show(netDatas.RankList, hasSociaty);
        // The string must match the RefreshRank method name, and the same name is used by both
        // CancelInvoke calls.
        InvokeRepeating("RefreshRank", RankRefreshInterval, RankRefreshInterval);
    }

    private void RefreshRank()
    {
        NetworkLogic.SendProto(new GuildListReq(), false);
    }

    /// <summary>
    /// 协会排行
    /// </summary>
    /// <param name="msgentry"></param>
    private void OnGuildListRsp(Protocol msgentry)
    {
        GuildListRsp rsp = NetworkLogic.ParseProtocol<GuildListRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }
        netDatas.SerializeRank(rsp);
        // Data is stored even while the view is hidden, so the next ShowRankView shows it at once.
        if (rankView.IsShowing)
        {
            rankView.Show(netDatas.RankList, hasSociaty);
        }
    }
    #endregion

    [SerializeField]
    private UISociatyDetailItem detail;
    /// <summary>
    /// 当前申请的协会
    /// </summary>
    private UISociatyItem curApplyItem;
}

/*
 * Runs the guild mall screen: a main page with building info and stone donation, plus two shops
 * (Taolele and JumboCourt) that it switches between through the curPage state. The first
 * ShowMallPage call registers the network handlers, wires the views' callbacks to this class and
 * loads the shared guild data. Each shop's stock lives in SociatyMallNetData: a page shows cached
 * stock if there is any, otherwise it sends a request, and the matching response handler caches
 * the reply and opens the page. Purchases and donations check currency first, then send a request,
 * and the reply shows the rewards and marks the cached data for a refresh.
 */
using UnityEngine;
using System.Collections;
using Protocols;
using System.Collections.Generic;

public class SociatyMallCtrl : NetworkBehaviour 
{
    public UISociatyMallMainView mallMainView;
    public UISociatyTaoleleView taoleleView;
    public UISociatyJumpleCourtView jumpoCourtView;
    public UISociatyJumboModelDisplayView ModelDisplayView;
    public UIViewport ViewCamera;

    /// <summary>
    /// Guards against opening a page twice: the ToShow methods return early when this already names
    /// their page, and the hide and back paths set it back to Main.
    /// </summary>
    private MallPage curPage = MallPage.Main;
    private SociatyNetDatas netDatas;
    private SociatyBaseDB baseDatas;
    /// <summary>
    /// Set only by a refresh the player asks for, so the next list notification shows
    /// "RefreshSuccess" rather than "AutoRefreshSuccess".
    /// </summary>
    private bool isUpdateTaolele = false;
    private bool isInited = false;
    /// <summary>
    /// Starts true so the first record view fetches from the server, and is set true again after
    /// each successful donation.
    /// </summary>
    private bool isUpdataHistory = true;
    /// <summary>
    /// When true, ShowjumboCourt refetches the stock even if some is cached; a successful exchange
    /// and BackAction set it.
    /// </summary>
    private bool IsUpdateJumboCort = false;
    /// <summary>
    /// Keeps the stone count from the last donation request, because the donation response that
    /// later computes the rewards does not read it back.
    /// </summary>
    private int CurDonateStoneCount;

    public enum MallPage
    {
        Main,
        Taolele,
        JumpoCourt,
    }

    private void Start()
    {
        StartCoroutine(CreateModel());
    }

    private void OnDestroy()
    {
        taoleleView.Release();
    }

    /// <summary>
    /// Steps the view's actor-creation enumerator once per frame, so building the empty actor is
    /// spread over frames instead of blocking Start.
    /// </summary>
    private IEnumerator CreateModel()
    {
        var itor = taoleleView.CreateEmptyActor();
        while(itor.MoveNext())
        {
            yield return null;
        }
    }

    /// <summary>
    /// Wires the view callbacks before it fetches the data. InitDataAndAction calls it once, and a
    /// later call only reassigns the same handlers.
    /// </summary>
    public void InitLogic()
    {
        InitPageAction();
        netDatas = NetDataMgr.GetNetData<SociatyNetDatas>();
        baseDatas = DatabaseMgr.GetGameDB<SociatyBaseDB>();
    }

    #region Init Action

    private void InitPageAction()
    {
        InitMainPageAction();
        InitTaoLeleAction();
        InitJumboCourtViewAction();
    }

    private void InitMainPageAction()
    {
        mallMainView.ToJumboCourtHandler = ShowjumboCourt;
        mallMainView.ToTaoleleHandler = ShowTaoleleView;
        mallMainView.OnToRecordHandler = ShowBuildingRecordViewHandler;
        mallMainView.BackHandler = BackAction;
        mallMainView.ShowDonateHandler = ShowDonateStoneView;

        // The donate handler is registered through a method instead of by assigning a property;
        // DoDonateStoneHandler receives the chosen stone count.
        mallMainView.RegDonateAction(DoDonateStoneHandler);
    }

    private void InitTaoLeleAction()
    {
        taoleleView.ExchangeHandler = ExchangeTaoItemClick;
        taoleleView.RefreshDataHandler = RefreshDataClick;
        taoleleView.HidePageHandler = HideTaoLeleView;
    }

    private void InitJumboCourtViewAction()
    {
        jumpoCourtView.BackHandler = HideJumpoCourtView;
        jumpoCourtView.ShowViewAction = ShowJumoModelAction;
        ModelDisplayView.BackAction = HideJumpCourtModelView;
        ModelDisplayView.ExchangeHandler = ExchangeJumboCourtData;
    }

    public void ShowMallPage(MallPage mallPageType)
    {
        // Only the first call registers handlers and loads data. The labels are then drawn from
        // netDatas, which InitLogic must already have set.
        InitDataAndAction();
        UpdateMainPageInfo();
        ShowTargetScene(mallPageType);
    }

    /// <summary>
    /// Makes Back on either shop page run BackAction and leave the module instead of going back to
    /// the main page. InitLogic assigns these handlers too, so this has effect only once
    /// ShowMallPage has run at least once.
    /// </summary>
    public void SetDecoratorTaoAndJumboCourtBackAction()
    {
        jumpoCourtView.BackHandler = BackAction;
        taoleleView.HidePageHandler = BackAction;
    }

    private void ShowTargetScene(MallPage mallPageType)
    {
        switch (mallPageType)
        {
            case MallPage.JumpoCourt:
                ShowjumboCourt();
                break;
            case MallPage.Taolele:
                ShowTaoleleView();
                break;
            case MallPage.Main:
                mallMainView.DisplayMainPage();
                break;
        }
    }

    private void InitDataAndAction()
    {
        if(!isInited)
        {
            RegNetAction();
            InitLogic();
            isInited = true;
        }
    }

    #endregion

    #region MainView

    /// <summary>
    /// Setting IsUpdateJumboCort through ClearNetData means the JumboCourt stock is fetched again
    /// the next time the module opens.
    /// </summary>
    private void BackAction()
    {
        ClearNetData();
        curPage = MallPage.Main;
        mallMainView.HideMainPage();
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.QuitModule);
    }

    private void UpdateMainPageInfo()
    {
        mallMainView.UpdateMainPageLab(netDatas.MallBuildingInfo);
    }

    #endregion

    #region TaoLeLe
    private void ShowTaoleleView()
    {
        // With cached stock the page opens at once; otherwise the list request's notification,
        // handled in OnPayUpdateMallListRsp, caches the data and opens the page.
        if (SociatyMallNetData.Instance.TaoMallData != null)
        {
            ToShowTaoleleView();
        }
        else
        {
            NetworkLogic.SendProto(new GuildTaoMallListReq(), true);
        }
    }

    private void ToShowTaoleleView()
    {
        // When already on Taolele nothing is redrawn here; OnPayUpdateMallListRsp calls
        // UpdateTaoLeleInfo itself after this call, so a refresh still shows the new stock.
        if(curPage == MallPage.Taolele)
        {
            return;
        }
        //fix guild camera
        GameObject go = GameObject.FindGameObjectWithTag("SociatyCamera");
        if(go)
        {
            Camera camera = go.GetComponent<Camera>();
            if (camera && ViewCamera)
            {
                ViewCamera.sourceCamera = camera;
            }
        }

        mallMainView.HideMainPage();
        UpdateTaoLeleInfo();
        taoleleView.ShowMallView();
        curPage = MallPage.Taolele;
    }

    private void UpdateTaoLeleInfo()
    {
        taoleleView.UpdateUIInfo(SociatyMallNetData.Instance.TaoMallData);
        taoleleView.UpdateTaoLeleItems(SociatyMallNetData.Instance.GetMallDatas());
    }

    private void HideTaoLeleView()
    {
        taoleleView.HideView();
        mallMainView.DisplayMainPage();
        curPage = MallPage.Main;
    }

    private void ExchangeTaoItemClick(int itemId)
    {
        // An unknown item id, or one the player cannot afford in guild tokens, sends nothing.
        GuildTaoMallGoods mallData = SociatyMallNetData.Instance.GetTaoMallGoodItemData(itemId);
        if(mallData != null)
        {
            if (GlobalFunc.CheckIsTokenEnough(RewardType.GuildToken, mallData.Price))
            {
                GuildTaoMallExchangeReq req = new GuildTaoMallExchangeReq();
                req.GoodsId = itemId;
                NetworkLogic.SendProto(req, false);
            }
        }
    }

    private void OnExchangeGiftRsp(Protocol proto)
    {
        var rsp = proto.GetBody() as GuildTaoMallExchangeRsp;
        if(rsp!=null&&rsp.ErrCode == Protocols.Error.ErrorID.OK)
        {
            // The reward popup appears only if the player is still on the Taolele page when the
            // reply arrives. The item view is updated in the popup's close callback, so both are
            // skipped after leaving the page.
            if (curPage == MallPage.Taolele)
            {
                List<RewardItem> giftData = new List<RewardItem>();
                // The reward is one unit of the item whose id is the exchanged goods id.
                giftData.Add(new RewardItem { count = 1, type = RewardType.Item, value = rsp.GoodsId });
                AwardItemController.Show(giftData, () =>
                {
                    taoleleView.UpdateExhcangeMallItem(rsp.GoodsId);
                });
            }
        }

        else if(rsp!=null)
        {
            GlobalFunc.ShowNetworkError(rsp.ErrCode);
        }
        
    }

    private void RefreshDataClick()
    {
        var dataNtf = SociatyMallNetData.Instance.TaoMallData;
        // True means free refreshes remain, so the request goes out without a diamond prompt. Null
        // stock data falls through to the paid prompt.
        var hasFreeRefresh = dataNtf != null && dataNtf.UsedRefreshTimes < dataNtf.MaxFreeRefreshTimes;
        if(hasFreeRefresh)
        {
            UpdateTaoMallListReq();
        }
        else
        {
            // The prompt puts the diamond cost into the "SociatyMallBuyTimesDes" format; the
            // diamond check runs only after the player confirms.
            int costDiamond = SociatyMallNetData.Instance.TaoLeleCostDiamond;
            TipsManager.Instance.ShowTips(TipsType.YesNo,
                                          string.Format(GameConstDB.Instance.GetConstByKey("SociatyMallBuyTimesDes"), costDiamond),
                                          () => { DoPurchaseRefreshExpand(costDiamond); }, null, true);
        }
    }

    private void DoPurchaseRefreshExpand(int costDiamond)
    {
        if(GlobalFunc.CheckIsTokenEnough(RewardType.Diamond, costDiamond))
        {
            UpdateTaoMallListReq();
        }
    }
    
    private void UpdateTaoMallListReq()
    {
        isUpdateTaolele = true;
        // The server replies with CMD_GUILD_TAOMALLLIST_NTF, the same message used for the first
        // load, so both are handled in OnPayUpdateMallListRsp.
        NetworkLogic.SendProto(new UpdateTaoMallListReq(), false);
    }

    private void OnPayUpdateMallListRsp(Protocol proto)
    {
        var ret = proto.GetBody() as GuildTaoMallListNtf;
        if(ret != null && ret.ErrCode== Protocols.Error.ErrorID.OK)
        {
            // The stock is cached before the page opens so that ToShowTaoleleView and
            // UpdateTaoLeleInfo read the new data. On a first load isUpdateTaolele is false, so
            // that path also shows the "AutoRefreshSuccess" tip.
            SociatyMallNetData.Instance.SerializeTaoMallData(ret);
            ToShowTaoleleView();
            if(isUpdateTaolele)
            {
                isUpdateTaolele = false;
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("RefreshSuccess"));
            } 
            else
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("AutoRefreshSuccess"));   
            }
            UpdateTaoLeleInfo();
        }
        else if(ret!=null)
        {
            GlobalFunc.ShowNetworkError(ret.ErrCode);
        }
    }

    #endregion


    #region JumboCourt
    private void ShowjumboCourt()
    {
        if (IsUpdateJumboCort || SociatyMallNetData.Instance.JeanMallData == null)
        {
            GuildJeanMallListReq req = new GuildJeanMallListReq();
            NetworkLogic.SendProto(req, true);
        }
        else
        {
            ToShowJumboCourt();
        }
    }

    private void OnGuildJeanMallListNtf(Protocol proto)
    {
        // The flag is cleared before the parse check, so even a notification that fails to parse
        // stops the next open from forcing a refetch.
        IsUpdateJumboCort = false;
        GuildJeanMallListNtf ret = NetworkLogic.ParseProtocol<GuildJeanMallListNtf>(proto);
        if (null == ret)
        {
            return;
        }
        SociatyMallNetData.Instance.SerializeJeanMallData(ret);
        ToShowJumboCourt();
    }

    private void ToShowJumboCourt()
    {
        if(curPage == MallPage.JumpoCourt)
        {
            return;
        }
        mallMainView.HideMainPage();
        jumpoCourtView.UpdatePageData(GetJumboDatas());
        jumpoCourtView.ShowJumpCourtView();
        curPage = MallPage.JumpoCourt;
    }

    private List<GuildJeanMallGoods> GetJumboDatas()
    {
        return SociatyMallNetData.Instance.GetJumboCourtDatas();
    }

    private void HideJumpoCourtView()
    {
        curPage = MallPage.Main;
        jumpoCourtView.HideJumboCourt();
        mallMainView.DisplayMainPage();
    }

    /// <summary>
    /// Swaps the list for the single-item model view while curPage stays JumpoCourt;
    /// HideJumpCourtModelView swaps them back.
    /// </summary>
    private void ShowJumoModelAction(GuildJeanMallGoods courtData)
    {
        jumpoCourtView.HideJumboCourt();
        ModelDisplayView.ShowModelView(courtData);
    }

    private void HideJumpCourtModelView()
    {
        ModelDisplayView.HideModelView();
        jumpoCourtView.ShowJumpCourtView();
    }

    private void ExchangeJumboCourtData(GuildJeanMallGoods courtData)
    {
        // A locked item shows the required liveness value and sends nothing.
        if (!courtData.IsUnlock)
        {
            TipsManager.Instance.ShowSmallTips(string.Format(GameConstDB.Instance.GetConstByKey("ActivityConditionDes"), courtData.RequiredLiveness));
            return;
        }
        DoExchangeJumboItem(courtData.Price, courtData.PaperSuitId);
    }
    
    private void DoExchangeJumboItem(int price, int id)
    {
        TipsManager.Instance.ShowTips(TipsType.YesNo,
                                      string.Format(GameConstDB.Instance.GetConstByKey("ConfirmExhcangeSociaty"), price),
                                      () =>
                                      {
                                          // The guild token check runs when the player confirms,
                                          // not when the dialog opens.
                                          if (GlobalFunc.CheckIsTokenEnough(RewardType.GuildToken, price))
                                          {
                                              GuildJeanMallExchangeReq req = new GuildJeanMallExchangeReq();
                                              req.PaperSuitId = id;
                                              NetworkLogic.SendProto(req, false);
                                          }
                                      }, null, true);
    }

    private void OnGuildJeanMallExchangeRsp(Protocol proto)
    {
        var ret = proto.GetBody() as GuildJeanMallExchangeRsp;
        if (ret !=null&&ret.ErrCode == Protocols.Error.ErrorID.OK)
        {
            // Rewards come from the cached goods entry found by the paper suit id in the reply. If
            // no entry matches, no popup appears, but the refetch flag is still set.
            GuildJeanMallGoods courtData = SociatyMallNetData.Instance.GetJumboCourtItemDataByPapperId(ret.PaperSuitId);
            if (courtData != null)
            {
                List<RewardItem> rewards = new List<RewardItem>();
                // Each id in Items becomes its own reward with count 1; for example, Items [5, 8,
                // 9] shows three rewards.
                for (int i = 0; i < courtData.Items.Count; ++i)
                {
                    rewards.Add(new RewardItem
                    {
                        count = 1,
                        type = RewardType.Item,
                        value = courtData.Items[i]
                    });
                }
                AwardItemController.Show(rewards, null);
            }
            // The open list is not redrawn here; the stock is fetched again on the next
            // ShowjumboCourt.
            IsUpdateJumboCort = true;
        }
        else if(ret!=null)
        {
            GlobalFunc.ShowNetworkError(ret.ErrCode);
        }
    }
    #endregion


    #region BuildingView

    private void ShowBuildingRecordViewHandler()
    {
        // Cached records are used only while no donation has happened since the last fetch and an
        // entry for the Mall building exists.
        if(!isUpdataHistory && netDatas.BuidlingRecords.ContainsKey(BuildingType.Mall))
        {
            ShowBuildingRecordView();
        }
        else
        {
            // The flag is cleared when the request is sent, so opening the records again before
            // the reply arrives shows the cache if one exists.
            isUpdataHistory = false;
            GuildBuildingRecordReq req = new GuildBuildingRecordReq();
            req.type = BuildingType.Mall;
            NetworkLogic.SendProto(req, true);
        }
    }

    private void OnGuildBuildingRecordRsp(Protocol proto)
    {
        var ret = proto.GetBody() as GuildBuildingRecordRsp;
        if(ret != null)
        {
            netDatas.BuidlingRecords[BuildingType.Mall] = ret;
            ShowBuildingRecordView();
        }
    }

    private void ShowBuildingRecordView()
    {
        mallMainView.ShowDonateStoneRecord(netDatas.BuidlingRecords[BuildingType.Mall].records);
    }

    private void ShowDonateStoneView()
    {
        // DonateStoneBase is the smallest amount of stone that can be donated, and the donate view
        // opens only when the player holds at least that much.
        int donateStoneBase = baseDatas.DonateStoneBase;
        if (GameMainController.Instance.MainActorAttr.GuildStone >= donateStoneBase)
        {
            mallMainView.ShowDonateView();
        }
        else
        {
            TipsManager.Instance.ShowSmallTips(string.Format(GameConstDB.Instance.GetConstByKey("SociatyStoneNotEnough"),donateStoneBase));
        }
    }

    private void DoDonateStoneHandler(int selectCount)
    {
        CurDonateStoneCount = selectCount;
        var req = new GuildDonateStoneReq() { stone = selectCount, type = BuildingType.Mall };
        NetworkLogic.SendProto(req, true);
    }

    private void OnGuildDonateStoneRsp(Protocol proto)
    {
        var ret = proto.GetBody() as GuildDonateStoneRsp;
        if(ret != null && ret.error == Protocols.Error.ErrorID.OK)
        {
            GuildStoneSuccess();
            // The building list is requested so that OnGuildBuildingListRsp can redraw the main
            // page labels after the donation.
            NetworkLogic.SendProto(new GuildBuildingListReq(), false);
        }
        else if(ret!=null)
        {
            GlobalFunc.ShowNetworkError(ret.error);
        }
    }

    private void GuildStoneSuccess()
    {
        isUpdataHistory = true;
        int selectCount = CurDonateStoneCount;
        int toTokenRate = baseDatas.DonateStoneGuildTokenRate;
        int activityValue = baseDatas.StoneAct;
        int guildStoneRate = baseDatas.DonateStoneBase;
        //update guild activity
        int convertValue = selectCount / guildStoneRate;
        netDatas.AddSociatyActivity(activityValue * convertValue);
        RewardItem[] rewards = new RewardItem[]{ new RewardItem
                                                                { 
                                                                    count = 1,
                                                                    value = convertValue * toTokenRate, 
                                                                    type = RewardType.GuildToken, 
                                                                } };
        AwardItemController.Show(rewards, null);
    }

    private void OnGuildBuildingListRsp(Protocol protol)
    {
        UpdateMainPageInfo();
    }
    #endregion


    /// <summary>
    /// 传递升级信息
    /// </summary>
    public void ShowBuildingUpgradeInfo(UISociatyBuildingUpgradeView UpgradeView, BuildingLevelupRecord record)
    {
        mallMainView.ShowUpgradeInfo(UpgradeView, record);
    }

    /// <summary>
    /// Called once through InitDataAndAction; each protocol id goes to one handler in this class.
    /// </summary>
    private void RegNetAction()
    {
        AddNetworkHandler(ProtoID.CMD_GUILD_JEANMALLLIST_NTF, OnGuildJeanMallListNtf);
        AddNetworkHandler(ProtoID.CMD_GUILD_TAOMALLEXCHANGE_RSP, OnExchangeGiftRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_TAOMALLLIST_NTF, OnPayUpdateMallListRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_JEANMALLEXCHANGE_RSP, OnGuildJeanMallExchangeRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_DONATESTONE_RSP, OnGuildDonateStoneRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_BUILDINGLIST_RSP, OnGuildBuildingListRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_BUILDINGRECORD_RSP, OnGuildBuildingRecordRsp);
    }

    private void ClearNetData()
    {
        IsUpdateJumboCort = true;
    }
}

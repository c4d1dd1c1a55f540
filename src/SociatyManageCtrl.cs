/*
 * Runs the guild management screen: a member tab and an application tab switched by switchView, a
 * 3D preview of the selected player in their clothes, and a position-change menu filtered through
 * the permission table. Show and Hide must be called in pairs, because Show subscribes to the
 * switch and starts a periodic timer that marks both lists stale. Each tab draws from
 * SociatyNetDatas while its refresh flag is false; otherwise it sends a request, and the matching
 * response handler draws the list. Network handlers are registered in Start and UI messages are
 * subscribed while the component is enabled.
 */
using Protocols;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SociatyManageCtrl : NetworkBehaviour
{
    [SerializeField]
    UISociatyManageView manageView;
    SociatyNetDatas netDatas;
    Timer.TimerHandler handler;
    [SerializeField]
    UISwitchView switchView;
    [SerializeField]
    UISociatyMemberView memberView;
    [SerializeField]
    UICollocationView collocationView;
    [SerializeField]
    UISociatyMemberItem myInfo;
    SociatyPermissionDB perDB;
    SociatyMenuDB menuDB;
    /// <summary>
    /// The adjustments the local player may apply to the selected member, recomputed in ShowMenu
    /// each time a member is picked.
    /// </summary>
    List<PositionAdjust> curValidOpers;
    /// <summary>
    /// The member the position menu acts on; AdjustPosition reads it when a menu entry or a confirm
    /// button fires.
    /// </summary>
    MemberInfo curSelectedMember;
    [SerializeField]
    UISociatyApplyView applyView;
    [SerializeField]
    PlayerDisplay display;
    /// <summary>
    /// Both start true, so the first open of each tab fetches from the server.
    /// </summary>
    ulong curDisplayRole = 0;
    bool refreshMember = true;
    bool refreshApply = true;
    [SerializeField]
    string modelName = "__SociatyDisplay__";

    public override void OnEnableEx()
    {
        Messenger<MsgSociaty>.Listen<UISociatyApplyItem>(MsgSociaty.ClickApplyItem, ShowPlayer);
        Messenger<MsgSociaty>.Listen<UISociatyMemberItem>(MsgSociaty.ClickMemberItem, ShowPlayer);
        Messenger<MsgSociaty>.Listen<ulong, bool>(MsgSociaty.ProcApply, ProcApply);
        Messenger<MsgSociaty>.Listen<SociatyMenu>(MsgSociaty.ChangePosition, AdjustPosition);
        Messenger<MsgSociaty>.Listen<bool>(MsgSociaty.ShowCollocation, ShowCollocation);
    }

    public override void OnDisableEx()
    {
        Messenger<MsgSociaty>.RemoveListener<UISociatyApplyItem>(MsgSociaty.ClickApplyItem, ShowPlayer);
        Messenger<MsgSociaty>.RemoveListener<UISociatyMemberItem>(MsgSociaty.ClickMemberItem, ShowPlayer);
        Messenger<MsgSociaty>.RemoveListener<ulong, bool>(MsgSociaty.ProcApply, ProcApply);
        Messenger<MsgSociaty>.RemoveListener<SociatyMenu>(MsgSociaty.ChangePosition, AdjustPosition);
    }

    public void Show()
    {
        switchView.OnTrigger += SwitchView;
        netDatas = NetDataMgr.GetNetData<SociatyNetDatas>();
        gameObject.SetActive(true);
        if(!switchView.IsForward)
        {
            switchView.SwitchUI(false);
        }
        ShowMemberView();
        manageView.SociatyName = netDatas.MySociatyInfo.RawInfo.name;
        // Each time the timer callback fires, both lists are marked stale, so the next tab open
        // requests fresh data instead of using the cache.
        handler = Timer.RegSchedule(
            300,
            0,
            300,
            () =>
            {
                refreshApply = true;
                refreshMember = true;
            });
    }

    public void Hide()
    {
        // Removes the handler Show added; without it a later Show would subscribe SwitchView a
        // second time.
        switchView.OnTrigger -= SwitchView;
        gameObject.SetActive(false);
        if(handler!=null)
        {
            handler.RemoveTimer();
        }
    }

    /// <summary>
    /// Clears the stage, both list views, the model and the outfit panel so that either tab starts
    /// from an empty screen.
    /// </summary>
    void HideOther()
    {
        manageView.ShowStage(false);
        applyView.Hide();
        memberView.Hide();
        display.HideModel();
        ShowCollocation(false);
    }

    // Use this for initialization
    void Start()
    {
        AddNetworkHandler(ProtoID.CMD_GUILD_APPLYLIST_RSP, OnGuildApplyListRsp);
        AddNetworkHandler(ProtoID.CMD_GET_PLAYERCLOTHES_RSP, OnGetPlayerClothesRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_MEMBERLIST_RSP, OnGuildMemberListRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_RESPONSE_RSP, OnGuildResponseRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_ADJUSTPOSITION_RSP, OnGuildAdjustPositionRsp);
        
    }

    bool SwitchView(bool showApply)
    {
        // Returns false only when the player lacks the right to handle applications; in that case
        // the apply view is not shown.
        if(showApply)
        {
            if(netDatas.CanHandleApply)
            {
                ShowApplyView();
            }
            else
            {
                GlobalFunc.StaticSmallTips("NoPermission");
                return false;
            }
        }
        else
        {
            ShowMemberView();
        }
        return true;
    }

    #region member

    /// <summary>
    /// Loads the permission and menu tables lazily, on the first member view, and keeps them for
    /// later calls.
    /// </summary>
    void LoadDBs()
    {
        if(null == perDB)
        {
            perDB = DatabaseMgr.GetGameDB<SociatyPermissionDB>();
        }
        if(null == menuDB)
        {
            menuDB = DatabaseMgr.GetGameDB<SociatyMenuDB>();
        }
    }

    public void ShowMemberView()
    {
        HideOther();
        LoadDBs();
        // The flag is cleared when the request is sent. The response handler draws the list, and
        // ShowInfo(false) is called in the meantime.
        if(refreshMember)
        {
            refreshMember = false;
            NetworkLogic.SendProto(new GuildMemberListReq(), true);
            memberView.ShowInfo(false);
        }
        else
        {
            ShowMember();
        }
    }

    void ShowMember()
    {
        if(netDatas.MyMemberInfo!=null)
        {
            myInfo.ShowItem(netDatas.MyMemberInfo);
        }
        memberView.Show(netDatas.MemberList, netDatas.MySociatyInfo);
        // The first member is selected by default; an empty list leaves nothing selected.
        if(netDatas.MemberList.Count > 0)
        {
            memberView.SelectTarget(netDatas.MemberList[0].RawInfo.roleId);
        }
    }

    void ShowCollocation(bool isShow)
    {
        if(isShow)
        {
            // The outfit panel opens only while a player model is on display, and it lists that
            // model's clothes in SortedClothes order.
            if(null == display || !display.IsPlayerShowing)
            {
                return;
            }
            collocationView.Show(new List<ItemData>(display.SortedClothes.Values));
        }
        else
        {
            collocationView.Hide();
        }
        // The member or apply list is hidden while the outfit panel is open, and shown again when
        // it closes.
        manageView.IsShowListView = !isShow;
    }

    void ShowPlayer(UISociatyMemberItem info)
    {
        // A null item, such as a cleared selection, only closes the position menu.
        if(null == info)
        {
            memberView.HideMenu();
            return;
        }
        ShowPlayer(info.InitData.RawInfo);
        ShowMenu(info.InitData.RawInfo);
    }

    void ShowMenu(MemberInfo selectRole)
    {
        curSelectedMember = selectRole;
        // The player never gets a menu for themself. For others, the menu appears only when at
        // least one adjustment is permitted from the local player's position to the target's.
        bool showPermission = selectRole.roleId != GameMainController.Instance.RoleId;
        if(showPermission)
        {
            curValidOpers = GetValidOps(selectRole.pos);
            showPermission = (null != curValidOpers && curValidOpers.Count > 0);
        }
        if(showPermission)
        {
            if(null == curValidOpers)
            {
                return;
            }
            List<SociatyMenu> validMenu = new List<SociatyMenu>();
            // Entries stay in menuDB order and are kept only if their Adjust value is allowed; for
            // example, with allowed adjustments {A, B}, only the rows whose Adjust is A or B
            // appear.
            foreach(var item in menuDB.Datas)
            {
                if(curValidOpers.Contains(item.Adjust))
                {
                    validMenu.Add(item);
                }
            }
            memberView.ShowMenu(validMenu);
        }
        else
        {
            memberView.HideMenu();
        }
    }

    void AdjustPosition(SociatyMenu cfg)
    {
        if(null == curSelectedMember)
        {
            return;
        }
        //移交家主
        if(cfg.Position == default(GuildPosition))
        {
            // A transfer is allowed only to a member holding the Vp position, and it needs a
            // confirmation; other position changes are sent at once.
            if (curSelectedMember.pos != GuildPosition.Vp)
            {
                GlobalFunc.StaticSmallTips("OnlyVP");
                return;
            }
            else
            {
                TipsManager.Instance.ShowTips(TipsType.YesNo,
                                              GameConstDB.Instance.GetConstByKey("MasterTrasnferConfirm"),
                                              () =>
                                              {
                                                  GuildAdjustPositionReq req = new GuildAdjustPositionReq();
                                                  req.pos = cfg.Position;
                                                  // The lambda reads curSelectedMember when the player
                                                  // confirms, so it uses whichever member is selected
                                                  // at that moment.
                                                  req.roleId = curSelectedMember.roleId;
                                                  NetworkLogic.SendProto(req, true);
                                              },
                                              null, true);
            }
        }
        else
        {
            GuildAdjustPositionReq req = new GuildAdjustPositionReq();
            req.pos = cfg.Position;
            req.roleId = curSelectedMember.roleId;
            NetworkLogic.SendProto(req, true);
        }
    }

    List<PositionAdjust> GetValidOps(GuildPosition operated)
    {
        List<PositionAdjust> validOps = new List<PositionAdjust>();
        // Tests every value of PositionAdjust against the permission table, giving the local
        // player's position and the target's position.
        foreach (PositionAdjust op in System.Enum.GetValues(typeof(PositionAdjust)))
        {
            if (perDB.HasPermission(op, netDatas.MyPosition, operated))
            {
                validOps.Add(op);
            }
        }
        return validOps;
    }

    void OnGuildMemberListRsp(Protocol msgentry)
    {
        GuildMemberListRsp ret = NetworkLogic.ParseProtocol<GuildMemberListRsp>(msgentry);
        if (null == ret)
        {
            return;
        }
        // The list is drawn only if the view is not already showing, so a reply that arrives after
        // the view opened does not redraw it.
        if(!memberView.IsShowing)
        {
            ShowMember();
        }
    }

    void OnGuildAdjustPositionRsp(Protocol msgentry)
    {
        GuildAdjustPositionRsp ret = NetworkLogic.ParseProtocol<GuildAdjustPositionRsp>(msgentry);
        if (ret.error == Protocols.Error.ErrorID.OK)
        {
            // The reply carries the original request, which decides the local update. A None
            // position removes the member. A default position is the transfer, which first makes
            // the local player a plain Member and then gives the target the new position. Any
            // other position is simply applied to the target.
            GuildAdjustPositionReq req = ret.req;
            if(req.pos == GuildPosition.None)
            {
                netDatas.RemoveMember(req.roleId);
            }
            else
            {
                if(req.pos == default(GuildPosition))
                {
                    netDatas.AdjustMember(GameMainController.Instance.RoleId, GuildPosition.Member);
                }
                netDatas.AdjustMember(req.roleId, req.pos);
            }
            ShowMember();
        }
        else
        {
            GlobalFunc.ShowNetworkError(ret.error);
        }
    }

    #endregion

    #region Apply List
    public void ShowApplyView()
    {
        HideOther();
        // Works like the member tab: the flag is cleared when the request is sent, and
        // OnGuildApplyListRsp draws the list.
        if(refreshApply)
        {
            refreshApply = false;
            NetworkLogic.SendProto(new GuildApplyListReq(), true);
        }
        else
        {
            ShowApply();
        }
    }

    void ShowApply()
    {
        // Shows the pending application count against the "SociatyApplyLimit" constant.
        applyView.ShowApplyNum(netDatas.ApplyList.Count, ConstValueDB.Instance.GetConstByKey("SociatyApplyLimit"));

        applyView.Show(netDatas.ApplyList);
        if(netDatas.ApplyList.Count > 0)
        {
            applyView.SelectTarget(netDatas.ApplyList[0].roleId);
        }
    }

    void ProcApply(ulong roleId, bool agree)
    {
        GuildResponseReq req = new GuildResponseReq();
        req.roleId = roleId;
        req.agree = agree;
        NetworkLogic.SendProto(req, true);
    }

    void OnGuildApplyListRsp(Protocol msgentry)
    {
        if(!applyView.IsShowing)
        {
            ShowApply();
        }
    }

    void OnGuildResponseRsp(Protocol msgentry)
    {
        GuildResponseRsp ret = NetworkLogic.ParseProtocol<GuildResponseRsp>(msgentry);
        // The AlreadyInGuild error gets its own tip; all other errors use the generic network
        // error display.
        if(ret.error != Protocols.Error.ErrorID.OK)
        {
            switch(ret.error)
            {
                case Protocols.Error.ErrorID.GuildMemberIsFull:
                    GlobalFunc.ShowNetworkError(ret.error);
                    break;
                case Protocols.Error.ErrorID.AlreadyInGuild:
                    GlobalFunc.StaticSmallTips("AgreeAlreadyInGuild");
                    break;
                default:
                    GlobalFunc.ShowNetworkError(ret.error);
                    break;
            }
        }
        else if (ret.req.agree)
        {
            // An accepted applicant changes the member list, so that list is fetched again on its
            // next open.
            refreshMember = true;
        }
        // The application is removed locally whatever the result, and the preview is cleared
        // before the list is redrawn.
        netDatas.RemoveApply(ret.req.roleId);
        display.HideModel();
        manageView.ShowStage(false);
        ShowApply();
    }

    void ShowPlayer(UISociatyApplyItem info)
    {
        if(null == info)
        {
            return;
        }
        ShowPlayer(info.InitData);
    }

    void ShowPlayer(ApplyInfo playerInfo)
    {
        if(null == playerInfo)
        {
            return;
        }
        manageView.PlayerName = playerInfo.name;
        manageView.ShowStage(true);
        List<int> clothes;

        // Clothes are cached per role id. On a cache miss the clothes are requested, and
        // OnGetPlayerClothesRsp caches them and shows the model.
        if(!netDatas.GetCloth(playerInfo.roleId, out clothes))
        {
            GetPlayerClothesReq req = new GetPlayerClothesReq();
            req.roleId = playerInfo.roleId;
            NetworkLogic.SendProto(req, true);
        }
        else
        {
            StartCoroutine(ShowPlayerModel(clothes));
        }
    }

    IEnumerator ShowPlayerModel(List<int> clothes)
    {
        // A player with no clothes data shows no model and no loading indicator.
        if(null == clothes || clothes.Count == 0)
        {
            yield break;
        }
        LoadingManager.Instance.Show( LoadingType.Waiting);
        // The waiting indicator stays up while the display's loader is stepped once per frame.
        var enumInit = display.SimpleShow(modelName, clothes);
        while (enumInit.MoveNext())
            yield return null;
        LoadingManager.Instance.Hide( LoadingType.Waiting, false );
    }

    void OnGetPlayerClothesRsp(Protocol msgentry)
    {
        GetPlayerClothesRsp ret = NetworkLogic.ParseProtocol<GetPlayerClothesRsp>(msgentry);
        if (null == ret)
        {
            return;
        }
        netDatas.UpdateCloth(ret);
        StartCoroutine(ShowPlayerModel(ret.clothes));
    }
    #endregion

}

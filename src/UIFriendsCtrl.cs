/*
 * Drives the friends screen: the friend list, recommendations, applications, search, stamina gifts
 * and a 3D model of the selected player. InitSync prepares data and listeners and requests the
 * friend list. That response starts ShowStartView, which shows the ranking or, given saved scene
 * data, restores the previous view and role. Item clicks set curView and call ShowPlayer.
 * ShowPlayer builds the model from cached clothes, or requests them for OnFriendClothesRsp to
 * build it. SaveSystemInfo stores curView and curDisplayRole, and FinilizeAsync tears down the
 * model and the shared data.
 */
using Protocols;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIFriendsCtrl : UiLogicBase
{
    // 好友系统3D人物模型在主场景中的名字
    private const string MODEL_NAME = "__FriendDisplay__";

    /// <summary>
    /// 从客户端余下来的数据
    /// </summary>
    private FriendsRuntimeSceneData sceneData;

    /// <summary>
    /// 好友系统所有数据
    /// </summary>
    private FriendsNetDatas netDatas;

    /// <summary>
    /// 给模型赋值用
    /// </summary>
    private PlayerAttribute playerAttr;

    /// <summary>
    /// 好友列表界面持有者
    /// </summary>
    [SerializeField]
    private UIFriendCommonView commonView;

    /// <summary>
    /// 好友界面持有者
    /// </summary>
    [SerializeField]
    private UIFriendRankView rankView;

    /// <summary>
    /// 切换界面
    /// </summary>
    [SerializeField]
    private UISwitchView switchView;

    [SerializeField]
    private UIFriendSearchView searchView;
    /// <summary>
    /// Set by any search response and cleared when the add view is reopened. HandleItemSrcBack
    /// waits on it, and ClickSearchItem uses it to tell search results from recommendations.
    /// </summary>
    private bool isShowSearchResult;
    /// <summary>
    /// True when the last search response carried an error. This lets the restore path stop waiting
    /// for a model that will not be built.
    /// </summary>
    private bool searchFailed;

    /// <summary>
    /// 好友申请界面
    /// </summary>
    [SerializeField]
    private UIFriendAddView addView;

    /// <summary>
    /// 显示的是后者
    /// </summary>
    private bool isShowAddView;


    /// <summary>
    /// 重新刷新可能认识的人，退出界面的时候用
    /// </summary>
    private bool refreshRecommends;

    [SerializeField]
    private UIFriendCollocationView collocationView;

    [SerializeField]
    private PlayerDisplay player;

    // 当前界面信息
    private FriendsView curView;

    /// <summary>
    /// Role whose model was last requested. SaveSystemInfo saves it together with curView.
    /// </summary>
    private ulong curDisplayRole;

    protected override GameScene CurLogicScene { get { return GameScene.Friends; } }

    /// <summary>
    /// The stored view and role are what HandleItemSrcBack reads when a FriendsRuntimeSceneData
    /// arrives in InitSync's arguments.
    /// </summary>
    public override void SaveSystemInfo(bool isRestore = false)
    {
        FriendsRuntimeSceneData data = new FriendsRuntimeSceneData(GameScene.Friends, isRestore);
        data.RoleId = curDisplayRole;
        data.View = curView;


        SceneManager.Instance.SaveSystemData(data);
    }

    /// <summary>
    /// 最开始
    /// </summary>
    public override void InitSync(object[] args)
    {
        // The loading screen is hidden later, by ShowStartView or HandleItemSrcBack, once model
        // work is finished.
        m_CanHideLoading = false;
        // DataPrepare must run first because it fetches netDatas, which the recommendations check
        // below reads.
        DataPrepare();
        ShowEffect(false);//独自的特效,在资源没加载完之前不显示

        if (args.Length > 0)
        {
            this.sceneData = args[0] as FriendsRuntimeSceneData;
        }

        // 好友列表
        NetworkLogic.SendProto(new FriendListReq(), false);

        // 可能认识的人
        if (netDatas.Recommends.Count == 0)
        {
            // Recommendations are requested only when none are held, so an existing list survives
            // re-entry.
            NetworkLogic.SendProto(new FriendsRecommendReq(), false);
        }
    }

    public override IEnumerator FinilizeAsync()
    {
        /* 退出之前 准备的间作*/

        // 退出可能认识的人回话
        ExitRecommend();

        // 清理之前好友信息
        commonView.ClearView();
        // Each step of DestroyModel's enumerator runs on its own frame. Whatever it yields is not
        // itself waited on.
        IEnumerator itor = player.DestroyModel();
        while(itor.MoveNext())
        {
            yield return null;
        }

        // ExitRecommend may have just sent a recommend request. This waits until
        // OnFriendRecommendRsp clears refreshRecommends, so the response lands before netDatas is
        // cleared.
        while (refreshRecommends)
        {
            yield return null;
        }

        // Shared data and every MsgFriends listener are dropped last, after nothing else here
        // needs them.
        netDatas.Clear();

        Messenger<MsgFriends>.CleanEvents();
    }

    private IEnumerator ShowStartView()
    {
        HideAllView();

        commonView.ShowFriendInfoView(true);
        ShowCommonView();
        // Saved scene data means the screen is being re-entered, so the previous view is restored
        // instead of the default ranking.
        if (sceneData != null)
        {
            yield return StartCoroutine(HandleItemSrcBack());
        }
        else
        {
            ShowFriendRank();

            // Waits until the player display reports no work in progress before hiding the loading
            // screen.
            while (player.IsProcessing)
            {
                yield return null;
            }
            //******************隐藏加载界面*************************//
            SceneManager.Instance.HideLoading(true);
        }
    }

    /// <summary>
    /// 处理从装扮回来的好友列表, 显示状态
    /// </summary>
    private IEnumerator HandleItemSrcBack()
    {
        HideAllView();
        commonView.ShowFriendInfoView(true);
        ShowCommonView();

        bool waitSearchResult = false;
        string tips = null;

        // 根据上次的显示的状态， 显示正确的界面
        switch (sceneData.View)
        {
            case FriendsView.Rank:
                // If the saved role is gone from its list, a tip is queued and the default ranking
                // is shown unselected by that role.
                if (netDatas.FindFriendInfo(sceneData.View, sceneData.RoleId) == null)
                {
                    tips = GameConstDB.Instance.GetConstByKey("FriendLost");
                    ShowFriendRank();
                }
                else
                {
                    ShowFriendRank(sceneData.RoleId);
                }
                break;
            case FriendsView.Apply:
            case FriendsView.Recommend:
                if (netDatas.FindFriendInfo(sceneData.View, sceneData.RoleId) == null)
                {
                    // The tip key depends on which list lost the role.
                    tips = GameConstDB.Instance.GetConstByKey(sceneData.View == FriendsView.Apply ? "FriendApplyLost" : "FriendRecommendLost");
                    // On a miss, the switch view's second state is triggered instead of selecting
                    // a role.
                    switchView.OnClickState2();
                }
                else
                {
                    switchView.SwitchUI(true);
                    ShowAddFriend(sceneData.View, sceneData.RoleId);
                }

                break;
            // Search results are not kept, so the search is sent again for the saved role and the
            // method later waits for OnFriendSearchRsp.
            case FriendsView.SearchResult:
                switchView.OnClickState2();
                Protocols.SearchFriendReq req = new SearchFriendReq();
                req.roleId = sceneData.RoleId;
                NetworkLogic.SendProto(req, false);

                waitSearchResult = true;
                break;
        }

        if (waitSearchResult)
        {
            while (!isShowSearchResult)
            {
                yield return null;
            }
        }

        // Waits for the model unless the restored search failed. A failed search hides the model,
        // so no model would be created.
        while (!player.IsCreated && !(waitSearchResult && searchFailed))
        {
            yield return null;
        }

        while (player.IsProcessing)
        {
            yield return null;
        }

        SceneManager.Instance.HideLoading(true);

        // The collocation view opens only when nothing was lost, so a lost-role tip is shown on
        // its own.
        if (!string.IsNullOrEmpty(tips))
        {
            TipsManager.Instance.ShowSmallTips(tips);
        }
        else
        {
            ShowCollocationView();
        }

        // Clearing sceneData ends the restore. Later SelectItem calls get false for their last
        // argument.
        sceneData = null;
    }

    /// <summary>
    /// 隐藏所有界面
    /// </summary>
    private void HideAllView()
    {
        commonView.ShowFriendInfoView(false);
        rankView.Hide();
        addView.Hide();
        searchView.HideSearchResult();
        commonView.ShowFriendInfo(false);
        collocationView.Hide();
        drawView.Hide();
    }

    /// <summary>
    /// 首次进入的时候要做的初始化
    /// </summary>
    private void DataPrepare()
    {
        if (null != GameMainController.Instance)
        {
            playerAttr = GameMainController.Instance.MainActorAttr;
        }

        netDatas = NetDataMgr.GetNetData<FriendsNetDatas>();
        // The switch view's trigger is routed to SwitchView, once per entry.
        switchView.OnTrigger += SwitchView;

        RegMsg();
    }

    private void ShowCommonView()
    {
        if (null == commonView)
        {
            return;
        }

        // star表中获取
        int initLimit = ConstValueDB.Instance.GetConstByKey("V0FriendLimit");
        // 若有vip等级，
        OtomeVipData.VipPrivilegeData data;
        // A VIP grade above 0 replaces the base limit with that grade's FriendLimitCount, when the
        // table has an entry for it.
        if (playerAttr.VIPGrade > 0)
        {
            // 读vip特权表拿到值
            data = OtomeVipData.VipInfoDB.Instance.GetVipPrivilegeData(playerAttr.VIPGrade);
            if (data != null)
            {
                initLimit = data.FriendLimitCount;
            }
        }
        // One is subtracted from Friends.Count before display, so 11 entries show as 10 against
        // the limit.
        commonView.SetFriendsNum(netDatas.Friends.Count - 1, initLimit);

        // Asks for the next limit breakout from initLimit. The gain shown is that tier's
        // FriendLimitCount minus initLimit, for example 60 - 50 = 10. With no tier found, the
        // expand info is set with no arguments.
        data = OtomeVipData.VipInfoDB.Instance.GetNextFriendLimitBreakout(initLimit);
        if (data != null)
        {
            commonView.SetVipExpandInfo(data.VipGrade, data.FriendLimitCount - initLimit);
        }
        else
        {
            commonView.SetVipExpandInfo();
        }
    }

    /// <summary>
    /// 显示好友列表界面，从好友列表转换过来的，
    /// </summary>
    public void ShowFriendRank(ulong roleId = 0)
    {
        if (null == rankView)
        {
            return;
        }

        rankView.Show(netDatas.Friends, netDatas.SelfInfo);

        ShowCommonView();

        // With no role given, the first friend is chosen. An empty list leaves roleId at 0, so
        // nothing is selected.
        if (roleId == 0 && netDatas.Friends.Count > 0)
        {
            roleId = netDatas.Friends[0].RawInfo.roleId;
        }
        // The last SelectItem argument is true only while restoring from saved scene data.
        if (roleId != 0)
        {
            // 跳转过来的就放到第一个
            rankView.SelectItem(roleId, sceneData != null);
        }
    }

    /// <summary>
    /// 切换界面按钮的回调
    /// </summary>
    private bool SwitchView(bool isForward)
    {
        // The model is hidden whichever way the switch goes, because the list shown next selects
        // its own role.
        HidePlayer();
        if (isForward)
        {
            rankView.Hide();
            ShowAddFriend();

            // 关闭好友系统特迹
            Protocols.DisableSystemEffectReq req = new DisableSystemEffectReq();
            req.SystemType = ESystemType.Friend;

            NetworkLogic.SendProto(req, false);
        }
        else
        {
            // Going back sends a recommend refresh, but only if an application was made from the
            // recommend list.
            ExitRecommend();
            addView.Hide();
            ShowFriendRank();
        }

        // OnFriendRecommendRsp redraws the recommend list only while this flag is true.
        isShowAddView = isForward;
        return true;
    }

    /// <summary>
    /// 显示好友申请界面
    /// </summary>
    public void ShowAddFriend(FriendsView view, ulong roleId)
    {
        // Resets the search state, so each visit starts from applications and recommendations
        // rather than an old result.
        isShowAddView = true;
        isShowSearchResult = false;
        searchView.HideSearchResult();
        searchView.ClearInput();
        addView.Show(netDatas.Applies, netDatas.Recommends);// 显示好友申请列表
        if (view == FriendsView.None)
        {
            // 没有显示详细信息
            SelectFstRole(out view, out roleId);
        }
        // roleId stays 0 when both lists are empty, so nothing is selected.
        if (roleId != 0)
        {
            addView.SelectItem(view, roleId, sceneData != null);
        }

        // This tip fires on every show while Applies.Count is at or above FriendApplyLimit.
        if (netDatas.Applies.Count >= ConstValueDB.Instance.GetConstByKey("FriendApplyLimit"))
        {
            // 好友申请数量达到上限
            GlobalFunc.StaticSmallTips("FriendApplyFull");
        }
    }

    private void ShowAddFriend()
    {
        ShowAddFriend(FriendsView.None, 0);
    }

    /// <summary>
    /// 选择第一个人
    /// </summary>
    private void SelectFstRole(out FriendsView view, out ulong roleId)
    {
        view = FriendsView.None;
        roleId = 0;
        // Applications take priority. With 2 applies and 5 recommends, the first apply is picked;
        // recommends are used only when Applies is empty.
        if (netDatas.Applies.Count > 0 || netDatas.Recommends.Count > 0)
        {
            // 至少有第一个申请信息
            FriendNetInfo netInfo = null;
            if (netDatas.Applies.Count > 0)
            {
                netInfo = netDatas.Applies[0];
                view = FriendsView.Apply;
            }
            else if (netDatas.Recommends.Count > 0)
            {
                netInfo = netDatas.Recommends[0];
                view = FriendsView.Recommend;
            }

            if (netInfo != null)
            {
                roleId = netInfo.RawInfo.roleId;
            }
        }
    }

    /// <summary>
    /// 退出何时可能认识的人 刷新列表
    /// </summary>
    private void ExitRecommend()
    {
        // Sends only after a successful application from the recommend list has set the flag. The
        // response clears the flag again.
        if (refreshRecommends)
        {
            NetworkLogic.SendProto(new FriendsRecommendReq(), true);
        }
    }


    /// <summary>
    /// 显示搭配界面
    /// </summary>
    private void ShowCollocationView()
    {
        // Nothing opens unless a model is showing, because the collocation list is built from that
        // model's sorted clothes.
        if (null == player || !player.IsPlayerShowing)
        {
            return;
        }

        commonView.ShowFriendInfoView(false);
        collocationView.Show(new List<ItemData>(player.SortedClothes.Values));
    }

    /// <summary>
    /// 重新显示好友界面，如果显示好友界面，调这
    /// </summary>
    void ReshowFriendInfoView()
    {
        commonView.ShowFriendInfoView(true);
        collocationView.Hide();
    }

    protected override void RegNetworkHandlers()
    {
        AddNetworkHandler(ProtoID.CMD_FRIEND_LIST_RSP, OnFriendListRsp);
        AddNetworkHandler(ProtoID.CMD_FRIEND_CLOTHES_RSP, OnFriendClothesRsp);
        AddNetworkHandler(ProtoID.CMD_FRIEND_SEARCH_RSP, OnFriendSearchRsp);
        AddNetworkHandler(ProtoID.CMD_FRIEND_RESPONSE_RSP, OnFriendRsponseRsp);
        AddNetworkHandler(ProtoID.CMD_FRIEND_APPLY_RSP, OnFriendApplyRsp);
        AddNetworkHandler(ProtoID.CMD_FRIEND_REMOVE_RSP, OnFriendRemoveRsp);
        AddNetworkHandler(ProtoID.CMD_FRIEND_RECOMMEND_RSP, OnFriendRecommendRsp);
        AddNetworkHandler(ProtoID.CMD_FRIEND_GIFTLIST_RSP, OnFriendGiftListRsp);
        AddNetworkHandler(ProtoID.CMD_FRIEND_SENDGIFT_RSP, OnFriendSendGiftRsp);
        AddNetworkHandler(ProtoID.CMD_FRIEND_DRAWGIFT_RSP, OnFriendDrawGiftRsp);
    }

    private void OnFriendDrawGiftRsp(Protocols.Protocol msgentry)
    {
        FriendDrawGiftRsp rsp = NetworkLogic.ParseProtocol<FriendDrawGiftRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }

        if (rsp.error == Error.ErrorID.NoError)
        {
            // Claimed gifts are removed, and one stamina reward of two per gift is shown: 3 gifts
            // give a value of 6.
            if (rsp.gifts.Count > 0)
            {
                netDatas.RemoveGifts(rsp.gifts);

                List<Protocols.RewardItem> 奖励详情 = new List<RewardItem>();
                奖励详情.Add(new RewardItem()
                {
                    type = RewardType.Stamina,
                    value = 2 * rsp.gifts.Count,
                    count = 1
                });

                AwardItemController.Show(奖励详情, null, true, 6);

                drawView.Show(netDatas.StaminaRemain, netDatas.Gifts);
            }
        }
        else
        {
            GlobalFunc.ShowNetworkError(rsp.error);
        }

        // Feedback entries are applied even when the draw reported an error, refreshing send times
        // in the ranking.
        if (rsp.feedbacks.Count > 0)
        {
            netDatas.UpdateSendStaminaTime(rsp.feedbacks);
            rankView.UpdateView(netDatas.Friends);
        }
    }

    private void OnFriendSendGiftRsp(Protocols.Protocol msgentry)
    {
        FriendSendGiftRsp rsp = NetworkLogic.ParseProtocol<FriendSendGiftRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }

        if (rsp.error == Error.ErrorID.NoError)
        {
            // On success the returned roles get updated send times, and the ranking is redrawn
            // from the updated data.
            netDatas.UpdateSendStaminaTime(rsp.roles);
            rankView.UpdateView(netDatas.Friends);
        }
        else
        {
            GlobalFunc.ShowNetworkError(rsp.error);
        }
    }

    private void OnFriendGiftListRsp(Protocols.Protocol msgentry)
    {
        Protocols.FriendGiftListRsp rsp = NetworkLogic.ParseProtocol<FriendGiftListRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }

        // Once Gifts is filled, the polling loop in ShowDrawView can continue.
        netDatas.SerializeGifts(rsp);
    }

    private void OnFriendRecommendRsp(Protocols.Protocol msgentry)
    {
        Protocols.FriendsRecommendRsp rsp = NetworkLogic.ParseProtocol<FriendsRecommendRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }

        netDatas.SerializeRecommendList(rsp);
        // Clearing the flag is also what lets FinilizeAsync finish its wait loop.
        refreshRecommends = false;// 防止退出的时候刷新

        // The recommend list is redrawn only while the add view is shown.
        if (isShowAddView)
        {
            addView.ShowRecommend(netDatas.Recommends);

            // 没有好友申请的情况下直接跳转
            if (curView == FriendsView.Recommend || netDatas.Applies.Count == 0)
            {
                // Auto-selects the first recommend when the user is already on recommends, or when
                // there are no applications to show first.
                if (netDatas.Recommends.Count > 0)
                {
                    addView.SelectItem(FriendsView.Recommend, netDatas.Recommends[0].RawInfo.roleId);
                }
            }
        }
    }

    private void OnFriendRemoveRsp(Protocols.Protocol msgentry)
    {
        Protocols.RemoveFriendRsp rsp = NetworkLogic.ParseProtocol<RemoveFriendRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }

        if (rsp.error == Error.ErrorID.NoError)
        {
            // The ranking is rebuilt after removal, which also selects the first friend again.
            netDatas.RemoveFriend(rsp.roleId);
            ShowFriendRank();
        }
        else
        {
            GlobalFunc.ShowNetworkError(rsp.error);
        }
    }

    private void OnFriendApplyRsp(Protocols.Protocol msgentry)
    {
        Protocols.FriendApplyRsp rsp = NetworkLogic.ParseProtocol<FriendApplyRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }

        if (rsp.error != Error.ErrorID.NoError)
        {
            GlobalFunc.ShowNetworkError(rsp.error);
        }
        else
        {
            // An application made from a search result disables the add control on that result.
            // From any other source, the recommend item is disabled and recommends are flagged for
            // refresh on exit.
            if (curView == FriendsView.SearchResult)
            {
                searchView.EnableAddResult = false;
            }
            else
            {
                refreshRecommends = true;
                addView.DisableRecommendItem(rsp.roleId);
            }
        }
    }

    private void OnFriendRsponseRsp(Protocols.Protocol msgentry)
    {
        Protocols.FriendResponseRsp rsp = NetworkLogic.ParseProtocol<FriendResponseRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }

        if (rsp.error == Error.ErrorID.NoError)
        {
            if (rsp.agree)
            {
                netDatas.AgreeApply(rsp.roleId);
            }
            else
            {
                netDatas.RemoveApply(rsp.roleId);
            }
            // Agreeing and declining update netDatas differently. Either way, the add view is then
            // rebuilt and its first entry selected.
            ShowAddFriend();
        }
        else
        {
            GlobalFunc.ShowNetworkError(rsp.error);
        }
    }

    private void OnFriendSearchRsp(Protocols.Protocol msgentry)
    {
        Protocols.SearchFriendRsp rsp = NetworkLogic.ParseProtocol<SearchFriendRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }

        // Set before the error check, so a failed search still releases the wait in
        // HandleItemSrcBack.
        isShowSearchResult = true;
        searchFailed = rsp.error != Error.ErrorID.NoError;
        addView.HideMain();
        addView.SetNoApplyTipsFalse();
        ExitRecommend();

        if (rsp.error != Error.ErrorID.NoError)
        {
            player.HideModel();
            searchView.HideSearchResult();
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("IDNotFound"));
        }
        else
        {
            // 查找成功
            searchView.ShowSearchResult(rsp.info);
            // The add control is enabled when the server allows applying or when the role is
            // already a friend.
            searchView.EnableAddResult = rsp.canApply || netDatas.HasFriend(rsp.info.roleId);
            searchView.SelectResult();
        }
    }

    private void OnFriendClothesRsp(Protocols.Protocol msgentry)
    {
        Protocols.FriendClothesRsp rsp = NetworkLogic.ParseProtocol<FriendClothesRsp>(msgentry);
        if (rsp == null)
        {
            return;
        }

        if (curView != FriendsView.SearchResult || curView != FriendsView.None)
        {
            netDatas.UpdateClothes(curView, rsp.roleId, rsp.clothes);
        }
        // The model is built from the response's clothes.
        StartCoroutine(ShowPlayerModel(rsp.clothes));
    }

    private void OnFriendListRsp(Protocols.Protocol msgentry)
    {
        Protocols.FriendListRsp rsp = NetworkLogic.ParseProtocol<FriendListRsp>(msgentry);
        if (rsp == null)
        {
            // An unparseable list response sends the player back to the hall scene.
            SceneManager.Instance.ShowScene(GameScene.Hall);
            return;
        }

        netDatas.SerializeFriendList(rsp);
        // Each friend list response starts a new ShowStartView coroutine.
        StartCoroutine(ShowStartView());
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegMsg()
    {
        // These listeners stay until FinilizeAsync cleans all MsgFriends events. DataPrepare calls
        // this once per entry.
        Messenger<MsgFriends>.Listen<UIFriendRankItem>(MsgFriends.ClickRankItem, ClickRankItem);
        Messenger<MsgFriends>.Listen<UIFriendApplyItem>(MsgFriends.ClickApplyItem, ClickApplyItem);
        Messenger<MsgFriends>.Listen<UIFriendSearchItem>(MsgFriends.ClickSearchItem, ClickSearchItem);
        Messenger<MsgFriends>.Listen(MsgFriends.ClickDrawStamina, ClickDrawStamina);
        Messenger<MsgFriends>.Listen(MsgFriends.ClickShowCollocation, ShowCollocationView);
        Messenger<MsgFriends>.Listen(MsgFriends.ClickCollocationBlock, ReshowFriendInfoView);
        Messenger<MsgFriends>.Listen(MsgFriends.ClickSearchResultBlock, ShowAddFriend);

        Messenger<MsgFriends>.Listen<ulong, bool>(MsgFriends.HandleApply, HandleApply);
        Messenger<MsgFriends>.Listen<ulong>(MsgFriends.AddFriend, AddFriend);
        Messenger<MsgFriends>.Listen<ulong>(MsgFriends.RemoveFriend, DelFriend);

        Messenger<MsgFriends>.Listen<ulong>(MsgFriends.SendStamina, SendStamina);
        Messenger<MsgFriends>.Listen<Protocols.GiftInfo, bool>(MsgFriends.DrawStamina, DrawStamina);
    }

    private void ClickDrawStamina()
    {
        StartCoroutine(ShowDrawView());
    }

    /// <summary>
    /// 赠送体力
    /// </summary>
    private void SendStamina(ulong roleId)
    {
        // A roleId of 0 is rejected for players with VIP grade 0. VIP players may send it.
        if (roleId == 0 && playerAttr.VIPGrade == 0)
        {
            return;
        }

        // With one or fewer entries in Friends, nothing is sent. This matches the count-minus-one
        // shown by ShowCommonView.
        if (netDatas.Friends.Count <= 1)
        {
            return;
        }

        Protocols.FriendSendGiftReq req = new FriendSendGiftReq();
        req.roleId = roleId;
        NetworkLogic.SendProto(req, true);
    }

    private void DrawStamina(Protocols.GiftInfo info, bool feedback)
    {
        // Checked locally before any request. With no stamina left, the limit error is shown
        // without contacting the server.
        if (netDatas.StaminaRemain <= 0)
        {
            GlobalFunc.ShowNetworkError(Error.ErrorID.DrawStaminaLimit);
            return;
        }

        Protocols.FriendDrawGiftReq req = new FriendDrawGiftReq();
        req.feedback = feedback;
        req.friend = new GiftFriend()
        {
            roleId = info.roleId,
            time = info.giftTime
        };

        NetworkLogic.SendProto(req, false);
    }

    /// <summary>
    /// 删除好友
    /// </summary>
    private void DelFriend(ulong roleId)
    {
        // Removing oneself is refused before any dialog. Otherwise the remove request is sent only
        // from the Yes callback.
        if (roleId == GameMainController.Instance.RoleId)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("CannotRemoveSlef"));
            return;
        }

        TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("SureRemoveFriend"),
        () =>
        {
            Protocols.RemoveFriendReq req = new RemoveFriendReq();
            req.roleId = roleId;
            NetworkLogic.SendProto(req, true);
        }, null);
    }

    /// <summary>
    /// 加为好友
    /// </summary>
    private void AddFriend(ulong roleId)
    {
        Protocols.FriendApplyReq req = new FriendApplyReq();
        req.roleId = roleId;
        NetworkLogic.SendProto(req, true);
    }

    /// <summary>
    /// 处理好友申请
    /// </summary>
    private void HandleApply(ulong roleId, bool agree)
    {
        Protocols.FriendResponseReq req = new FriendResponseReq();
        req.roleId = roleId;
        req.agree = agree;

        NetworkLogic.SendProto(req, true);
    }

    /// <summary>
    /// 点击好友申请列表item后的回调
    /// </summary>
    private void ClickApplyItem(UIFriendItem item)
    {
        curView = FriendsView.Apply;
        ShowPlayer(item.RoleId);
    }

    /// <summary>
    /// 从好友列表转回来的
    /// </summary>
    private void ClickRankItem(UIFriendRankItem item)
    {
        curView = FriendsView.Rank;
        ShowPlayer(item.RoleId);
    }

    /// <summary>
    /// 点击搜索结果列表后的回调
    /// </summary>
    private void ClickSearchItem(UIFriendSearchItem item)
    {
        // While a search result is shown, clicks on search items refer to it. Otherwise they are
        // recommend entries.
        curView = isShowSearchResult ? FriendsView.SearchResult : FriendsView.Recommend;
        ShowPlayer(item.RoleId);
    }

    /// <summary>
    /// 显示player
    /// </summary>
    private void ShowPlayer(ulong roleId)
    {
        // curDisplayRole is set even when the lookup fails, so a later SaveSystemInfo records this
        // role.
        curDisplayRole = roleId;
        FriendNetInfo info = netDatas.FindFriendInfo(curView, roleId);
        if (info == null)
        {
            return;
        }

        commonView.SetFriendName(info.RawInfo.name);
        // Clothes not yet known are requested. OnFriendClothesRsp then stores them through
        // UpdateClothes and builds the model.
        if (info.Clothes == null)
        {
            Protocols.FriendClothesReq req = new FriendClothesReq();
            req.roleId = roleId;
            NetworkLogic.SendProto(req, true);
        }
        else
        {
            StartCoroutine(ShowPlayerModel(info.Clothes));
        }

        // Turning the effect off and then on restarts it for each newly shown player.
        ShowEffect(false);
        ShowEffect(true);//显示特效
    }

    /// <summary>
    /// 是否显示特效
    /// </summary>
    private void ShowEffect(bool show)
    {
        if (CreateEffect)
        {
            CreateEffect.SetActive(show);//显示或隐藏特效
        }
    }

    /// <summary>
    /// 显示角色出来
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowPlayerModel(List<int> clothes)
    {
        // Without clothes no model is built, and the friend info panel is left as it is.
        if (clothes == null || clothes.Count == 0)
        {
            yield break;
        }

        LoadingManager.Instance.Show(LoadingType.Waiting, LoadingPos.General);

        // The model always uses MODEL_NAME, the same name for every friend shown.
        IEnumerator itor = player.SimpleShow(MODEL_NAME, clothes);
        while (itor.MoveNext())
        {
            yield return null;
        }

        commonView.ShowFriendInfo(true);

        LoadingManager.Instance.Hide(LoadingType.Waiting);
    }

    private void HidePlayer()
    {
        commonView.ShowFriendInfo(false);

        if (null != player)
        {
            player.HideModel();
        }
    }

    /// <summary>
    /// 特效相关
    /// </summary>
    public GameObject CreateEffect;

    [SerializeField]
    private UIFriendDrawView drawView;

    public IEnumerator ShowDrawView()
    {
        // A null Gifts means not yet fetched. An empty list means fetched, with no gifts.
        if (netDatas.Gifts == null)
        {
            NetworkLogic.SendProto(new FriendGiftListReq(), true);
        }

        // Polls once a second. The loop ends only when OnFriendGiftListRsp has set Gifts.
        while (netDatas.Gifts == null)
        {
            yield return new WaitForSeconds(1);
        }

        if (netDatas.Gifts.Count == 0)
        {
            GlobalFunc.StaticSmallTips("NotReceiveStamina");
            yield break;
        }

        drawView.Show(netDatas.StaminaRemain, netDatas.Gifts);
    }
}

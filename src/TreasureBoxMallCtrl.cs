/*
 * Runs a treasure-box mall scene for one mall type, taken from the first init argument and
 * defaulting to FourFlove. InitAsync looks up the type's view data and gives the cart and the
 * buy-now panel separate MallCartLogic instances over the same item data. It then waits for the
 * item display logic to build, sets up the cart UI, the header token display and a
 * player-attribute listener, and finally hides side panels and the loading screen. Buying from
 * either the cart or buy-now goes through BuyGoods, which validates the purchase and sends an
 * exchange request tagged with the mall type. The reply updates stored item states and clears the
 * cart only when the purchase came from it. Other entry points scroll to and select a given
 * category or item, optionally opening buy-now with a preset count once loading finishes.
 */
using System.Collections;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// 宝盒商城
/// </summary>
public class TreasureBoxMallCtrl : UiLogicBase, IMallCtrl
{
    /// <summary>
    /// 商城
    /// </summary>
    public MallItemShowLogic MallLogic;

    /// <summary>
    /// 物品类型选择BTN
    /// </summary>
    public UIShowTarget showTargetFilter;

    /// <summary>
    /// 物品BTN
    /// </summary>
    public UIShowTarget showTargetItem;

    /// <summary>
    /// 购物车UI
    /// </summary>
    public MallCartController CartUI;

    /// <summary>
    /// 立即购物UI
    /// </summary>
    public UI_BuyNowController buyNowCtrl;

    /// <summary>
    /// 组合控制
    /// </summary>
    public TreasureBoxComposeCtrl ComposeCtrl;

    /// <summary>
    /// 是否使用购物车
    /// </summary>
    private bool isUseCart = false;

    /// <summary>
    /// tween控制器
    /// </summary>
    private TweenControlTips tweenCtrl;

    public UISprite TreasureTokenIcon;
    public UILabel TreasureTokenCount;
    public GameObject TreasureTokenAdd;
    public UILabel TreasureName;

    /// <summary>
    /// Returned by the registration in InitAsync and needed by OnDestroy to detach the handler.
    /// </summary>
    private EventTag handlePlayerAttrUpdateTag;

    //商城类型
    private TreasureMallType currMallType;
    /// <summary>
    /// InitCart reads currView.Reward and ShowToken reads currView.Reward directly, so the view
    /// must be found for the mall type before those run.
    /// </summary>
    private TreasureMallViewData currView;

    public override IEnumerator InitAsync(object[] args)
    {

        if (args != null && args.Length > 0)
        {
            // args[0] must hold a boxed int; a boxed value of another numeric type, such as a
            // long, throws InvalidCastException when unboxed.
            this.currMallType = (TreasureMallType)(int)args[0];
        }
        else
        {
            this.currMallType = TreasureMallType.FourFlove;
        }
        Logger.Log(string.Format("currMallType is {0}", currMallType));
        GameMainController.Instance.SetCurrentScene(GameScene.TreasureBoxMall);
        // _InitCtrl runs first because it sets currView and MallLogic.CartLogic, which InitCart
        // and InitView read.
        _InitCtrl();
        // Yielding the started coroutine makes InitAsync wait until the mall logic is fully built.
        yield return StartCoroutine(InitMallLogic());
        InitCart();
        InitView();
        //隐藏购物车，以及其他可能界面

        handlePlayerAttrUpdateTag = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventPlayerAttrUpdate>>(EventId.Event_PlayerAttrUpdate, HandleEventPlayerAttrUpdate);
        HideAllPanels();
        LoadingManager.Instance.Hide(LoadingType.General, true);
    }
    /// <summary>
    /// 当前逻辑场景（自行实现）
    /// </summary>
    protected override GameScene CurLogicScene
    {
        get { return GameScene.TreasureBoxMall; }
    }

    protected override void RegNetworkHandlers()
    {
        // InitAsync hides the loading screen itself at its end.
        m_CanHideLoading = false;
        AddNetworkHandler(ProtoID.CMD_TREASUREBOX_EXCHANGE_RSP, OnExchangeRsp);
        AddNetworkHandler(ProtoID.CMD_TREASUREBOX_COMPOUNDCLOVE_RSP, OnTreasureBoxCompoundcloveRsp);
    }

    public override void FinilizeSync()
    {
        ShaderHelper.Disable();
        // 物品商城释放
        MallLogic.OnRelease();
    }

    public override IEnumerator FinilizeAsync()
    {
        yield break;
    }

    /// <summary>
    /// 四叶草兑换返回
    /// </summary>
    public void OnExchangeRsp(Protocol proto)
    {
        var rsp = NetworkLogic.ParseProtocol<TreasureBoxExchangeRsp>(proto);
        if (null != rsp)
        {
            if (rsp.errCode == Error.ErrorID.SUCCEED)
            {
                // Stored item states for this mall type are updated from the returned goods ids
                // before the cart is touched.
                TreasureBoxAllNetworkDB.Instance.UpdateMallItemState(this.currMallType, rsp.goodsIds);
                if (this.isUseCart)
                {
                    this.MallLogic.CartLogic.ClearCart(false);
                }
                // The buy-now panel is cancelled on every successful exchange, including purchases
                // made from the cart.
                this.buyNowCtrl.OnCancelBuyClick();
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("ExchangeSuccess"));
            }
            else
            {
                GlobalFunc.ShowNetworkError(rsp.errCode);
            }
        }
    }

    public void OnTreasureBoxCompoundcloveRsp(Protocol proto)
    {
        var rsp = NetworkLogic.ParseProtocol<TreasureBoxCompoundCloveRsp>(proto);
        if (null != rsp)
        {
            if (rsp.errCode == Error.ErrorID.SUCCEED)
            {

            }
            else
            {
                GlobalFunc.ShowNetworkError(rsp.errCode);
            }
        }
    }


    /// <summary>
    /// 初始化商城数据
    /// </summary>
    private IEnumerator InitMallLogic()
    {
        var itor = MallLogic.CreateEmptyActor();
        // The enumerator is stepped by hand, waiting one frame per step; anything it yields is not
        // interpreted by Unity, so a step that yields three times takes three frames.
        while (itor.MoveNext())
        {
            yield return null;
        }
        MallLogic.InitFields(TreasureBoxAllNetworkDB.Instance.GetDataByWishType(this.currMallType));
        // Links the display logic back to this controller as its IMallCtrl.
        MallLogic.MallCtrl = this;
        MallLogic.DisplayShowTypes(MallLogic.DefaultShowTypes);
        MallLogic.ShowFirstType();
        // Asks the NGUI grid to lay out its items again on its next update.
        MallLogic.ItemGrid.repositionNow = true;
    }

    private void _InitCtrl()
    {
        this.currView = TreasureWishDB.Instance.GetMallVeiwByMallType(this.currMallType);

        // The cart and the buy-now panel get two separate MallCartLogic instances over the same
        // data; BuyGoods relies on this to tell a cart purchase by reference.
        this.MallLogic.CartLogic = new MallCartLogic(TreasureBoxAllNetworkDB.Instance.GetDataByWishType(this.currMallType));
        buyNowCtrl.InitBuyNowCtrl(new MallCartLogic(TreasureBoxAllNetworkDB.Instance.GetDataByWishType(this.currMallType)));
    }

    /// <summary>
    /// 初始化商城购物车
    /// </summary>
    private void InitCart()
    {
        // Appends the mall type's name to the cart name, so a name "X" becomes "XFourFlove";
        // running this again would append it a second time.
        this.CartUI.MallCartName += this.currMallType;
        RewardType[] types = new RewardType[1];
        // The cart is given a single currency, the reward type of the current view.
        types[0] = this.currView.Reward;
        CartUI.InitMallCart(this, MallLogic.CartLogic, types);
    }
    /// <summary>
    /// 初始化界面显示
    /// </summary>
    private void InitView()
    {
        if (this.currView != null)
        {
            this.TreasureName.text = this.currView.Name;
            this.TreasureTokenIcon.spriteName = this.currView.TokenIcon;
            this.ShowToken();
            // The collider on the icon's parent is what makes the token icon clickable, so it
            // follows the view's TokenCanClick.
            this.TreasureTokenIcon.transform.parent.GetComponent<BoxCollider>().enabled = this.currView.TokenCanClick;
        }

    }
    /// <summary>
    /// 关闭所有无关UI
    /// </summary>
    public void HideAllPanels()
    {
        CartUI.gameObject.SetActive(false);
        buyNowCtrl.gameObject.SetActive(false);
        this.ComposeCtrl.gameObject.SetActive(false);
    }

    public void OnBuyNowClick(UI_MallItem ctrl)
    {
        if (!GlobalFunc.CheckField("MallController.OnBuyNowClick", ctrl, buyNowCtrl))
        {
            return;
        }
        bool enough = false;
        string en_tips = string.Empty;

        // Only the single item's price is checked here; the full cart total is checked again in
        // BuyGoods.
        if (GlobalFunc.CheckTokenBalance(ctrl.CurMallData.Token, ctrl.CurMallData.Price))
        {
            enough = true;
        }

        if (!enough)
        {
            en_tips = GameConstDB.Instance.GetConstByKey("TokenNotEnough");
            TipsManager.Instance.ShowSmallTips(en_tips);
        }
        else
        {
            buyNowCtrl.ShowImmediatelyBuy(BuyGoods, ctrl.CurMallData);
        }
    }

    public void BuyGoods(MallCartLogic cartLogic)
    {
        // True only when the purchase comes from the shared cart logic, not from the buy-now
        // panel's own instance.
        this.isUseCart = cartLogic == this.MallLogic.CartLogic;
        string tipMsg = null;
        Dictionary<int, int> curBuyItems = cartLogic.GetAllBuyItems();
        if (cartLogic.MallCartDatas.Count == 0)
        {
            tipMsg = GameConstDB.Instance.GetConstByKey("MallCartNull");
        }
        else if (curBuyItems.Count == 0)
        {
            tipMsg = GameConstDB.Instance.GetConstByKey("MallCartSelectNull");
        }
        else if (GameMainController.Instance.MainActorAttr.TreasureBoxToken < cartLogic.CartTotalPrice(RewardType.FourClove))
        {
            tipMsg = GameConstDB.Instance.GetConstByKey("TokenNotEnough");
        }
        if (!string.IsNullOrEmpty(tipMsg))
        {
            TipsManager.Instance.ShowSmallTips(tipMsg);
        }
        else
        {
            var req = new TreasureBoxExchangeReq();
            req.goods = curBuyItems;
            req.MallType = this.currMallType;
            NetworkLogic.SendProto(req, true);
        }
    }

    public void DeleteCartItem(int mallItemId)
    {
        // Refreshes item states after an entry is removed from the cart.
        MallLogic.UpdateItemsState(mallItemId);
    }

    /// <summary>
    /// 打开购物车
    /// </summary>
    public void OnClickMallCart()
    {
        // The cart opens only when its logic allows it; otherwise the click is ignored.
        if (MallLogic.CartLogic.IsCanOpenCart)
        {
            ShowCartUi();
        }
    }

    /// <summary>
    /// 显示购物车UI
    /// </summary>
    public void ShowCartUi()
    {
        if (!GlobalFunc.CheckField("MallController.ShowCartUI", CartUI))
        {
            return;
        }
        // The static helper activates the cart object and plays its show animation, and the
        // returned controller is kept for CancelTweenControl.
        tweenCtrl = TweenControlTips.ShowTweenControl(CartUI.gameObject);
        CartUI.ShowMallCart();
    }


    /// <summary>
    /// 关闭当前的UI并返回之前的页面
    /// </summary>
    public void OnBackClick()
    {
        // The cart is saved before leaving, so its contents survive the scene change.
        MallLogic.CartLogic.SaveCartData();
        SceneManager.Instance.BackToPrevSystem();
    }
    /// <summary>
    /// 取消缩放特效回调
    /// </summary>
    public void CancelTweenControl()
    {
        if (tweenCtrl != null)
        {
            // Plays the hide animation in reverse; the cart object is deactivated when it
            // finishes.
            tweenCtrl.HideTweenControl();
        }
    }


    public void ShowToken()
    {
        // The Unity object test is false for a missing or destroyed label, in which case nothing
        // is updated.
        if (this.TreasureTokenCount)
        {
            int token = 0;
            // The balance shown follows the view's reward type; for example, Gold reads
            // MainActorAttr.Gold. Unlisted reward types show 0.
            switch (this.currView.Reward)
            {
                case RewardType.Diamond:
                    token = GameMainController.Instance.MainActorAttr.Diamond;
                    break;
                case RewardType.Gold:
                    token = GameMainController.Instance.MainActorAttr.Gold;
                    break;
                case RewardType.FourClove:
                    token = GameMainController.Instance.MainActorAttr.TreasureBoxToken;
                    break;
                case RewardType.Crown:
                    token = GameMainController.Instance.MainActorAttr.TreasureCrown;
                    break;
                default:
                    break;
            }
            this.TreasureTokenCount.text = token.ToString();
            UpdateTokenAdd(token);
        }
    }

    public void OnClickCompose()
    {
        if (this.ComposeCtrl)
        {
            this.ComposeCtrl.Show();
        }
    }
    private void UpdateTokenAdd(int number)
    {
        if (this.TreasureTokenAdd)
        {
            if (this.currView.TokenCanClick)
            {
                // The add button shows only when the token is clickable and the balance is above
                // zero; a balance of 0 hides it.
                this.TreasureTokenAdd.SetActive(number > 0);
            }
            else
            {
                this.TreasureTokenAdd.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 屬性更新
    /// </summary>
    private void HandleEventPlayerAttrUpdate(EventPlayerAttrUpdate ev)
    {
        if (null != ev)
        {
            // Only these two attributes refresh the header. ComposeSuccess is called only for
            // TreasureBoxToken, and only while the compose panel is active.
            if (ev.AttrKey == "TreasureBoxToken" || ev.AttrKey == "TreasureCrown")
            {
                this.ShowToken();
                if (ev.AttrKey == "TreasureBoxToken" && this.ComposeCtrl && this.ComposeCtrl.gameObject.activeSelf)
                {
                    this.ComposeCtrl.ComposeSuccess();
                }
            }
        }
    }

    /// <summary>
    /// 点击指定分类按钮
    /// </summary>
    /// <param name="showType">具体分类</param>
    public void ShowAndClickFilter(ItemShowType showType)
    {


        var showTypeData = ItemShowTypeDB.Instance.GetShowTypeData(showType);
        // The show-type data is used only as an existence check; an unknown type does nothing.
        if (showTypeData != null)
        {
            UI_ItemShowType ctrl = null;

            ctrl = FindItemShowType(MallLogic.ShowTypeGridInfo.CachedItemCtrls, showType);


            ShowAndClickFstShowType(ctrl);
        }
    }


    private UI_ItemShowType FindItemShowType(IList<UI_ItemShowType> datas, ItemShowType showType)
    {
        UI_ItemShowType temp = null;

        // Searches from the end, so if several controls share a show type, the last one is
        // returned.
        for (int i = datas.Count - 1; i >= 0; i--)
        {
            temp = datas[i];
            if (temp.ShowType == showType)
            {
                return temp;
            }
        }
        return null;
    }

    /// <summary>
    /// 显示并点击第一个显示类型按钮
    /// </summary>
    private void ShowAndClickFstShowType(UI_ItemShowType ctrl)
    {
        Transform firstTf = ctrl != null ? (ctrl.transform) : null;

        // A null control means no matching button was found, and nothing is shown or clicked.
        if (null != firstTf)
        {
            this.showTargetFilter.ShowUiElement(firstTf);
            this.MallLogic.TypeBtnClick(ctrl);
        }
    }

    /// <summary>
    /// 显示并点击物品
    /// </summary>
    /// <param name="itemId">物品Id</param>
    public void ShowAndMarkItem(int itemId, int needCount)
    {
        bool hasItem = false;
        UI_MallItem targetMallItem = null;
        foreach (var mallItemCtrl in MallLogic.ItemGridInfo.CachedItemCtrls)
        {
            // Only items active in the hierarchy count, so filtered-out cached items are skipped.
            if (mallItemCtrl.gameObject.activeInHierarchy &&
                mallItemCtrl.CurMallData.MallItemId == itemId)
            {
                // Scrolls only when more than two rows are cached; for example, with maxPerLine 4,
                // more than 8 items are needed.
                if (MallLogic.ItemGridInfo.CachedItemCtrls.Count > MallLogic.ItemGridInfo.LayoutGrid.maxPerLine * 2)
                {
                    this.showTargetItem.ShowUiElement(mallItemCtrl.transform);
                }
                //UI显示已经商城物品进入一个三行以上行式
                //应该先把它滚动到视野内
                targetMallItem = mallItemCtrl;
                mallItemCtrl.ShowTargetMark();
                mallItemCtrl.OnItemClick();
                hasItem = true;
                break;
            }
        }
        if (!hasItem)
        {
            Logger.LogError(string.Format("Can not find item {0} in Mall", itemId));
        }
        else
        {
            if (needCount > 0 && targetMallItem != null)
            {
                // A locked item still gets marked and clicked, but no buy-now panel is preset for
                // it.
                if (targetMallItem.CurMallData.IsLock)
                {
                    // 物品如果未激活将不予处理
                    return;
                }
                // The count is capped at UI_NumKeyboard.MaxBuyNum; with a cap of 99, a request for
                // 150 becomes 99.
                needCount = Mathf.Min(UI_NumKeyboard.MaxBuyNum, needCount);
                targetMallItem.CurMallData.InitBuyCout = needCount;
                // Buy-now opens only once loading has finished. The preset count stays on the item
                // data until then and is reset to 1 right after the panel is shown.
                Timer.RegEventSchedule(new CondAction(() =>
                {
                    return !LoadingManager.Instance.IsLoading();
                }), () =>
                {
                    buyNowCtrl.ShowImmediatelyBuy(BuyGoods, targetMallItem.CurMallData);
                    targetMallItem.CurMallData.InitBuyCout = 1;
                }, true);

            }
        }
    }
    void OnDestroy()
    {
        // Detaches the attribute handler registered in InitAsync.
        EventController.Instance.EventSystem.DetachHandler(handlePlayerAttrUpdateTag);

    }
}

/*
 * Runs the PK point exchange mall. InitAsync gives the shopping cart and the buy-now panel two
 * separate MallCartLogic instances, loads the mall logic and its display actor, shows the first
 * item type and subscribes to attribute updates so the PK point label stays current. Every
 * purchase ends in BuyGoods, which tells instant from cart settlement by which cart object it
 * gets, validates it and sends a CompetitionExchangeReq; OnExchangeRsp resets both purchase panels
 * on success. ShowAndClickFilter and ShowAndMarkItem let other code jump to a type or item and
 * preset a quantity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocols;


public class MatchMallController : UiLogicBase, IMallCtrl
{
    public MallItemShowLogic MallLogic;      //商城展示相关

    public UIShowTarget showTargetFilter;
    public UIShowTarget showTargetItem;
    public MallCartController CartUI;           //购物车展示相关
    public UI_BuyNowController buyNowCtrl;      //商城立即购买相关
    public MatchAwardController AwardPanel;

    public UILabel PKPoint;

    /// <summary>
    /// Set by BuyGoods: true when the purchase came from the buy-now cart rather than the shopping
    /// cart.
    /// </summary>
    bool isImmediately;

    private TweenControlTips tweenCtrl;     //购物车动画控制

    protected override void RegNetworkHandlers()
    {
        AddNetworkHandler(ProtoID.CMD_COMPETITION_EXCHANGE_RSP, OnExchangeRsp);
    }

    void OnExchangeRsp(Protocol msgEntry)
    {
        CompetitionExchangeRsp rsp = msgEntry.GetBody() as CompetitionExchangeRsp;
        if (rsp != null)
        {
            if (rsp.error == RetCode.RetSucceed)
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("ExchangeSuccess"));
                // On success both purchase panels are reset and the ids just sent are cleared; on
                // failure only the error is shown.
                ShowCartUi();
                CartUI.CancelBuyClick();
                buyNowCtrl.OnCancelBuyClick();
                CurBuyItems.Clear();
            }
            else
            {
                GlobalFunc.ShowNetworkError(rsp.error);
            }
        }
    }

    public override IEnumerator InitAsync(object[] args)
    {
        GameMainController.Instance.SetCurrentScene(GameScene.MatchMall);

        // The cart logic must exist before CartUI.InitMallCart reads it, and InitMallLogic must
        // finish before types are displayed.
        this._InitCart();

        yield return StartCoroutine(this.InitMallLogic());

        CartUI.InitMallCart(this, MallLogic.CartLogic, null);
        MallLogic.DisplayShowTypes(MallLogic.DefaultShowTypes);
        MallLogic.ShowFirstType();
        MallLogic.ItemGrid.repositionNow = true;
        if (PKPoint)
        {
            PKPoint.text = GameMainController.Instance.MainActorAttr.PkPoint.ToString();
        }
        EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventPlayerAttrUpdate>>(EventId.Event_PlayerAttrUpdate, HandleEventPlayerAttrUpdate);
        HideAllPanels();
        LoadingManager.Instance.Hide(LoadingType.General, true);
    }

    void _InitCart()
    {
        this.MallLogic.CartLogic = new MallCartLogic(PkMallNetworkDb.Instance);
        // A different instance from MallLogic.CartLogic; BuyGoods compares references to pick the
        // settlement type.
        this.buyNowCtrl.InitBuyNowCtrl(new MallCartLogic(PkMallNetworkDb.Instance));
    }

    public void HideAllPanels()
    {
        CartUI.gameObject.SetActive(false);
        buyNowCtrl.gameObject.SetActive(false);
        AwardPanel.gameObject.SetActive(false);
    }

    public void ShowAndClickFilter(ItemShowType showType)
    {
        ShowTypeData showTypeData = ItemShowTypeDB.Instance.GetShowTypeData(showType);
        if (showTypeData != null)
        {
            UI_ItemShowType targetCtrl = null;
            // If no control matches, ShowAndClickFstShowType does nothing, so the request is
            // dropped quietly.
            targetCtrl = FindItemShowType(MallLogic.ShowTypeGridInfo.CachedItemCtrls, showType);

            ShowAndClickFstShowType(targetCtrl);
        }
    }

    public void ShowAndMarkItem(int itemId, int needCount)
    {
        UI_MallItem targetMallItem = null;
        foreach (UI_MallItem mallItem in MallLogic.ItemGridInfo.CachedItemCtrls)
        {
            // Only the first active item with that id is used.
            if (mallItem.gameObject.activeInHierarchy && mallItem.CurMallData.MallItemId == itemId)
            {
                // Scrolls to the item only past two rows: with 4 per line, 9 items scroll and 8 do
                // not.
                if (MallLogic.ItemGridInfo.CachedItemCtrls.Count > MallLogic.ItemGridInfo.LayoutGrid.maxPerLine * 2)
                {
                    showTargetItem.ShowUiElement(mallItem.transform);
                }
                mallItem.ShowTargetMark();
                mallItem.OnItemClick();
                targetMallItem = mallItem;
                break;
            }
        }

        if (needCount > 0 && targetMallItem != null && !targetMallItem.CurMallData.IsLock)
        {
            // Quantity is capped at 99, so 150 becomes 99; locked items get no preset.
            needCount = Mathf.Min(99, needCount);
            targetMallItem.CurMallData.InitBuyCout = needCount;

            // Waits until no loading screen is showing before opening buy-now, then sets the
            // preset back to 1 so later opens of that item start at one.
            Timer.RegEventSchedule(
                () => { return !LoadingManager.Instance.IsLoading(); },
                () =>
                {
                    buyNowCtrl.ShowImmediatelyBuy(BuyGoods, targetMallItem.CurMallData);
                    targetMallItem.CurMallData.InitBuyCout = 1;
                }
                );
        }
    }

    private UI_ItemShowType FindItemShowType(IList<UI_ItemShowType> datas, ItemShowType showType)
    {
        UI_ItemShowType tmp = null;
        // Scans from the end, so with duplicates the last matching control wins; null when none
        // match.
        for (int i = datas.Count - 1; i >= 0; --i)
        {
            tmp = datas[i];
            if (tmp.ShowType == showType)
            {
                return tmp;
            }
        }
        return null;
    }

    private void ShowAndClickFstShowType(UI_ItemShowType ctrl)
    {
        Transform target = (null != ctrl) ? ctrl.transform : null;
        if (null != target)
        {
            showTargetFilter.ShowUiElement(target);
            MallLogic.TypeBtnClick(ctrl);
        }
    }

    /// <summary>
    /// 初始化商城逻辑, 包括角色模型加载等
    /// </summary>
    private IEnumerator InitMallLogic()
    {
        // Steps the actor creation enumerator one frame at a time before the fields that depend on
        // it are set.
        var itor = MallLogic.CreateEmptyActor();
        while (itor.MoveNext())
            yield return null;

        MallLogic.InitFields(PkMallNetworkDb.Instance);
        MallLogic.MallCtrl = this;
    }

    public void OnBuyNowClick(UI_MallItem ctrl)
    {
        if (!GlobalFunc.CheckField("MallController.OnBuyNowClick", ctrl, buyNowCtrl))
        {
            return;
        }

        bool precheck = false;
        string tips = string.Empty;

        if (GlobalFunc.CheckTokenBalance(ctrl.CurMallData.Token, ctrl.CurMallData.Price))
        {
            precheck = true;
        }

        // A locked item stops here even when the balance suffices; line breaks in the unlock text
        // become spaces for the one-line tip.
        if (ctrl.CurMallData.IsLock)
        {
            tips = string.Format(GameConstDB.Instance.GetConstByKey("MallItemLockedBuyDes"), ctrl.CurMallData.UnlockDes.Replace('\n', ' '));
            TipsManager.Instance.ShowSmallTips(tips);
            return;
        }
        else if (!precheck)
        {
            tips = GlobalFunc.TokenNotEnoughDes(ctrl.CurMallData.Token);

            // Not enough currency: diamonds get a confirm dialog, None a yes/no dialog, anything
            // else a small tip; none of these opens buy-now.
            if (ctrl.CurMallData.Token == RewardType.Diamond)
            {
                TipsManager.Instance.ShowTips(TipsType.Sure, tips, null);
            }
            else if (ctrl.CurMallData.Token == RewardType.None)
            {
                TipsManager.Instance.ShowTips(TipsType.YesNo, tips, null);
            }
            else
            {
                TipsManager.Instance.ShowSmallTips(tips);
            }

            
        }
        
        if (precheck)
        {
            buyNowCtrl.ShowImmediatelyBuy(BuyGoods, ctrl.CurMallData);
        }
    }

    public void DeleteCartItem(int mallItemId)
    {
        MallLogic.UpdateItemsState(mallItemId);
    }

    public void BuyGoods(MallCartLogic cartLogic)
    {
        // Reference identity decides the settlement: the buy-now panel's cart gives Instant,
        // MallLogic.CartLogic gives ShoppingCart.
        isImmediately = !ReferenceEquals(cartLogic, MallLogic.CartLogic);
        string tips = null;
        Dictionary<int, int> buyItems = cartLogic.GetAllBuyItems();
        if (cartLogic.MallCartDatas.Count == 0)
        {
            tips = GameConstDB.Instance.GetConstByKey("MallCartNull");
        }
        else if (buyItems.Count == 0)
        {
            tips = GameConstDB.Instance.GetConstByKey("MallCartSelectNull");
        } 
        else if (GameMainController.Instance.MainActorAttr.PkPoint < cartLogic.CartTotalPrice(RewardType.PKPoint) && GameMainController.Instance.MainActorAttr.PkPoint > 0)   //因为服务器下发协义默认为0
        {
            tips = GameConstDB.Instance.GetConstByKey("NotEnoughPkPoint");
        }
        
        if (! string.IsNullOrEmpty(tips))
        {
            TipsManager.Instance.ShowSmallTips(tips);
        }
        else
        {
            ESettlementType type = isImmediately ? ESettlementType.Instant : ESettlementType.ShoppingCart;
            CompetitionExchangeReq ntf = new CompetitionExchangeReq
            {
                goods = buyItems,
                SettlementType = type
        };
            NetworkLogic.SendProto(ntf, true);

            // Records the item ids just sent; OnExchangeRsp clears them on success.
            CurBuyItems = new List<int>(buyItems.Keys);
        }
    }

    List<int> CurBuyItems = new List<int>();

    protected override GameScene CurLogicScene
    {
        get
        {
            return GameScene.MatchMall;
        }
    }

    public override void FinilizeSync()
    {
        ShaderHelper.Disable();
        MallLogic.OnRelease();
    }

    public override IEnumerator FinilizeAsync()
    {
        yield break;
    }


    public void OnClickMallCart()
    {
        // The cart opens only when its logic allows it.
        if (MallLogic.CartLogic.IsCanOpenCart)
        {
            ShowCartUi();
        }
    }

    public void ShowCartUi()
    {
        if (!GlobalFunc.CheckField("MallController.ShowCartUI", CartUI))
        {
            return;
        }
        // The tween handle is kept so CancelTweenControl can hide it later.
        tweenCtrl = TweenControlTips.ShowTweenControl(CartUI.gameObject);
        CartUI.ShowMallCart();
    }

    public void OnShowAwardClick()
    {
        if (AwardPanel != null)
        {
            AwardPanel.Show();
        }
    }

    public void OnBackClick()
    {
        // A Match state is reset to Hall, and the cart is saved before going back.
        if (GameMainController.Instance.CurGameState == GameState.Match)
        {
            GameMainController.Instance.CurGameState = GameState.Hall;
        }
        MallLogic.CartLogic.SaveCartData();
        SceneManager.Instance.BackToPrevSystem();
    }

    public void CancelTweenControl()
    {
        if (tweenCtrl != null)
        {
            tweenCtrl.HideTweenControl();
        }
    }

    private void HandleEventPlayerAttrUpdate(EventPlayerAttrUpdate ev)
    {
        // Only PkPoint changes refresh the label, and only when it is assigned.
        if (ev != null && ev.AttrKey == "PkPoint" && PKPoint)
        {
            PKPoint.text = GameMainController.Instance.MainActorAttr.PkPoint.ToString();
        }
    }
}

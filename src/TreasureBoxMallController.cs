/*
 * Runs a four-leaf-clover exchange mall panel. Awake links the item display logic back to this
 * controller, Start registers the exchange-reply handler, and Update refreshes the cart count
 * badge every frame. Purchases from the cart or from the buy-now panel both go through BuyGoods,
 * which validates them and sends an exchange request. The reply clears the cart only when the
 * purchase came from the cart, as recorded in needClearCart, and opens the currency-exchange panel
 * when tokens are short.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
/// <summary> 
/// 四叶草商城控制器
/// </summary>
public class TreasureBoxMallController : NetworkBehaviour, IMallCtrl
{
    [SerializeField]
    private Vector3 mainPlayerPos;
    [SerializeField]
    private MallItemShowLogic mallLogic;
    [SerializeField]
    private UI_ExchangeCartController cartCtrl;
    [SerializeField]
    private UI_BuyNowController buyNowCtrl;

    [SerializeField]
    private UI_TreBoxExCurency exchangeCurencyCtrl;

    [SerializeField]
    private UI_SpriteNumberController numberCtrl;
    /// <summary>
    /// Cached lazily by _ShowAllBuyCount; the badge only starts updating on the frame after
    /// numberCtrl is first found non-null.
    /// </summary>
    private GameObject numberCtrlGo;
    /// <summary>
    /// Written by BuyGoods and read by _OnExchangeRsp to decide whether a successful exchange
    /// empties the cart.
    /// </summary>
    private bool needClearCart = false;

    public void InitExchangeMall()
    {
        HideView();
    }
    public void HideView()
    {
        buyNowCtrl.gameObject.SetActive(false);
        cartCtrl.gameObject.SetActive(false);
    }
    public void DeleteCartItem(int mallItemId)
    {
        
    }
    public void ShowMall()
    {
        // The show-type tabs are laid out before the first type is selected, and the panel is
        // activated last.
        mallLogic.DisplayShowTypes(mallLogic.DefaultShowTypes);
        mallLogic.ShowFirstType();
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 开启购物车
    /// </summary>
    public void OnClickCart()
    {
        cartCtrl.MallCartShow(this, mallLogic.CartLogic);
    }
    public void OnClickCleaer()
    {
        // CurSelectedItem is static, so this clears the selection shared by all mall items.
        if (UI_MallItem.CurSelectedItem != null)
        {
            UI_MallItem.CurSelectedItem.CancelSelectedState();
        }
    }
    public void OnClickSearch()
    {
    }
    private bool _OnNameSearch(string nameCond)
    {
        Logger.LogError("OnNameSearch：商城名称搜索未实现");
        return false;
    }
    private void _OnStyleSearch(List<StyleType> styleCond)
    {
        // Searches only within the currently shown type; a null result leaves the grid as it was.
        var mallDatas = this.mallLogic.SearchMallItems(this.mallLogic.CurShowType, styleCond.ToArray());
        if (null != mallDatas)
        {
            mallLogic.DisplayItems(mallDatas);
        }
    }
    private void _OnExchangeRsp(Protocol proto)
    {
        var rsp = NetworkLogic.ParseProtocol<TreasureBoxExchangeRsp>(proto);
        if (null != rsp)
        {
            if (rsp.errCode == Error.ErrorID.SUCCEED)
            {
                if (this.needClearCart)
                {
                    this.mallLogic.CartLogic.ClearCart(false);
                }
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("Buy_Success"));
            }
            else
            {
                GlobalFunc.ShowNetworkError(rsp.errCode);
                // The generic error display runs first; a token shortage then also opens the
                // currency-exchange panel.
                if (rsp.errCode == Error.ErrorID.TreasureBoxTokenNotEnough)
                {
                    exchangeCurencyCtrl.OnShowClick();
                }
            }
        }
    }

    void Awake()
    {
        mallLogic.MallCtrl = this;
    }
    void Start()
    {
        AddNetworkHandler(ProtoID.CMD_TREASUREBOX_EXCHANGE_RSP, _OnExchangeRsp);
    }
    void Update()
    {
        _ShowAllBuyCount();
    }

    #region 无用
    public override void OnEnableEx() { }
    public override void OnDisableEx() { }
    public override void OnDestroyEx() { }
    #endregion

    private void _ShowAllBuyCount()
    {
        if (null == this.numberCtrlGo)
        {
            if (this.numberCtrl != null)
            {
                this.numberCtrlGo = this.numberCtrl.gameObject;
            }
        }
        else
        {
            int buyCount = mallLogic.CartLogic.ItemCount;
            // An empty cart hides the badge rather than showing zero.
            if (buyCount == 0)
            {
                numberCtrlGo.SetActive(false);
            }
            else
            {
                // "D2" pads to at least two digits: 3 shows as "03", 12 as "12" and 123 as "123".
                numberCtrl.ShowNumber(buyCount.ToString("D2"));
                numberCtrlGo.SetActive(true);
            }
        }
    }


    #region IMallCtrl

    public void OnBuyNowClick(UI_MallItem ctrl)
    {
        if (!GlobalFunc.CheckField("TreasureBoxMallController.OnBuyNowClick", ctrl, this.buyNowCtrl))
        {
            return;
        }
        // BuyGoods is passed as the confirm callback together with the clicked item's data.
        this.buyNowCtrl.ShowImmediatelyBuy(this.BuyGoods, ctrl.CurMallData);
    }

    public void BuyGoods(MallCartLogic cartLogic)
    {
        // Reference comparison tells a purchase from the shared cart apart from one made with any
        // other cart logic.
        this.needClearCart = cartLogic == this.mallLogic.CartLogic;
        string tipMsg = null;
        Dictionary<int, int> curBuyItems = cartLogic.GetAllBuyItems();
        // Checks run in order: empty cart, then nothing selected, then too few tokens; the first
        // that fails sets the message. For example, a cart with two entries and none selected
        // gives MallCartSelectNull.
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
            // The message is compared with a fresh lookup of the same constant, so the currency
            // panel opens only in the token-shortage case.
            if (tipMsg == GameConstDB.Instance.GetConstByKey("TokenNotEnough"))
            {
                this.exchangeCurencyCtrl.OnShowClick();
            }
        }
        else
        {
            var req = new TreasureBoxExchangeReq();
            req.goods = curBuyItems;
            NetworkLogic.SendProto(req);
        }
    }
    #endregion
}

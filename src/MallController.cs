using Protocols;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MallController : UiLogicBase, IMallCtrl
{
    //------------  Basic Data.
    public MallItemShowLogic MallLogic;

    [SerializeField]
    private UI_BuyNowController buyNowCtrl;

    public MallCartController CartUI;

    /// <summary>
    /// Last clicked is buy immediately, not cart item.
    /// </summary>
    private bool isImmediately = false;

    [SerializeField]
    private UIShowTarget showTargetFilter;
    [SerializeField]
    private UIShowTarget showTargetItem;

    #region overrides.

    private bool isInLoading;

    /// <summary>
    /// 已经构建的类型控件.
    /// </summary>
    private UI_ItemShowType _FindItemShowType(IList<UI_ItemShowType> datas, ItemShowType showType)
    {
        UI_ItemShowType curData = null;
        for (int i = datas.Count - 1; i >= 0; --i)
        {
            curData = datas[i];
            if (curData.ShowType == showType)
            {
                return curData;
            }
        }

        return null;
    }

    /// <summary>
    /// Show and firstly choose filter.
    /// </summary>
    private void _ShowAndClickFstShowType(UI_ItemShowType ctrl)
    {
        var fsTrans = ctrl != null ? ctrl.transform : null;
        if (null != fsTrans)
        {
            showTargetFilter.ShowUiElement(fsTrans);
            MallLogic.TypeBtnClick(ctrl);
        }

    }

    public void ShowAndClickFilter(ItemShowType showType)
    {
        var curTypeData = ItemShowTypeDB.Instance.GetShowTypeData(showType);
        if (curTypeData != null)
        {
            UI_ItemShowType curShowTypeUI = null;
            curShowTypeUI = _FindItemShowType(MallLogic.ShowTypeGridInfo.CachedItemCtrls, showType);
            _ShowAndClickFstShowType(curShowTypeUI);
        }
    }

    public void ShowAndMarkItem(int itemId, int needCount)
    {
        var isFind = false;
        UI_MallItem targetMallItem = null;
        foreach (UI_MallItem item in MallLogic.ItemGridInfo.CachedItemCtrls)
        {
            if (item.gameObject.activeInHierarchy && item.CurMallData.MallItemId == itemId)
            {
                if (MallLogic.ItemGridInfo.CachedItemCtrls.Count > MallLogic.ItemGridInfo.LayoutGrid.maxPerLine * 2)
                    showTargetItem.ShowUiElement(item.transform);
                targetMallItem = item;
                item.ShowTargetMark();
                item.OnItemClick();
                isFind = true;
                break;
            }
        }

        if (!isFind)
        {
            Logger.LogError(string.Format("Can not find item {0} in Mall", itemId));
        }
        else if (needCount > 0 && null != targetMallItem)
        {
            if(targetMallItem.CurMallData.IsLock)
                return;
            needCount = Mathf.Min(99, needCount);
            targetMallItem.CurMallData.InitBuyCout = needCount;
            Timer.RegEventSchedule(() => !LoadingManager.Instance.IsLoading(), () =>
            {
                buyNowCtrl.ShowImmediatelyBuy(BuyGoods, targetMallItem.CurMallData);
                targetMallItem.CurMallData.InitBuyCout = 1;
            }, true);
        }
    }

    public void HideAllPanels()
    {
        CartUI.gameObject.SetActive(false);
        buyNowCtrl.gameObject.SetActive(false);
    }

    public void ShowCartUi()
    {
        if (buyNowCtrl.gameObject.activeSelf)
        {
            return;
        }

        if (MallLogic.CartLogic.IsCanOpenCart == false) return;
        TweenControlTips.ShowTweenControl(CartUI.gameObject);
        CartUI.ShowMallCart();
    }

    #endregion

    private void _ReqestNetworkData()
    {
        MallLogic.CartLogic = new MallCartLogic(MallNetworkDB.Instance);
        buyNowCtrl.InitBuyNowCtrl(new MallCartLogic(MallNetworkDB.Instance));

        MallLogic.DefaultShowTypes = SingletonVirtualDataBase<MallShowTypeDB>.Instance.CurActivieShowTypes().ToArray();

        MallNetworkDB.Instance.SerializeLocalMallDatas();
    }

    public void OnClickMallCart()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        ShowCartUi();
    }

    public void OnBackClick()
    {
        SceneManager.Instance.BackToPrevSystem();
        MallLogic.CartLogic.SaveCartData();
    }

    #region overrides

    protected override GameScene CurLogicScene
    {
        get { return GameScene.Mall; }
    }

    protected override void RegNetworkHandlers()
    {
        AddNetworkHandler(ProtoID.CMD_MALL_GETGOODSINFO_RSP, _OnMallGoodsListRsp);
        AddNetworkHandler(ProtoID.CMD_MALL_PLAYER_BUY_MERCHANDISE_RSP, _SureBuyClickRSP);
    }

    public override IEnumerator InitAsync(params object[] args)
    {
        m_CanHideLoading = false;
        _ReqestNetworkData();

        GameMainController.Instance.SetCurrentScene(GameScene.Mall);

        CartUI.InitMallCart(this, MallLogic.CartLogic, null);

        yield return StartCoroutine(_InitMallLogic());

        HideAllPanels();

        MallLogic.DisplayShowTypes(MallLogic.DefaultShowTypes);
        if (SceneManager.PrevScene != GameScene.BoyFriend)
        {
            if (!GlobalFunc.IsEnterBySource(args))
                MallLogic.ShowFirstType();
        }
        else
        {
            ShowAndClickFilter(ItemShowType.Gift);
        }

        MallLogic.ItemGrid.repositionNow = true;
    }

    public override void InitSync(params object[] initDatas)
    {
        LoadingManager.Instance.Hide(LoadingType.General, true);
    }

    public override void FinilizeSync()
    {
        ShaderHelper.Disable();
        MallLogic.OnRelease();
        MallNetworkDB.Instance.Release();
    }

    public override void SaveSystemInfo(bool isRestore)
    {
        var runtimeData = new MallRuntimeSceneData(GameScene.Mall, isRestore);
        SceneManager.Instance.SaveSystemData(runtimeData);
    }

    #endregion

    public void OnBuyNowClick(UI_MallItem ctrl)
    {
        if (CartUI.gameObject.activeSelf)
        {
            return;
        }

        if (false == GlobalFunc.CheckField("MallController.OnBuyNowClick", ctrl, buyNowCtrl))
        {
            return;
        }

        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);

        //氪石余额
        var isEnough = false;
        var str = string.Empty;
        if (GlobalFunc.CheckTokenBalance(ctrl.CurMallData.Token, ctrl.CurMallData.Price))
        {
            isEnough = true;
        }

        //道具锁
        if (ctrl.CurMallData.IsLock)
        {
            str = string.Format(GameConstDB.Instance.GetConstByKey("MallItemLockedBuyDes"), ctrl.CurMallData.UnlockDes.Replace('\n', ' '));
            TipsManager.Instance.ShowSmallTips(str);
            return;
        }

        if(!isEnough)
            GlobalFunc.DoTokenNotEnough(ctrl.CurMallData.Token);
        //立即购买界面
        if (isEnough)
        {
            buyNowCtrl.ShowImmediatelyBuy(BuyGoods, ctrl.CurMallData);
        }
    }

    public void BuyGoods(MallCartLogic cartLogic)
    {
        isImmediately = cartLogic != MallLogic.CartLogic;
        if (isImmediately)
        {
            buyNowCtrl.OnCancelBuyClick();
        }

        string str = null;
        var allBuyItems = cartLogic.GetAllBuyItems();     

        //判断购物车和购买商品
        if (cartLogic.MallCartDatas.Count == 0)
        {
            str = GameConstDB.Instance.GetConstByKey("MallCartNull");
        }
        else if (allBuyItems.Count == 0)
        {
            str = GameConstDB.Instance.GetConstByKey("MallCartSelectNull");
        }
        else
        {
            //判断氪石余额.
            if (!GlobalFunc.CheckTokenBalance(RewardType.Gold, cartLogic.CartTotalPrice(RewardType.Gold)))
            {
                GlobalFunc.DoTokenNotEnough(RewardType.Gold);
                return;
            }
            if (!GlobalFunc.CheckTokenBalance(RewardType.Diamond, cartLogic.CartTotalPrice(RewardType.Diamond)))
            {
                GlobalFunc.DoTokenNotEnough(RewardType.Diamond);
                return;
            }
        }

        if (!string.IsNullOrEmpty(str))
        {
            TipsManager.Instance.ShowSmallTips(str);
        }
        else
        {
            var buyItems = new List<BuyGoodsItem>();
            foreach (var item in allBuyItems)
            {
                buyItems.Add(new BuyGoodsItem() { id = item.Key, count = item.Value });
            }
            var req = new PlayerBuyMerchandiseReq()
            {
                items = buyItems,
                SettlementType = isImmediately ? ESettlementType.Instant : ESettlementType.ShoppingCart
            };
            NetworkLogic.SendProto(req, true);
        }
    }

    public void DeleteCartItem(int mallItemId)
    {
        MallLogic.UpdateItemsState(mallItemId);
    }

    private void _OnMallGoodsListRsp(Protocols.Protocol msgentry)
    {
        var proto = NetworkLogic.ParseProtocol<GetGoodsInfoRsp>(msgentry);
#if !(LOGIC_SERVER || ROBOT)
        if (null != proto)
        {
        }
#endif
    }

    private void _SureBuyClickRSP(Protocols.Protocol proto)
    {
        var rspProto = NetworkLogic.ParseProtocol<PlayerBuyMerchandiseRsp>(proto);

        if (null != rspProto)
        {
            if (rspProto.error == 0)
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("Buy_Success"));

                List<int> hadGettedItems = new List<int>();
                foreach (var item in rspProto.req.items)
                {
                    hadGettedItems.Add(item.id);
                }
                MallNetworkDB.Instance.UpdateMallItemState(hadGettedItems);

                if (!isImmediately)
                {
                    MallLogic.CartLogic.ClearCart(isImmediately);
                    CartUI.ShowMallCart();
                }
            }
            else
            {
                GlobalFunc.ShowNetworkError(rspProto.error);
            }
        }
    }

    private IEnumerator _InitMallLogic()
    {
        var itor = MallLogic.CreateEmptyActor();
        while (itor.MoveNext())
        {
            yield return null;
        }

        MallLogic.InitFields(MallNetworkDB.Instance);
        MallLogic.MallCtrl = this;
    }
}

/*
 * Extends the generic item grid logic for the mall. Clicking an item shows its details and models,
 * points the BuyNow and AddToCart buttons at that item, and moves one shared selection effect
 * under it. Switching type through OnTypeBtnClick then auto-selects the first active item, or
 * shows a nothing-selected state in which both buttons only show a tip. Adding to the cart checks
 * the lock, duplicate and full cases, then plays a two-stage fly animation guarded by
 * isPlayingEffect. Bag updates refresh the owned count and the item's state. SortItems defines the
 * ordering used for item data.
 */
using Protocols;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Logic Actor for mall use.
/// </summary>
[System.Serializable]
public class MallItemShowLogic : ItemShowLogic<UI_MallItem, MallItemData>
{
    /// <summary>
    /// Receives buy-now clicks; ItemInit returns early without setting up any item while this is
    /// null.
    /// </summary>
    public IMallCtrl MallCtrl;
    /// <summary>
    /// Start and end points of the fly-to-cart animation; InitLogic also parks EffectThridPart at
    /// the end point.
    /// </summary>
    public Transform EffectStartTrans;
    public Transform EffectEndTrans;
    public GameObject FlyToCart;

    /// <summary>
    /// Shown at the start point for firstEffectTime before the FlyToCart tween starts.
    /// </summary>
    public GameObject FlyToCartSpark;
    public GameObject EffectThridPart;

    /// <summary>
    /// 购物车数据
    /// </summary>
    [HideInInspector]
    public MallCartLogic CartLogic;

    /// <summary>
    /// 播放购物车动画,mark标识.
    /// </summary>
    private bool isPlayingEffect;

    /// <summary>
    /// Delay passed to Timer.RegSchedule before OnFlyToCartSparkFinished starts the tween.
    /// </summary>
    [SerializeField]
    private float firstEffectTime;

    /// <summary>
    /// Delay before EffectThridPart appears; it is registered at the same moment as
    /// firstEffectTime, so it counts from the click and not from the tween.
    /// </summary>
    [SerializeField]
    private float endEffectTime;

    /// <summary>
    /// Duration given to the FlyToCart tween.
    /// </summary>
    [SerializeField]
    private float SecondEffectDruation;

    /// <summary>
    /// A single selection effect, loaded on first use and moved under whichever item is selected.
    /// </summary>
    private Transform selectEffectTrans;

    /// <summary>
    /// 选中商品时的遮罩
    /// </summary>
    [SerializeField]
    private UIPanelZMask effectMask;

    #region overrides
    /// <summary>
    /// Owned counts above this are shown with the ItemOwnMaxCount text instead of a number.
    /// </summary>
    private int GetShowMaxCount = 999;
    /// <summary>
    /// Hides every effect object and clears the animation flag, so the first add-to-cart can play.
    /// </summary>
    protected override void InitLogic()
    {
        FlyToCart.SetActive(false);
        FlyToCartSpark.SetActive(false);
        if (EffectThridPart != null)
        {
            EffectThridPart.SetActive(false);
            EffectThridPart.transform.position = EffectEndTrans.transform.position;
        }
        isPlayingEffect = false;
    }

    public override void ItemInit(UI_MallItem ctrl, MallItemData data)
    {
        if (false == GlobalFunc.CheckField("MallItemShowLogic.ItemInit", ctrl, data, MallCtrl))
        {
            return;
        }

        // The click handler is set before InitMallItem runs.
        ctrl.ClickHandler = OnMallItemClick;
        ctrl.InitMallItem(data);

    }

    public override void OnTypeBtnClick(UI_ItemShowType showCtrl)
    {
        base.OnTypeBtnClick(showCtrl);
        // After the base type handling, the first visible item is selected automatically.
        ShowFirstTypeItem();
    }

    private void ShowFirstTypeItem()
    {
        var isItemSelected = false;
        if (ItemGridInfo.CachedItemCtrls.Count > 0)
        {
            // Items are tried in cache order, and the loop stops at the first active control.
            for (int i = 0; i < ItemGridInfo.CachedItemCtrls.Count; i++)
            {
                UI_MallItem itemCtrol = ItemGridInfo.CachedItemCtrls[i];
                if (itemCtrol != null && itemCtrol.gameObject.activeSelf)
                {
                    itemCtrol.OnItemClick();
                    isItemSelected = true;
                }

                /// 已选择item就跳出.
                if (isItemSelected)
                {
                    break;
                }
            }
        }

        if (!isItemSelected)
        {
            // With no active item, the detail area shows nothing and both buttons only show a tip.
            DisplaySelectNothing();
            RefreshNothingSelectEvent();
        }

    }

    /// <summary>
    /// Switches type without auto-selecting; MallController's filter jump calls this and then
    /// clicks a specific item itself.
    /// </summary>
    public void TypeBtnClick(UI_ItemShowType showCtrl)
    {
        base.OnTypeBtnClick(showCtrl);
    }

    protected override void OnBagItemUpdate(EventBagItemUpdateInfo updateInfo)
    {
        if (updateInfo == null || UI_MallItem.CurSelectedItem == null || UI_MallItem.CurSelectedItem.CurMallData == null)
        {
            return;
        }

        // Only the selected item's owned-count label changes; for example, an ItemCount of 1200
        // shows the ItemOwnMaxCount text.
        if (updateInfo.ItemId == UI_MallItem.CurSelectedItem.CurMallData.MallItemId)
        {
            SelectCollectCount.text = string.Format(GameConstDB.Instance.GetConstByKey("HasGotItemNumber"),
                updateInfo.ItemCount <= GetShowMaxCount ? updateInfo.ItemCount.ToString() : GameConstDB.Instance.GetConstByKey("ItemOwnMaxCount"));
        }

        //刷新item状态.
        UpdateItemsState(updateInfo.ItemId);
    }

    public void UpdateItemsState(int itemId)
    {
        UI_MallItem target = null;
        // Only a List cache is searched, and Find returns the first control with a matching id.
        if (ItemGridInfo.CachedItemCtrls is List<UI_MallItem>)
        {
            target = (ItemGridInfo.CachedItemCtrls as List<UI_MallItem>).Find(m => m.CurMallData.MallItemId == itemId);
            if (target != null)
            {
                target.UpdateUiInfo();
                // Items that cannot be bought again cause a reposition and a fresh auto-selection.
                HideBuyOnceItem(target.CurMallData.IsCanRepeatGet);
            }
        }
    }

    /// <summary>
    /// 重新排序item.
    /// </summary>
    /// <param name="isCanRepeatBuy">如果是要将一次性的出售商品刷为不显示.刷为false</param>
    private void HideBuyOnceItem(bool isCanRepeatBuy)
    {
        if (!isCanRepeatBuy)
        {
            ItemGrid.Reposition();
            ShowFirstTypeItem();
        }
    }

    public List<MallItemData> SearchMallItems(ItemShowType showType, params StyleType[] types)
    {
        List<MallItemData> suitableItems = new List<MallItemData>();
        // Returns an empty list when there is no network db or types is null.
        if (itemNetworkDb != null && types != null)
        {
            IList<MallItemData> allMallItems = itemNetworkDb.GetItemDatas(showType);
            if (allMallItems != null)
            {
                MallItemData curData;
                // Iterates backwards, so matches come out in the reverse of GetItemDatas order.
                for (int i = allMallItems.Count - 1; i >= 0; --i)
                {
                    curData = allMallItems[i];
                    List<StyleType> typesList = new List<StyleType>(types);
                    // An item matches if either its first or its second style is among types.
                    if (typesList.Contains((StyleType)curData.AssociateItem.firstStyle) || typesList.Contains((StyleType)curData.AssociateItem.secondStyle))
                    {
                        suitableItems.Add(curData);
                    }
                }
            }
        }

        return suitableItems;
    }

    /// <summary>
    /// Ordering: unlocked items before locked, then unowned before owned, then SaleType ascending
    /// with 0 last, then MallItemId ascending. With SaleType values of 0 and 2, the 0 maps to
    /// int.MaxValue, so the result is positive and that item sorts after.
    /// </summary>
    public static int SortItems(MallItemData x, MallItemData y)
    {
        if (x == null || y == null)
        {
            // When either side is null, x is reported as the smaller one.
            return -1;
        }

        int compareResult = 0;

        if(x.IsLock != y.IsLock)
        {
            compareResult = x.IsLock ? 1 : -1;
        }
        else if(x.IsHad != y.IsHad)
        {
            compareResult = x.IsHad ? 1 : -1;
        }
        else if (x.SaleType != y.SaleType)
        {
            int saleTypeX = x.SaleType == 0 ? int.MaxValue : (int)x.SaleType;
            int saleTypeY = y.SaleType == 0 ? int.MaxValue : (int)y.SaleType;
            compareResult = saleTypeX - saleTypeY;
        }
        else
        {
            compareResult = x.MallItemId - y.MallItemId;
        }
        return compareResult;
    }

    #endregion

    private void LoadSelectEffect()
    {
        if (null == selectEffectTrans)
        {
            selectEffectTrans = ResourceMgr.LoadAsset<Transform>(ResourcesType.Effect, "effect_ui_12");
            Vector3 org = selectEffectTrans.localScale;
            // Scaled once at load: x by 745/640 (about 1.164) and y by 950/640 (about 1.484).
            selectEffectTrans.localScale = new Vector3(org.x * 745f / 640f, org.y * 950f / 640f, org.z);
        }
    }

    private void ShowSelectEffect(Transform parent)
    {
        LoadSelectEffect();
        // If loading failed, no effect is shown.
        if (null == selectEffectTrans)
        {
            return;
        }

        // The effect is turned off before reparenting and back on afterwards, so it is re-enabled
        // under the new item.
        selectEffectTrans.gameObject.SetActive(false);
        selectEffectTrans.parent = parent;
        selectEffectTrans.localPosition = Vector3.zero;
        selectEffectTrans.gameObject.SetActive(true);

        if (null != effectMask)
        {
            effectMask.MaskTarget(selectEffectTrans);
        }
    }

    protected virtual bool OnMallItemClick(UI_MallItem ctrl)
    {
        // Returns false without changing the selection when the control, GameMainController or its
        // data is missing.
        if (null == ctrl || !GlobalFunc.CheckField("MallItemShowLogic.OnMallItemClick", GameMainController.Instance, ctrl.CurMallData))
        {
            return false;
        }

        DisplaySelectItemUI(ctrl.CurMallData);
        DisplaySelectModels(ctrl.CurMallData);
        RefreshSelectEvent(ctrl);

        // 被选中效果
        ShowSelectEffect(ctrl.transform);

        return true;
    }

    private void RefreshSelectEvent(UI_MallItem ctrl)
    {
        // Clearing first leaves only the current item's delegates; each closure captures that
        // control.
        BuyNowButton.onClick.Clear();
        BuyNowButton.onClick.Add(new EventDelegate(() =>
        {
            MallCtrl.OnBuyNowClick(ctrl);
        }));

        AddToCartButton.onClick.Clear();
        AddToCartButton.onClick.Add(new EventDelegate(() =>
        {
            OnAddToCart(ctrl);
        }));
    }

    private void RefreshNothingSelectEvent()
    {
        BuyNowButton.onClick.Clear();
        AddToCartButton.onClick.Clear();
        // In the nothing-selected state, both buttons only show the MallSelectIsNull tip.
        BuyNowButton.onClick.Add(new EventDelegate(SelectNothingClick));
        AddToCartButton.onClick.Add(new EventDelegate(SelectNothingClick));
    }

    private void SelectNothingClick()
    {
        TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("MallSelectIsNull"));
    }

    protected void OnAddToCart(UI_MallItem ctrl)
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click1);
        if (!GlobalFunc.CheckField("MallItemShowLogic.OnAddToCart", ctrl, ctrl.CurMallData))
        {
            return;
        }

        if (!ctrl.CurMallData.IsLock)
        {
            // The cart is keyed by MallItemId, so each item can be added only once.
            if (CartLogic.MallCartDatas.ContainsKey(ctrl.CurMallData.MallItemId))
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("MallCartHasFillItem"));
                return;
            }

            if (CartLogic.IsFull)
            {
                TipsManager.Instance.ShowSmallTips(string.Format(GameConstDB.Instance.GetConstByKey("ShoppingCartFull")));
                return;
            }

            // If an animation is already playing, this call does nothing, but the item is still
            // added.
            PlayAddToCartAnim();

            CartLogic.AddCartItem(ctrl.CurMallData);

            ctrl.UpdateUiInfo();
        }
        else //未达到解锁条件，购买时弹出解锁信息
        {
            // Locked items show their unlock description, with newlines replaced by spaces.
            TipsManager.Instance.ShowSmallTips(string.Format(GameConstDB.Instance.GetConstByKey("MallItemLockedBuyDes"), ctrl.CurMallData.UnlockDes.Replace('\n', ' ')));
        }
    }

    private void PlayAddToCartAnim()
    {
        if (isPlayingEffect)
        {
            return;
        }

        isPlayingEffect = true;

        FlyToCartSpark.transform.position = EffectStartTrans.position;
        FlyToCartSpark.SetActive(true);
        if (EffectThridPart != null)
        {
            EffectThridPart.SetActive(false);
        }
        // Both timers are registered together; the first starts the tween and the second shows the
        // third effect part.
        Timer.RegSchedule(firstEffectTime, OnFlyToCartSparkFinished, false);

        Timer.RegSchedule(endEffectTime, () =>
        {
            if (EffectThridPart != null)
            {
                EffectThridPart.gameObject.SetActive(true);
            }
        }, false);
    }

    private void OnFlyToCartSparkFinished()
    {
        if (null == FlyToCart)
        {
            return;
        }

        var tween = FlyToCart.GetComponent<TweenTransform>();
        // Without a TweenTransform, the flight is skipped and FlyToCart is hidden.
        if (null == tween)
        {
            Logger.LogWarning("FlyToCart can't get component TweenTransform.");
            FlyToCart.SetActive(false);
            return;
        }

        tween.from = EffectStartTrans;
        tween.to = EffectEndTrans;
        tween.duration = SecondEffectDruation;
        // Apart from InitLogic, this callback is where isPlayingEffect is cleared, which lets the
        // next add-to-cart animation play.
        tween.SetOnFinished(new EventDelegate.Callback(() =>
        {
            isPlayingEffect = false;
            FlyToCart.SetActive(false);
            FlyToCartSpark.SetActive(false);
        }));
        // Resetting makes every play start again from EffectStartTrans.
        tween.ResetToBeginning();
        tween.PlayForward();

        FlyToCart.SetActive(true);
    }
}

/*
 * A buy-now dialog for one mall item with a quantity stepper. InitBuyNowCtrl must run first to
 * store the cart logic and hook the press events. ShowImmediatelyBuy then empties the cart, adds
 * the item, keeps the item's cart entry in cartData and fills the labels. The plus and minus
 * buttons change the count by one per click or repeatedly while held; each change goes through
 * cartLogic and then UpdateInfo. Confirm passes the cart logic to the stored handler.
 */
using UnityEngine;
using System;
using Protocols;

public class UI_BuyNowController : MonoBehaviour
{
    #region Member
    public UILabel ItemPrice;               //物品单价
    public UILabel ItemName;                //购物名称
    public UISprite ItemIcon;               //物品图标
    public UISprite TokenIconSingle;        //货币图标(花费面板)
    public UISprite TokenIconTotal;         //货币图标(总花费面板)
    public UILabel TotalPrice;              //总花费
    public UILabel ConfirmBuyDesLab;        //确认购买说明

    public UILabel BuyCount;                //购买数量
    public UIButton AddBtn;                 //加按钮
    public UIButton SubtractBtn;            //减按钮

    [SerializeField]
    GameObject scaleContent;                //缩放界面
    /// <summary>
    /// Set by ShowImmediatelyBuy. Confirm does nothing while it is null.
    /// </summary>
    Action<MallCartLogic> sureBuyHandler;  //确定购买回调

    MallCartData cartData;                  //购物车数据
    MallCartLogic cartLogic;                //购物车逻辑

    /// <summary>
    /// The repeat timer for whichever stepper button is held. Both buttons share this one slot.
    /// </summary>
    private Timer.TimerHandler timerHandler;  //长按事件处理
    private MallItemData mallItemData;//商城数据
    /// <summary>
    /// True while either stepper button is held down. Confirm and cancel are ignored during that
    /// time.
    /// </summary>
    private bool isInPress;//是否长按
    #endregion

    public void InitBuyNowCtrl(MallCartLogic cartlogic)
    {
        cartLogic = cartlogic;
        cartLogic.IsChangeCartStatus = false;           //不改变购物数据的状态

        //加／减号长按
        UIEventListener.Get(AddBtn.gameObject).onPress = AddPress;
        UIEventListener.Get(SubtractBtn.gameObject).onPress = SubtractPress;
    }

    /// <summary>
    /// 立即购买
    /// </summary>
    public void ShowImmediatelyBuy(Action<MallCartLogic> sureBuyHandler, MallItemData data)
    {
        this.sureBuyHandler = sureBuyHandler;
        mallItemData = data;

        // Clearing first leaves only this item in the cart, so cartData and the totals refer to it
        // alone.
        cartLogic.ClearCart(true);
        cartLogic.AddCartItem(data);

        // cartData must be found here, because UpdateInfo and both stepper handlers read it
        // without a null check.
        cartLogic.MallCartDatas.TryGetValue(data.MallItemId, out cartData);

        //物品图标
        ItemIcon.atlas = data.Atlas;
        ItemIcon.spriteName = data.ItemIconName;

        //确认购买描述区分类型
        UpdateBuyDesLab(data);

        ItemIcon.MakePixelPerfect();
        //物品名
        ItemName.text = data.Name;
        //货币
        TokenIconSingle.spriteName = UiInfoDB.Instance.GetTokenIcon(data.Token);
        TokenIconSingle.MakePixelPerfect();
        TokenIconTotal.spriteName = TokenIconSingle.spriteName;     //两个价格表里显示的代币贴图名称一致
        TokenIconTotal.MakePixelPerfect();
        //物品单价
        ItemPrice.text = data.Price.ToString();

        UpdateInfo();

        TweenControlTips.ShowTweenControl(scaleContent);
        gameObject.SetActive(true);

    }

    private void UpdateBuyDesLab(MallItemData mallItemData)
    {
        ItemShowType itemType = ItemShowTypeDB.Instance.GetItemShowType(mallItemData.AssociateItem.type);
        // Material, property and gift items fill the confirm text with the Items constant. Every
        // other show type uses Clothes.
        if (itemType == ItemShowType.Material || itemType == ItemShowType.Property || itemType == ItemShowType.Gift)
        {
            ConfirmBuyDesLab.text = string.Format(GameConstDB.Instance.GetConstByKey("ConfirmBuyMallItemDes"), GameConstDB.Instance.GetConstByKey("Items"));
        }
        else
        {
            ConfirmBuyDesLab.text = string.Format(GameConstDB.Instance.GetConstByKey("ConfirmBuyMallItemDes"), GameConstDB.Instance.GetConstByKey("Clothes"));
        }
    }

    //按下加号或者减号按钮的时候,来确定是否是在长按
    public void AddPress(GameObject go, bool ispress)
    {
        isInPress = ispress;
        if (ispress)
        {
            if (timerHandler == null)
            {
                // A timer starts only when none is running. Releasing the button removes the timer
                // and clears the slot, so the next press can start one again.
                timerHandler = Timer.RegSchedule(1, -1, 0.1f, OnAddClick);
            }

        }
        else
        {
            if (timerHandler != null)
            {
                timerHandler.RemoveTimer();
                timerHandler = null;
            }
        }
    }

    public void SubtractPress(GameObject go, bool ispress)
    {
        // Same press handling as AddPress, except the timer calls OnSubtractClick. Both handlers
        // share timerHandler and isInPress.
        isInPress = ispress;
        if (ispress)
        {
            if (timerHandler == null)
            {
                timerHandler = Timer.RegSchedule(1, -1, 0.1f, OnSubtractClick);
            }
        }
        else
        {
            if (timerHandler != null)
            {
                timerHandler.RemoveTimer();
                timerHandler = null;
            }
        }
    }

    #region 响应事件
    /// <summary>
    /// 点击增加按钮
    /// </summary>
    public void OnAddClick()
    {
        // The count is capped at 99. At 99 a click plays no sound and changes nothing.
        if (cartData.BuyCount < 99)
        {
            AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
            cartLogic.ChangeItemBuyCount(cartData.MallItemId, cartData.BuyCount + 1);
            UpdateInfo();
        }
    }

    /// <summary>
    /// 点击减少按钮
    /// </summary>
    public void OnSubtractClick()
    {
        // The count never goes below 1 here. At 1 a click does nothing.
        if (cartData.BuyCount > 1)
        {
            AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
            cartLogic.ChangeItemBuyCount(cartData.MallItemId, cartData.BuyCount - 1);
            UpdateInfo();
        }
    }

    #endregion

    #region 界面更新
    /// <summary>
    /// 更新界面信息
    /// </summary>
    private void UpdateInfo()
    {
        BuyCount.text = cartData.BuyCount.ToString();

        TotalPrice.text = cartData.TotalPrice.ToString();

        // Each button is enabled only where a step is possible: count 1 disables minus and count
        // 99 disables plus. Items that cannot be bought more than once have both buttons disabled.
        AddBtn.isEnabled = cartData.BuyCount < 99;

        SubtractBtn.isEnabled = cartData.BuyCount > 1;
        if (!mallItemData.IsCanRepeatGet)
        {
            AddBtn.isEnabled = false;
            SubtractBtn.isEnabled = false;
        }
    }

    /// <summary>
    /// 点击确定购买
    /// </summary>
    public void OnSureBuyClick()
    {
        if (!isInPress && sureBuyHandler != null)
        {
            AudioController.Instance.PlayUISoundEffect(SoundEffect.Click6);
            sureBuyHandler(cartLogic);
        }
    }

    /// <summary>
    /// 点击取消购买
    /// </summary>
    public void OnCancelBuyClick()
    {
        if (isInPress)
            return;
        // Hides the scaled content first and deactivates the dialog when that tween ends.
        TweenControlTips.HideTweenControl(scaleContent, () => { gameObject.SetActive(false); });

    }
    #endregion

}

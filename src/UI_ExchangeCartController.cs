/*
 * A cart window for exchange purchases. It implements IMallCart so cart item cells can report
 * deletes, count changes and selection back to it. MallCartShow stores the mall controller and
 * cart logic, builds the grid once, fills it from every cart entry and shows the window. Each
 * change goes through cartLogic, and then _UpdateBuyInfo refreshes the select-all toggle and the
 * total for curTokenType. Confirming closes the window and asks the mall controller to buy.
 */
using Protocols;
using UnityEngine;

public class UI_ExchangeCartController : MonoBehaviour, IMallCart
{
    #region Member
    public UI_CartItemShow CartItemPrefab;          //购物车物品预设
    public UIGrid LayoutGrid;                       //网格布局
    public UIScrollView CartScrollView;             //滑动区域
    public UILabel TokenPrice;                      //代币价格
    public UIToggle SelectAllToggle;                //全选按钮

    GridShowInfo<UI_CartItemShow, MallCartData> cartGridInfo;   //物品显示控制

    [SerializeField]
    RewardType curTokenType;        //当前代币类型
    [SerializeField]
    GameObject scaleContent;                //缩放界面布局

    MallCartLogic cartLogic;
    IMallCtrl mallCtrl;

    #endregion

    void InitField()
    {
        // The grid helper is created on the first show only and reused on later shows.
        if (cartGridInfo == null)
        {
            cartGridInfo = new GridShowInfo<UI_CartItemShow, MallCartData>(CartItemPrefab, LayoutGrid, CartScrollView);
            // Each cell receives its cart entry and this controller.
            cartGridInfo.InitCallback = (show, data) =>
            {
                show.UpdateItemInfo(data, this);//刷新Items当前显示在购物车中的物品
            };

        }
    }

    public void MallCartShow(IMallCtrl mallCtrl, MallCartLogic cartLogic)
    {
        this.mallCtrl = mallCtrl;
        this.cartLogic = cartLogic;
        InitField();

        // The cart dictionary's values are copied into a new list, so the grid shows every entry.
        UI_CommonLogic.ShowScrollGrid(cartGridInfo, new System.Collections.Generic.List<MallCartData>(cartLogic.MallCartDatas.Values));
        _UpdateBuyInfo();

        // Grid layout and scroll position are reset after the show tween completes.
        TweenControlTips.ShowTweenControl(scaleContent, () =>
        {
            cartGridInfo.LayoutGrid.Reposition();
            cartGridInfo.ScrollView.ResetPosition();
        });

        SelectAllToggle.value = cartLogic.IsAllItemSelected;

        gameObject.SetActive(true);
    }
    /// <summary>
    /// 点击确定购买按钮
    /// </summary>
    public void OnSureBuyClick()
    {
        // The window starts closing before the buy request goes to mallCtrl.
        OnCancelClick();
        mallCtrl.BuyGoods(cartLogic);
    }

    /// <summary>
    /// 点击取消按钮
    /// </summary>
    public void OnCancelClick()
    {
        TweenControlTips.HideTweenControl(scaleContent, () => { gameObject.SetActive(false); });
    }

    /// <summary>
    /// 点击选中全部
    /// </summary>
    public void OnSelectAllClick()
    {
        // Only active cells whose toggle differs from the new value are changed. Each change goes
        // through SelectedItem, so the cart logic and totals follow.
        bool isSelectAll = SelectAllToggle.value;

        //循环遍历所有购物车元素进行更新
        foreach (UI_CartItemShow itemShow in cartGridInfo.CachedItemCtrls)
        {
            if (itemShow != null && itemShow.gameObject.activeInHierarchy)
            {
                if (itemShow.SelectToggle.value != isSelectAll)
                {
                    itemShow.ChangeSelectedState(isSelectAll);
                    SelectedItem(itemShow.CurCartData, isSelectAll);
                }
            }
        }
    }

    #region IMallCart实现
    /// <summary>
    /// 添加物品 由外界添加购买的数据
    /// </summary>
    public void AddItem(MallItemData data)
    {
        // Only the cart data changes here. No cell or total is refreshed.
        cartLogic.AddCartItem(data);
        //这里由外界逻辑进行控制 是否在商城中创建物品UI
    }

    /// <summary>
    /// 删除购物车中的物品
    /// </summary>
    /// <param name="data"></param>
    public void DeleteItem(MallCartData data)
    {
        cartLogic.RemoveCartItem(data);

        // The grid reposition and scroll reset are scheduled through Timer rather than run inline.
        Timer.RegSchedule(0, () =>
        {
            LayoutGrid.Reposition();
            CartScrollView.ResetPosition();
        }, false);

        _UpdateBuyInfo();
    }

    /// <summary>
    /// 修改物品数量 后在商城和购物车中显示
    /// </summary>
    public void ChangeItemBuyCount(MallCartData data, int newCount)
    {
        cartLogic.ChangeItemBuyCount(data.MallItemId, newCount);

        _UpdateBuyInfo();
    }

    /// <summary>
    ///  选择开关 选中购买的物品
    /// </summary>
    public void SelectedItem(MallCartData data, bool isBuy)
    {
        // A call with the state the entry already has does nothing, so the cart is not changed
        // again.
        if (data.IsSelected != isBuy)
        {
            cartLogic.ChangeItemBuyState(data.MallItemId, isBuy);
            SelectAllToggle.value = cartLogic.IsAllItemSelected;

            _UpdateBuyInfo();
        }
    }

    #endregion

    /// <summary>
    /// 更新购物车的信息
    /// </summary>
    private void _UpdateBuyInfo()
    {
        // The select-all toggle is kept in step with the cart, so it clears as soon as any entry
        // is deselected.
        SelectAllToggle.value = cartLogic.IsAllItemSelected;
        TokenPrice.text = cartLogic.CartTotalPrice(curTokenType).ToString();
    }

}

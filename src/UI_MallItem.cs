/*
 * Displays one shop item cell. InitMallItem fills name, icon, price, discount, lock and status
 * marks from a MallItemData, or hides the cell. Selection is shared by all cells through the
 * static selectedItem, so at most one SelectedMark is on. Clicks go through ClickHandler, which
 * may refuse selection, and disabling the selected cell clears the selection.
 */
using System;
using UnityEngine;

/// <summary>
/// 商城道具
/// </summary>
public class UI_MallItem : MonoBehaviour
{
    /// <summary>
    /// 商城道具当前选中状态
    /// 同一时刻，只会有一个道具选中
    /// </summary>
    public static UI_MallItem CurSelectedItem
    {
        get
        {
            return selectedItem;
        }
        // Clears the old mark, then toggles: assigning the current item again sets null. With A
        // selected, setting A gives no selection and setting B selects B.
        private set
        {
            if (selectedItem != null)
            {
                selectedItem.SelectedMark.enabled = false;
            }

            selectedItem = (selectedItem == value ? null : value);

            if (selectedItem != null)
            {
                selectedItem.SelectedMark.enabled = true;
            }
        }
    }

    public UILabel ItemName;                 //商品名称
    public UISprite ItemIcon;                    //商品贴图
    public UISprite TokenSprite;         //Token贴图
    public UILabel TokenNumber;    //显示Token数量Label
    public UILabel DiscountOriginalPrice;     //原价
    public UILabel DiscountPrice;       //打折后价格
    public UISprite DiscoutLineSprite;   //打折线
    public GameObject DiscountPirceGameobject;     //打折控件对象 用于控制显示 
    public UISprite BgSprite;// Cell的底图

    public UISprite SelectedMark;    //道具选中状态标记
    public UISprite HadMark;    //IsHad时候用这个显示
    public GameObject IsInCart; //购物车
    public UISprite NewItemMark;    //Newmark，应该是“新”字
                                    // 售空
    public GameObject SelledOutMark;

    [SerializeField]
    private GameObject targetMark;    //不应作废的道具，如“天赐勇气”，引导目标提示

    public UILabel LockTips;    //商城道具锁定原因的文本提示

    /// <summary>
    /// Token UI状态的坐标
    /// </summary>
    public Vector3 TokenUpPos;
    /// <summary>
    /// Token非Ui的坐标
    /// </summary>
    public Vector3 TokenDownPos;
    /// <summary>
    /// Token的Transform组件
    /// </summary>
    public Transform TokenTrans;
    /// <summary>
    /// 点击事件回调，返回一个Bool类型的值代表，该道具是否可被选中
    /// </summary>
    public Func<UI_MallItem, bool> ClickHandler;
    /// <summary>
    /// 当前ItemCell的数据
    /// </summary>
    public MallItemData CurMallData;

    static UI_MallItem selectedItem = null;

    /// <summary>
    /// 给新手引导使用的
    /// </summary>
    public void ShowTargetMark()
    {
        targetMark.SetActive(true);
    }

    /// <summary>
    /// 更新传递进来的道具信息
    /// </summary>
    /// <param name="data"></param>
    public void InitMallItem(MallItemData data)
    {
        // A zero ItemId hides the cell and leaves CurMallData unchanged.
        if (data.ItemId == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        // Marks are cleared first so a reused cell keeps nothing from its previous item.
        _HideAttachedUi();

        CurMallData = data;

        InitLabel();
        UpdateUiInfo();

        gameObject.name = data.Name;
    }
    /// <summary>
    /// 装备数据更新 更新数量信息
    /// </summary>
    void InitLabel()
    {
        ItemName.text = CurMallData.Name; //获取商品名称
                                         // 加载物品图片
        ItemIcon.atlas = CurMallData.Atlas ?? ItemIcon.atlas;
        ItemIcon.spriteName = CurMallData.ItemIconName;
       
        TokenNumber.text = CurMallData.Price.ToString();
        //Token图片
        if (TokenSprite != null)
        {
            TokenSprite.spriteName = UiInfoDB.Instance.GetTokenIcon(CurMallData.Token);
        }
        //开启锁定UI
        LockTips.gameObject.SetActive(CurMallData.IsLock);
        if (CurMallData.IsLock)
        {
            LockTips.text = CurMallData.UnlockDes;
        }

        // Activated here; UpdateUiInfo, called next, may still hide the cell for an owned
        // non-repeatable item.
        base.gameObject.SetActive(true);

        //有折扣时 
        var blDiscount = IsDiscount(CurMallData.Discount);
        if (blDiscount)
        {
            DisplayDiscountPrice();
        }

        // Discounted items show the discount widget in place of the plain price label.
        DiscountPirceGameobject.SetActive(blDiscount);
        TokenNumber.gameObject.SetActive(!blDiscount);
    }
    /// <summary>
    /// 物品界面各种状态的Ui
    /// </summary>
    public void UpdateUiInfo()
    {
        if (GlobalFunc.CheckField("UI_MallItem.InitMallItem", CurMallData))
        {
            //去掉不可重复购买的
            if (!CurMallData.IsCanRepeatGet && GameMainController.Instance.GetPackageNetData.OwnedItem(CurMallData.MallItemId))
            {
                gameObject.SetActive(false);
                return;
            }

            //NewItem
            NewItemMark.enabled = CurMallData.SaleType == SaleType.New && !CurMallData.IsHad && !CurMallData.IsInGoodsCart;
            //售空
            SelledOutMark.gameObject.SetActive(CurMallData.IsSelledOut);
            //IsInCart  购物车
            IsInCart.SetActive(CurMallData.IsInGoodsCart);
            // 已拥有
            HadMark.enabled = CurMallData.IsHad;
        }
    }

    /// <summary>
    /// 是否已经打折并且打折在0-100之间
    /// </summary>
    /// <param name="discount"></param>
    /// <returns></returns>
    bool IsDiscount(int discount)
    {
        // Discount is a percentage of the price; only 1 to 99 counts, so 0 and 100 show the plain
        // price.
        return discount > 0 && discount < 100;
    }

    /// <summary>
    /// 打折时显示的字体样式
    /// </summary>
    private void DisplayDiscountPrice()
    {
        // Rounds half up. Price 10 at 45 gives 4.5 + 0.5 = 5.0, so 5; price 99 at 75 gives 74.25 +
        // 0.5, truncated to 74.
        DiscountPrice.text = ((int)(CurMallData.Price / 100f * CurMallData.Discount + 0.5f)).ToString();
        DiscountOriginalPrice.text = CurMallData.Price.ToString();
        // The strike line spans half the original-price label and sits left of centre by half its
        // width plus 5; a label width of 60 gives width 30 at x = -20.
        DiscoutLineSprite.width = DiscountOriginalPrice.width / 2;
        DiscoutLineSprite.transform.localPosition = new Vector3(-DiscoutLineSprite.width / 2 - 5, 0, 0);
    }

    /// <summary>
    /// 鼠标左键单击
    /// </summary>
    public void OnItemClick()
    {
        if (ClickHandler != null)
        {
            // With a handler, clicking an already selected cell does nothing and the handler is
            // not asked; a true answer selects this cell. Without a handler, the setter toggles,
            // so a second click deselects.
            if (CurSelectedItem != this && ClickHandler(this))
            {
                CurSelectedItem = this;
            }
        }
        else
        {
            CurSelectedItem = this;
        }
    }

    /// <summary>
    /// 清除选中状态
    /// </summary>
    public void CancelSelectedState()
    {
        if (CurSelectedItem == this)
        {
            CurSelectedItem = null;
        }
    }

    //隐藏附加在ItemCell上的Ui
    void _HideAttachedUi()
    {
        targetMark.SetActive(false);
        NewItemMark.enabled = false;
        HadMark.enabled = false;
        SelectedMark.enabled = false;
        LockTips.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Clears the shared selection so it does not keep pointing at this disabled cell.
        if (CurSelectedItem == this)
        {
            CurSelectedItem = null;
        }
    }
}

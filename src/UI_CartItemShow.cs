/*
 * Binds one cart entry and relays the player's changes to the cart interface: count changes,
 * selection and deletion each go to the cart, and the labels are refreshed from the entry's data
 * afterwards.
 */
using Protocols;
using UnityEngine;

/// <summary>
/// One goods entry in the cart: the goods, how many to buy and their price, whether it is chosen
/// for the purchase, and removing it.
/// </summary>
public class UI_CartItemShow : MonoBehaviour
{
    public const int MaxBuyCount = 99;
    public UILabel NameLabel;
    public UISprite IconSprite;
    public UISprite TokenSprite;
    public UILabel CountLabel;
    public UILabel PriceLabel;
    public UIToggle SelectToggle;
    private IMallCart m_Cart;

    public MallCartData CurCartData { get; private set; }

    public void UpdateItemInfo(MallCartData data, IMallCart cart)
    {
        CurCartData = data;
        m_Cart = cart;
        MallItemData goods = data.MallData;
        NameLabel.text = goods.Name;
        // Goods with no atlas keep the sprite's current atlas.
        IconSprite.atlas = goods.Atlas ?? IconSprite.atlas;
        IconSprite.spriteName = goods.ItemIconName;
        TokenSprite.spriteName = UiInfoDB.Instance.GetTokenIcon(goods.Token);
        SelectToggle.value = data.IsSelected;
        UpdateCount();
        gameObject.SetActive(true);
    }

    private void UpdateCount()
    {
        CountLabel.text = CurCartData.BuyCount.ToString();
        // Count and price are read back from the entry data, so they show whatever the cart left
        // there.
        PriceLabel.text = CurCartData.TotalPrice.ToString();
    }

    /// <summary>
    /// Sets the toggle and the data directly, without telling the cart.
    /// </summary>
    public void ChangeSelectedState(bool isSelected)
    {
        SelectToggle.value = isSelected;
        CurCartData.IsSelected = isSelected;
    }

    /// <summary>
    /// Goods that can be had only once stay at one.
    /// </summary>
    private void ChangeCount(int count)
    {
        int max = CurCartData.MallData.IsCanRepeatGet ? MaxBuyCount : 1;
        // Goods that can't be had again at count 1: Add asks for 2, clamps to 1, equals the
        // current count and returns without calling the cart.
        count = Mathf.Clamp(count, 1, max);
        if (count == CurCartData.BuyCount)
        {
            return;
        }
        m_Cart.ChangeItemBuyCount(CurCartData, count);
        UpdateCount();
    }

    public void OnClickAdd()
    {
        ChangeCount(CurCartData.BuyCount + 1);
    }

    public void OnClickSubtract()
    {
        ChangeCount(CurCartData.BuyCount - 1);
    }

    public void OnClickSelect()
    {
        // The toggle has already flipped on click; the cart hears only when it differs from the
        // entry's stored state.
        if (SelectToggle.value != CurCartData.IsSelected)
        {
            m_Cart.SelectedItem(CurCartData, SelectToggle.value);
        }
    }

    public void OnClickDelete()
    {
        gameObject.SetActive(false);
        m_Cart.DeleteItem(CurCartData);
    }
}

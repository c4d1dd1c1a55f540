/*
 * Shopping contracts: a cart that adds, removes, re-counts and selects entries, and a controller
 * that buys goods and deletes cart items. It also holds an internal pairing of an item with the
 * level that unlocks it.
 */
using System;

public interface IMallCart
{
    void AddItem(MallItemData data);
    void DeleteItem(MallCartData data);
    void ChangeItemBuyCount(MallCartData data, int newCount);
    void SelectedItem(MallCartData data, bool isBuy);
}

public interface IMallCtrl
{
    void OnBuyNowClick(UI_MallItem ctrl);
    void BuyGoods(MallCartLogic cartLogic);
    void DeleteCartItem(int mallItemId);
}

[Serializable]
internal struct MallItemUnlockData
{
    public int ItemId;
    public int UnlockLevelId;
}

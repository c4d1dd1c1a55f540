using System;
using Protocols;

/// <summary>
/// One goods entry of a shop as its screens show it: the goods id, the item it hands out, the
/// price in Token, the discount (percent, 1-99 counts) and its state for the player.
/// </summary>
public class MallItemData
{
    public int MallItemId;
    public int ItemId;
    public string Name;
    public UIAtlas Atlas;
    public string ItemIconName;
    public RewardType Token;
    public int Price;
    public int Discount;
    public int InitBuyCout = 1;
    public SaleType SaleType;
    public int ArrangementOrder;
    public int RecommendOrder;
    public bool IsLock;
    public int UnlockCondition;
    public bool IsHad;
    public int HasItemCount;
    public bool IsInGoodsCart;
    public bool IsSelledOut;

    public ItemData AssociateItem
    {
        get { return ItemDB.Instance.GetItemById(ItemId); }
    }

    /// <summary>
    /// The goods' own entry in the item table.
    /// </summary>
    public ItemData GoodsData
    {
        get { return ItemDB.Instance.GetItemById(MallItemId); }
    }

    /// <summary>
    /// Clothes are bought once; other items again and again.
    /// </summary>
    public bool IsCanRepeatGet
    {
        get
        {
            ItemData item = AssociateItem;
            return item == null || item.type > ItemType.ItemPartBegin;
        }
    }

    /// <summary>
    /// What unlocks the goods: the level of UnlockCondition.
    /// </summary>
    public string UnlockDes
    {
        get
        {
            LevelData level = LevelDB.Instance.GetLevelById(UnlockCondition);
            return string.Format(GameConstDB.Instance.GetConstByKey("MallItemUnlockDes"),
                LevelDB.Instance.GetLevelShortDes(UnlockCondition), level != null ? level.LevelName : string.Empty);
        }
    }
}

/// <summary>
/// A goods entry in the shopping cart.
/// </summary>
public class MallCartData
{
    public MallItemData MallData;
    public int BuyCount;
    public bool IsSelected;

    public int MallItemId
    {
        get { return MallData.MallItemId; }
    }

    public RewardType Token
    {
        get { return MallData.Token; }
    }

    /// <summary>
    /// The price of one, discounted when the discount is 1-99 percent (rounded).
    /// </summary>
    public int SinglePrice
    {
        get
        {
            if (MallData.Discount > 0 && MallData.Discount < 100)
            {
                return (int)(MallData.Price / 100f * MallData.Discount + 0.5f);
            }
            return MallData.Price;
        }
    }

    public int TotalPrice
    {
        get { return SinglePrice * BuyCount; }
    }

    /// <summary>
    /// The goods stay until the entry is reused: MallCartLogic reads Token after clearing.
    /// </summary>
    public void ClearData()
    {
        BuyCount = 0;
        IsSelected = false;
    }
}

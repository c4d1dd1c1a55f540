/// <summary>
/// An item as worn: its id, its slot and the model file it loads (the item's icon name plus
/// ".clh", which is also the loaded asset's name).
/// </summary>
public class FittingItemInfo
{
    public const string RES_EXT = ".clh";
    public int itemid;
    public ItemType type;
    public string resName;

    public FittingItemInfo(int itemId) : this(ItemDB.Instance.GetItemById(itemId))
    {
        itemid = itemId;
    }

    public FittingItemInfo(ItemData data)
    {
        if (data != null)
        {
            itemid = data.id;
            type = data.type;
            resName = data.icoName + RES_EXT;
        }
    }

    /// <summary>
    /// From a loaded asset's name; the item is the one whose model file it is.
    /// </summary>
    public FittingItemInfo(string assetName)
    {
        resName = assetName;
        foreach (ItemData data in ItemDB.Instance.items)
        {
            if (data.icoName + RES_EXT == assetName || data.icoName == assetName)
            {
                itemid = data.id;
                type = data.type;
                break;
            }
        }
    }

    public ItemData GetItemData
    {
        get { return ItemDB.Instance.GetItemById(itemid); }
    }
}

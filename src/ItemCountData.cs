/// <summary>
/// An item and how many of it (the gift bags to open).
/// </summary>
public class ItemCountData
{
    public ItemData mData;
    public int count;
}

/// <summary>
/// Bounds of the ItemType ranges: from Suit up the types are no clothing pieces.
/// </summary>
public static class EItemType
{
    public const ItemType Suit = ItemType.ItemPartBegin;
}

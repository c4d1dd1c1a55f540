/*
 * Item vocabulary for wardrobe and inventory: colours, focus areas, score grades, display
 * categories, slot and kind types, sources, and sale tags. It also holds a query interface that
 * returns item lists by display category or by slot type.
 */
using System;
using System.Collections.Generic;

public interface IItemNetworkDb<TData>
{
    /// <summary>
    /// The two overloads differ only in their enum parameter. A literal 0 converts implicitly to
    /// any enum, so GetItemDatas(0) matches both and fails to compile as ambiguous; the argument
    /// needs a cast or a named member.
    /// </summary>
    IList<TData> GetItemDatas(ItemShowType showType);
    IList<TData> GetItemDatas(ItemType itemType);
}

/// <summary>
/// NULL is 0, so an unset colour reads as NULL.
/// </summary>
public enum ItemColor
{
    NULL = 0,
    Red = 1,
    Orange = 2,
    Yellow = 3,
    Green = 4,
    Blue = 5,
    Purple = 6,
    Pink = 7,
    Black = 8,
    White = 9,
    Colourful = 10,
}

public enum ItemFocusPart
{
    None = 0,
    Top = 1,
    Middle = 2,
    Bottom = 3,
}

/// <summary>
/// A lower value means a better grade: SS is 0 and F is 5, so SS &lt; S holds. NULL at 6 sorts
/// after every real grade.
/// </summary>
public enum ItemScoreGrade
{
    SS = 0,
    S = 1,
    A = 2,
    B = 3,
    C = 4,
    F = 5,
    NULL = 6,
}

/// <summary>
/// Base categories use 0–13. AccessoryBegin 20, MakeupBegin 40 and PropertyBegin 60 each open a
/// band: accessory kinds take 21–27, makeup kinds 41–43 and property kinds 61–68. For example,
/// Headwear 21 lies above 20 and below 40.
/// </summary>
public enum ItemShowType
{
    None = 0,
    Recommend = 1,
    Hair = 2,
    Dress = 3,
    Coat = 4,
    Pants = 5,
    Socks = 6,
    Shoes = 7,
    Cloak = 8,
    Accessory = 9,
    Makeup = 10,
    Property = 11,
    Clothes = 12,
    All = 13,
    AccessoryBegin = 20,
    Headwear = 21,
    Face = 22,
    Earring = 23,
    Necklace = 24,
    Bracelet = 25,
    Hand = 26,
    SpAccessory = 27,
    MakeupBegin = 40,
    FaceMakeup = 41,
    Skin = 42,
    Tattoo = 43,
    PropertyBegin = 60,
    Material = 61,
    Gift = 62,
    Scroll = 63,
    Special = 64,
    Drawing = 65,
    GemStone = 66,
    Skill = 67,
    Ornaments = 68,
}

/// <summary>
/// Its values 0–9 pair one by one with PropSource; for example, Manufacture and manufacture are
/// both 3.
/// </summary>
public enum ItemSoureType
{
    level = 0,
    Drama = 1,
    Mall = 2,
    Manufacture = 3,
    Achievement = 4,
    VIP = 5,
    Registration = 6,
    SevenDay = 7,
    Other = 8,
    CannotGet = 9,
}

/// <summary>
/// Wearable slots use 0–25, with Head and Hand at 50 and 51; ItemPartCount 52 is one more than
/// Hand. Non-wearable kinds run from Material 101 to Ticket 110, just above ItemPartBegin 100, and
/// GiftPack sits apart at 120.
/// </summary>
public enum ItemType
{
    Hair = 0,
    Dress = 1,
    Coat = 2,
    Pants = 3,
    Socks = 4,
    Shoes = 5,
    Headwear = 6,
    Face = 7,
    LeftShoulders = 8,
    RightShoulders = 9,
    Gloves = 10,
    Wing = 11,
    Hip = 12,
    Lefthand = 13,
    Righthand = 14,
    Makeup = 15,
    Skin = 16,
    Tattoo = 17,
    Earring = 18,
    Necklace = 19,
    Bangle = 20,
    Anklet = 21,
    Leglet = 22,
    Shoulder = 23,
    Cloak = 24,
    Waist = 25,
    Head = 50,
    Hand = 51,
    ItemPartCount = 52,
    ItemPartEnd = 99,
    ItemPartBegin = 100,
    Material = 101,
    Drawing = 102,
    Gift = 103,
    Package = 104,
    Special = 105,
    Scroll = 106,
    Gem = 107,
    Crystal = 108,
    Skill = 109,
    Ticket = 110,
    GiftPack = 120,
}

[Serializable]
public struct ItemUnlockData
{
    public int ItemId;
    public int ConditionId;
}

public enum PropSource
{
    level = 0,
    scenario = 1,
    mall = 2,
    manufacture = 3,
    achievement = 4,
    vip = 5,
    sign = 6,
    sevenDay = 7,
    others = 8,
    unacquirable = 9,
}

public enum SaleType
{
    None = 0,
    New = 1,
    Discount = 2,
}

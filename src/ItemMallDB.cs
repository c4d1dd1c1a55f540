using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商城商品表: the goods of the mall; a row sells while now lies in [StartTime, EndTime] (an
/// empty bound is open).
/// </summary>
public class ItemMallDB : SingletonVirtualDataBase<ItemMallDB>
{
    [SerializeField]
    [DbField(DbFieldType.List)]
    List<ItemMallData> MallDatas = new List<ItemMallData>();

    /// <summary>
    /// The goods that sell itemId, or null.
    /// </summary>
    public ItemMallData GetItemMallDataById(int itemId)
    {
        return MallDatas.Find(m => m.ItemId == itemId);
    }

    public List<ItemMallData> GetCurActiveMallItemData()
    {
        DateTime now = DateTime.Now;
        return MallDatas.FindAll(m => m.IsActive(now));
    }
}

[Serializable]
public class ItemMallData
{
    public int Id;
    public int ItemId;
    /// <summary>
    /// 0 money, else diamonds.
    /// </summary>
    public int PayType;
    public int Price;
    public bool IsOnDiscount;
    public int Discount = 100;
    /// <summary>
    /// A SaleType value.
    /// </summary>
    public int DisplayLabel;
    /// <summary>
    /// ';'-separated mall labels (MallShowTypeDB) and orders (arrangement;recommend).
    /// </summary>
    public string Lables = string.Empty;
    public string Order = string.Empty;
    public string StartTime = string.Empty;
    public string EndTime = string.Empty;

    public bool IsActive(DateTime now)
    {
        DateTime time;
        if (!string.IsNullOrEmpty(StartTime) && DateTime.TryParse(StartTime, out time) && now < time)
            return false;
        if (!string.IsNullOrEmpty(EndTime) && DateTime.TryParse(EndTime, out time) && now > time)
            return false;
        return true;
    }
}

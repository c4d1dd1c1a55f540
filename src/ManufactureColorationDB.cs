using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 染色表: the dye recipes, one per product.
/// </summary>
public class ManufactureColorationDB : SingletonVirtualDataBase<ManufactureColorationDB>
{
    [DbField(DbFieldType.List)]
    public List<ColorationData> ColorationDatas = new List<ColorationData>();

    public ColorationData GetDataByID(int productId)
    {
        return ColorationDatas.Find(m => m.ProductId == productId);
    }

    /// <summary>
    /// The recipe the item is the product or a material of.
    /// </summary>
    public ColorationData GetDataByAnyId(int itemId)
    {
        return ColorationDatas.Find(m => m.ProductId == itemId || m.Material1Id == itemId || m.Material2Id == itemId);
    }

    /// <summary>
    /// The products the item table knows.
    /// </summary>
    public List<ItemData> GetAllData()
    {
        List<ItemData> items = new List<ItemData>();
        foreach (ColorationData data in ColorationDatas)
        {
            ItemData item = ItemDB.Instance.GetItemById(data.ProductId);
            if (item != null)
            {
                items.Add(item);
            }
        }
        return items;
    }
}

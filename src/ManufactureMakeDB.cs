using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 制作表: the clothes that can be made, with their drawing paper, gold and materials.
/// </summary>
public class ManufactureMakeDB : SingletonVirtualDataBase<ManufactureMakeDB>
{
    [DbField(DbFieldType.List)]
    public List<MakeData> MakeDatas = new List<MakeData>();

    public MakeData GetDataByID(int productId)
    {
        return MakeDatas.Find(m => m.ProductId == productId);
    }

    /// <summary>
    /// The products the item table knows.
    /// </summary>
    public List<ItemData> GetAllData()
    {
        List<ItemData> items = new List<ItemData>();
        foreach (MakeData data in MakeDatas)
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

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mall's tabs: each has the label goods name it by (ItemMallData.Lables), the item types it
/// takes and whether it is open now. Lookups that find no tab give ItemShowType.All.
/// </summary>
public class MallShowTypeDB : SingletonVirtualDataBase<MallShowTypeDB>
{
    [SerializeField]
    [DbField(DbFieldType.List)]
    List<MallShowTypeData> ShowTypes = new List<MallShowTypeData>();

    public List<ItemShowType> CurActivieShowTypes()
    {
        List<ItemShowType> types = new List<ItemShowType>();
        foreach (MallShowTypeData data in ShowTypes)
        {
            if (data.IsActive)
            {
                types.Add(data.ShowType);
            }
        }
        return types;
    }

    public ItemShowType GetMallItemShowType(string label)
    {
        MallShowTypeData data = ShowTypes.Find(m => m.Label == label);
        return data != null ? data.ShowType : ItemShowType.All;
    }

    public ItemShowType GetMallItemShowTypeByItemType(ItemType itemType)
    {
        MallShowTypeData data = ShowTypes.Find(m => m.ItemTypes.Contains(itemType));
        return data != null ? data.ShowType : ItemShowType.All;
    }
}

[Serializable]
public class MallShowTypeData
{
    public ItemShowType ShowType;
    public string Label;
    public bool IsActive = true;
    public List<ItemType> ItemTypes = new List<ItemType>();
}

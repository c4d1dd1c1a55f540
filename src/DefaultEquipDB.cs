/*
 * Maps an item type to its default garment: each DefaultDressData row links a type to an item id,
 * and GetDefaultClothName resolves that id through ItemDB to an icon name with ".clh" appended.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DefaultEquipDB : SingletonVirtualDataBase<DefaultEquipDB>
{
    [DbField(DbFieldType.List)] public List<DefaultDressData> DefaultCloths = new List<DefaultDressData>();

    public bool IsDefaultType(ItemType type)
    {
        return GetDefaultDressData(type) != null;
    }

    public string GetDefaultClothName(ItemType type)
    {
        DefaultDressData data = GetDefaultDressData(type);
        if (data != null)
        {
            var item = ItemDB.Instance.GetItemById(data.ItemId);
            if (item != null)
            {
                return item.icoName + ".clh";
            }
        }
        // No row for the type, or an item id that ItemDB cannot find, gives an empty string.
        return string.Empty;
    }

    DefaultDressData GetDefaultDressData(ItemType type)
    {
        return DefaultCloths.Find(m => m.Type == type);
    }
}

[Serializable]
public class DefaultDressData
{
    public ItemType Type;
    public int ItemId;
}

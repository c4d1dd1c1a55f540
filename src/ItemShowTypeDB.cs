using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 展示类型表: the tabs items are shown under. A row names its parent tab (None for a
/// first-class tab) and the item types it shows itself; a tab without children is a leaf.
/// </summary>
public class ItemShowTypeDB : SingletonVirtualDataBase<ItemShowTypeDB>
{
    [DbField(DbFieldType.List)]
    public List<ShowTypeData> ShowTypes = new List<ShowTypeData>();

    public ShowTypeData GetShowTypeData(ItemShowType showType)
    {
        return ShowTypes.Find(m => m.ShowType == showType);
    }

    public string GetShowName(ItemShowType showType)
    {
        ShowTypeData data = GetShowTypeData(showType);
        return data != null ? data.ShowName : string.Empty;
    }

    public bool IsLeafNode(ItemShowType showType)
    {
        return !ShowTypes.Exists(m => m.ParentType == showType && m.ShowType != showType);
    }

    /// <summary>
    /// The leaf tab that shows the item type, None when no tab does.
    /// </summary>
    public ItemShowType GetItemShowType(ItemType itemType)
    {
        ShowTypeData data = ShowTypes.Find(m => IsLeafNode(m.ShowType) && Array.IndexOf(m.ItemTypes, itemType) >= 0);
        return data != null ? data.ShowType : ItemShowType.None;
    }

    /// <summary>
    /// The first-class tab above the item type's leaf tab.
    /// </summary>
    public ItemShowType GetItemFirstClassShowType(ItemType itemType)
    {
        ItemShowType showType = GetItemShowType(itemType);
        ShowTypeData data = GetShowTypeData(showType);
        for (int depth = 0; data != null && data.ParentType != ItemShowType.None && depth < ShowTypes.Count; depth++)
        {
            showType = data.ParentType;
            data = GetShowTypeData(showType);
        }
        return showType;
    }

    /// <summary>
    /// The item types of the tab and of every tab below it.
    /// </summary>
    public List<ItemType> GetAllItemTypes(ItemShowType showType)
    {
        List<ItemType> types = new List<ItemType>();
        CollectItemTypes(showType, types, 0);
        return types;
    }

    void CollectItemTypes(ItemShowType showType, List<ItemType> types, int depth)
    {
        ShowTypeData data = GetShowTypeData(showType);
        if (data == null || depth > ShowTypes.Count)
        {
            return;
        }
        foreach (ItemType type in data.ItemTypes)
        {
            if (!types.Contains(type))
            {
                types.Add(type);
            }
        }
        foreach (ShowTypeData child in ShowTypes)
        {
            if (child.ParentType == showType && child.ShowType != showType)
            {
                CollectItemTypes(child.ShowType, types, depth + 1);
            }
        }
    }
}

[Serializable]
public class ShowTypeData
{
    public ItemShowType ShowType;
    public ItemShowType ParentType;
    public string ShowName;
    public string ShowTypeIcon;
    public ItemType[] ItemTypes = new ItemType[0];
}

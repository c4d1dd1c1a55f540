using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具表: the items, the style looks (one per StyleType), the grade sprites (by ItemScoreGrade)
/// and the skins.
/// </summary>
public class ItemDB : SingletonVirtualDataBase<ItemDB>
{
    [DbField(DbFieldType.List)]
    public List<ItemData> items = new List<ItemData>();
    public List<StyleData> styles = new List<StyleData>();
    public List<string> gradeSprites = new List<string>();
    public List<SkinData> skins = new List<SkinData>();

    Dictionary<int, ItemData> itemMap;

    protected override void ImportFinished()
    {
        itemMap = null;
    }

    /// <summary>
    /// Null for an id the table doesn't hold.
    /// </summary>
    public ItemData GetItemById(int id)
    {
        if (itemMap == null || itemMap.Count != items.Count)
        {
            itemMap = new Dictionary<int, ItemData>();
            foreach (ItemData item in items)
            {
                itemMap[item.id] = item;
            }
        }
        ItemData data;
        itemMap.TryGetValue(id, out data);
        return data;
    }

    /// <summary>
    /// The two main styles of the item (empty for an unknown id).
    /// </summary>
    public List<StyleType> GetMainSytleTypeById(int id)
    {
        List<StyleType> styleTypes = GetAllStyleTypeById(id);
        return styleTypes.GetRange(0, Mathf.Min(2, styleTypes.Count));
    }

    public List<StyleType> GetSecondarySytleTypeById(int id)
    {
        List<StyleType> styleTypes = GetAllStyleTypeById(id);
        return styleTypes.Count > 2 ? styleTypes.GetRange(2, styleTypes.Count - 2) : new List<StyleType>();
    }

    public List<StyleType> GetAllStyleTypeById(int id)
    {
        ItemData item = GetItemById(id);
        return item != null ? item.AllStyles : new List<StyleType>();
    }

    /// <summary>
    /// NULL when the item has no grade in that style.
    /// </summary>
    public ItemScoreGrade GetStyleTypeGradeById(int id, StyleType style)
    {
        ItemData item = GetItemById(id);
        if (item != null)
        {
            int index = item.AllStyles.IndexOf(style);
            if (index >= 0 && index < item.styleGrades.Count)
            {
                return item.styleGrades[index];
            }
        }
        return ItemScoreGrade.NULL;
    }

    public string GetSpriteByGrade(ItemScoreGrade grade)
    {
        int index = (int)grade;
        return index < gradeSprites.Count ? gradeSprites[index] : string.Empty;
    }

    public StyleData GetStyleDataByType(StyleType type)
    {
        return styles.Find(m => m.type == type);
    }

    public StyleData GetStyleDataByTypeIndex(int index)
    {
        return GetStyleDataByType((StyleType)index);
    }

    /// <summary>
    /// The styles come in opposite pairs (Gorgeous/Simple, Grace/Vivacious, Mature/Cute,
    /// Sexy/Pure, Cool/Warm); Props has none.
    /// </summary>
    public StyleType GetMutexType(StyleType type)
    {
        int value = (int)type;
        if (value < (int)StyleType.Gorgeous || value > (int)StyleType.Warm)
        {
            return StyleType.Props;
        }
        return (StyleType)(value % 2 == 1 ? value + 1 : value - 1);
    }

    public SkinData GetSkinById(int skinId)
    {
        return skins.Find(m => m.id == skinId);
    }
}

[Serializable]
public class StyleData
{
    public StyleType type;
    public string name;
    public ItemColor color;
    public Color textColor = Color.white;
    public string BgSpriteName;
    public string VerBgSpriteName;
}

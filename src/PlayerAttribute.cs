/*
 * Stores player attributes in a string-keyed map and resolves equipment slots from them. Each
 * ItemType has an attribute holding an item id. In scenario mode the key is the mode name followed
 * by the type name, and otherwise it is the type name alone. GetEquips, GetEquip and
 * GetFittingInfo read those ids through GetAttr and turn positive ones into item records, and
 * GetClothsByMode maps the equipped items to their icon names.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 玩家属性，通常通过GameMainController.Instance.MainActor.Attribute
/// </summary>
public class PlayerAttribute : PlayerAttrInterface
{
    private Dictionary<string, AttrItem> attrItems = new Dictionary<string, AttrItem>();

    /// <summary>
    /// 获取了装备类型
    /// </summary>
    public ItemData[] GetEquips(PlayerEquipMode equipMode)
    {
        // There is one slot per ItemType name. Found items fill the array from index 0 without
        // gaps, so unused slots are left null at the end. An id above zero whose record is missing
        // is logged and adds no entry.
        ItemData[] ret = new ItemData[Enum.GetNames(typeof(ItemType)).Length];

        ItemData item = null;
        string attrType = null;
        int count = 0;
        foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
        {
            if (equipMode == PlayerEquipMode.Scenario)
            {
                // Concatenating an enum with a string uses the member's name, so a type named T
                // reads the key "Scenario" followed by T.
                attrType = PlayerEquipMode.Scenario + type.ToString();
            }
            else
            {
                attrType = type.ToString();
            }
            int Id = GetAttr<int>(attrType);
            if (Id > 0)
            {
                item = ItemDB.Instance.GetItemById(Id);
                if (item != null)
                {
                    ret[count++] = item;
                }
                else
                {
                    Logger.LogError("[ATTR]Can not get item by id " + Id);
                }
            }
        }

        return ret;
    }

    public Dictionary<ItemType, string> GetClothsByMode(PlayerEquipMode mode)
    {
        var dic = new Dictionary<ItemType, string>();
        var clothes = GetEquips(mode);
        foreach (var cloth in clothes)
        {
            if (cloth != null)
            {
                // Dictionary.Add throws if two equipped items report the same type.
                dic.Add(cloth.type, cloth.icoName);
            }
        }
        return dic;
    }

    /// <summary>
    /// 获取装备类型
    /// </summary>
    public ItemData GetEquip(PlayerEquipMode equipMode, ItemType type)
    {
        string attrType = null;

        if (equipMode == PlayerEquipMode.Scenario)
        {
            attrType = PlayerEquipMode.Scenario + type.ToString();
        }
        else
        {
            attrType = type.ToString();
        }

        int Id = GetAttr<int>(attrType);
        if (Id > 0)
        {
            return ItemDB.Instance.GetItemById(Id);
        }
        return null;
    }

    /// <summary>
    /// 获取试衣间装备类型
    /// </summary>
    public FittingItemInfo GetFittingInfo(PlayerEquipMode equipMode, ItemType type)
    {
        string attrType = null;

        if (equipMode == PlayerEquipMode.Scenario)
        {
            attrType = PlayerEquipMode.Scenario + type.ToString();
        }
        else
        {
            attrType = type.ToString();
        }
        int id = GetAttr<int>(attrType);
        if (id > 0)
        {
            // Only a positive id yields an info object; zero or below returns null.
            return new FittingItemInfo(id);
        }
        return null;
    }

    #region override
    public override void SetAttr(string key, object value)
    {
        if (attrItems.ContainsKey(key))
        {
            var item = attrItems[key];
            // A value whose type differs from the first stored one is logged but still written,
            // and the recorded type stays the one from the first SetAttr. The value must not be
            // null, since its runtime type is read.
            if (!item.type.IsAssignableFrom(value.GetType()))
            {
                Logger.Log("[[PlayerAttrBase.SetAttr]type error attr = " + key + ", T = " + value.GetType().Name);
            }
            attrItems[key].value = value;
        }
        else
        {
            AttrItem item = new AttrItem(value.GetType(), value);
            attrItems[key] = item;
        }
    }

    protected override object GetAttrValue(string key)
    {
        if (attrItems.ContainsKey(key))
        {
            var item = attrItems[key];
            return item.value;
        }
        // Unknown keys give null.
        return null;
    }
    #endregion

    private class AttrItem
    {
        public Type type;
        public object value;

        public AttrItem(Type type, object value)
        {
            this.type = type;
            this.value = value;
        }
    }
}

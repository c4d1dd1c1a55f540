using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which story level unlocks a mall item.
/// </summary>
public class MallItemUnlockDB : SingletonVirtualDataBase<MallItemUnlockDB>
{
    [SerializeField]
    [DbField(DbFieldType.List)]
    List<MallItemUnlockData> UnlockDatas = new List<MallItemUnlockData>();

    /// <summary>
    /// The unlocking level id, 0 when the item is always open.
    /// </summary>
    public int GetUnlockConditionId(int itemId)
    {
        int index = UnlockDatas.FindIndex(m => m.ItemId == itemId);
        return index >= 0 ? UnlockDatas[index].UnlockLevelId : 0;
    }
}

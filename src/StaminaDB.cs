using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 体力表: per player level the stamina that recovers up to RecoveryMax.
/// </summary>
public class StaminaDB : SingletonVirtualDataBase<StaminaDB>
{
    [DbField(DbFieldType.List)]
    public List<StaminaData> StaminaDatas = new List<StaminaData>();

    public StaminaData GetStaminaById(int level)
    {
        return StaminaDatas.Find(m => m.Id == level);
    }
}

[Serializable]
public class StaminaData
{
    public int Id;
    public int RecoveryMax;
}

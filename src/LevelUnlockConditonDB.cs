using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What unlocks a locked story level: a kind of condition, its target Value and, for collecting,
/// the ';'-separated item ids in Content.
/// </summary>
public class LevelUnlockConditonDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)]
    public List<LevelConditondata> Conditions = new List<LevelConditondata>();

    public LevelConditondata GetLevelUnlockConditiondataById(int id)
    {
        return Conditions.Find(m => m.Id == id);
    }
}

[Serializable]
public class LevelConditondata
{
    public int Id;
    public AllUnlockedType UnlockType;
    public int Value;
    public string Content = string.Empty;
    public string Des;
}

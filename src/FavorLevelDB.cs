using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好感等级表: per favor level the favor it takes and the total favor at which it starts.
/// </summary>
public class FavorLevelDB : SingletonVirtualDataBase<FavorLevelDB>
{
    [DbField(DbFieldType.List)]
    public List<FavorLevelData> FavorLevels = new List<FavorLevelData>();

    public FavorLevelData GetFavorLevel(int level)
    {
        return FavorLevels.Find(m => m.Level == level);
    }
}

[Serializable]
public class FavorLevelData
{
    public int Level;
    public int FavorDegree;
    public int TotalFavorDegree;
}

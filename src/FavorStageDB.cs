using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// 好感阶段表: per favor stage its icon and favor level range.
/// </summary>
public class FavorStageDB : SingletonVirtualDataBase<FavorStageDB>
{
    [DbField(DbFieldType.List)]
    public List<FavorStageData> FavorStages = new List<FavorStageData>();

    public FavorStageData GetFavorStageInfo(FavorStage stage)
    {
        return FavorStages.Find(m => m.Stage == stage);
    }
}

[Serializable]
public class FavorStageData
{
    public FavorStage Stage;
    public string IconName;
    public int MinLevel;
    public int MaxLevel;
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡表: the story levels of every map (ChapterId is the map id); Difficulties 1 is the normal
/// (maiden) level, 2 the princess one.
/// </summary>
public class LevelDB : SingletonVirtualDataBase<LevelDB>
{
    [DbField(DbFieldType.List)]
    public List<LevelData> levels = new List<LevelData>();

    /// <summary>
    /// Null for an id the table doesn't hold.
    /// </summary>
    public LevelData GetLevelById(int id)
    {
        return levels.Find(m => m.Id == id);
    }

    /// <summary>
    /// "map-level" as the map screen numbers it, e.g. map 102 level 3 gives "2-3".
    /// </summary>
    public string GetShortLevelID(int id)
    {
        LevelData data = GetLevelById(id);
        return data != null ? string.Format("{0}-{1}", data.ChapterId % 100, data.LevelId) : string.Empty;
    }

    public string GetLevelShortDes(int id)
    {
        return GetShortLevelID(id);
    }
}

[Serializable]
public class LevelData
{
    public int Id;
    public int ChapterId;
    public int LevelId;
    public int BranchLevelId;
    public string LevelName;
    public string LevelRequireInfo;
    public int Difficulties = 1;
    public int NextId;
    public int PrincessLevelId;
    public int UnLockLevelConditionID;
    public StyleType MainStyle;
    public StyleType SecondaryStyle;
    public int CostStamina;
    public int DailyPassLevelTimes;
    public int[] PerhapGetItems = new int[0];
    public int[] SRrewardItems = new int[0];
    /// <summary>
    /// The three tip items of the level and their prices.
    /// </summary>
    public int FuzzyTip;
    public int FuzzyTipsCostGold;
    public int PrimaryTip;
    public int PrimaryTipCostDiamond;
    public int AdvancedTip;
    public int AdvancedTipCostDiamond;

    public bool IsBranch
    {
        get { return BranchLevelId != 0; }
    }

    public int GetCostStamina()
    {
        return CostStamina;
    }

    public int GetDailyPassLevelTimes()
    {
        return DailyPassLevelTimes;
    }

    public int[] GetPerhapGetItems()
    {
        return PerhapGetItems;
    }
}

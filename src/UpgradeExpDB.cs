using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 升级经验表 (prefab LevelExpDB): per player level the exp to the next level and the total exp at
/// which it starts.
/// </summary>
public class UpgradeExpDB : AutoImportDatabase
{
    static UpgradeExpDB instance;

    public static UpgradeExpDB Instance
    {
        get
        {
            if (instance == null)
            {
                instance = DatabaseMgr.GetGameDB<UpgradeExpDB>(GameDB.LevelExpDB, true);
            }
            return instance;
        }
    }

    [DbField(DbFieldType.List)]
    public List<UpgradeData> UpgradeDatas = new List<UpgradeData>();

    /// <summary>
    /// Null for a level the table doesn't hold.
    /// </summary>
    public UpgradeData getUpGradeExp(int level)
    {
        return UpgradeDatas.Find(m => m.Level == level);
    }
}

[Serializable]
public class UpgradeData
{
    public int Level;
    public int UpLevelExp;
    public int UpLevelTotalExp;
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡评级: per level the lowest score of each grade, from S down (S, A, B, C).
/// </summary>
public class LevelGradeDB : SingletonVirtualDataBase<LevelGradeDB>
{
    [DbField(DbFieldType.List)]
    public List<LevelGradeData> LevelGrades = new List<LevelGradeData>();

    /// <summary>
    /// Empty for a level without grades (every score is F).
    /// </summary>
    public int[] GetMinSocre(int levelId)
    {
        LevelGradeData data = LevelGrades.Find(m => m.LevelId == levelId);
        return data != null ? data.MinScores : new int[0];
    }
}

/// <summary>
/// As LevelGradeDB, for the guild map levels.
/// </summary>
public class SociatyLevelGradeDB : SingletonVirtualDataBase<SociatyLevelGradeDB>
{
    [DbField(DbFieldType.List)]
    public List<LevelGradeData> LevelGrades = new List<LevelGradeData>();

    public int[] GetMinSocre(int levelId)
    {
        LevelGradeData data = LevelGrades.Find(m => m.LevelId == levelId);
        return data != null ? data.MinScores : new int[0];
    }
}

[Serializable]
public class LevelGradeData
{
    public int LevelId;
    public int[] MinScores = new int[0];
}

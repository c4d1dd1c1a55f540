using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per difficulty level of the eyesight game: items shown, seconds allowed (0 = no limit) and the
/// score of a right pick.
/// </summary>
public class EyesightGameLevelScoreDB : SingletonVirtualDataBase<EyesightGameLevelScoreDB>
{
    [DbField(DbFieldType.List)]
    public List<EyesightGameLevelScoreData> LevelScores = new List<EyesightGameLevelScoreData>();

    EyesightGameLevelScoreData Get(int level)
    {
        return LevelScores.Find(m => m.Level == level) ?? new EyesightGameLevelScoreData();
    }

    public int GetNumberByLevel(int level)
    {
        return Get(level).Number;
    }

    public int GetTimeByLevel(int level)
    {
        return Get(level).Time;
    }

    public int GetScoreByLevel(int level)
    {
        return Get(level).Score;
    }
}

[Serializable]
public class EyesightGameLevelScoreData
{
    public int Level;
    public int Number;
    public int Time;
    public int Score;
}

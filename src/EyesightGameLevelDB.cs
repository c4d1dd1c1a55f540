using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rounds of the eyesight mini game: the right item among the wrong ones, by difficulty level.
/// </summary>
public class EyesightGameLevelDB : SingletonVirtualDataBase<EyesightGameLevelDB>
{
    [DbField(DbFieldType.List)]
    public List<EyesightGameLevelData> LevelDatas = new List<EyesightGameLevelData>();

    /// <summary>
    /// A new list the game may take rounds out of.
    /// </summary>
    public List<EyesightGameLevelData> GetDataByLevel(int level)
    {
        return LevelDatas.FindAll(m => m.Level == level);
    }
}

[Serializable]
public class EyesightGameLevelData
{
    public int Level;
    public int RightItem;
    public List<int> WrongItem = new List<int>();
    /// <summary>
    /// The clothes the player model wears in the round.
    /// </summary>
    public List<int> PlayerItem = new List<int>();
}

/*
 * Keeps the favor stage rows as one list and looks them up by boyfriend id, either all of that
 * boyfriend's rows or the one row for a given stage.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// What each boyfriend can do and says at each favor stage.
/// </summary>
public class FavorStageInfoDB : SingletonVirtualDataBase<FavorStageInfoDB>
{
    [DbField(DbFieldType.List)]
    public List<FavorStageInfo> FavorStageInfos = new List<FavorStageInfo>();

    public List<FavorStageInfo> GetFavorStageInfos(int boyfriendId)
    {
        // FindAll returns a new list, which is empty when the boyfriend has no rows.
        return FavorStageInfos.FindAll(m => m.BoyFriendId == boyfriendId);
    }

    public FavorStageInfo GetFavorStageInfo(int boyfriendId, FavorStage stage)
    {
        // Find gives the first matching row, so of duplicate boyfriend-stage rows only the first
        // is seen; no match gives null.
        return FavorStageInfos.Find(m => m.BoyFriendId == boyfriendId && m.FavorStage == stage);
    }
}

[Serializable]
public class FavorStageInfo
{
    public int BoyFriendId;
    public FavorStage FavorStage;
    public string Ability;
    /// <summary>
    /// Starts as an empty array rather than null.
    /// </summary>
    public string[] GreetWords = new string[0];
}

using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// 小游戏表 (rows: MiniGameDB.cs): per mini game the awards of each grade.
/// </summary>
public class MiniGameDB : SingletonVirtualDataBase<MiniGameDB>
{
    [DbField(DbFieldType.List)]
    public List<MiniGameData> MiniGames = new List<MiniGameData>();

    /// <summary>
    /// Awards run from F (index 0) to S (index 4); null for an unknown game or no grade.
    /// </summary>
    public GameAward GetGameAward(MiniGameType gameType, ScoreGrade grade)
    {
        MiniGameData data = MiniGames.Find(m => m.GameType == gameType);
        int index = (int)grade - (int)ScoreGrade.F;
        if (data == null || index < 0 || index >= data.Awards.Length)
        {
            return null;
        }
        return data.Awards[index];
    }
}

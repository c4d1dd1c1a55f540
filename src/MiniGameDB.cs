/*
 * Imports per-mini-game award tables and serves the award for a score grade. CustomImport turns
 * each row's grade columns into five GameAward entries, and MiniGameDB finds the row for a game
 * type and indexes its Awards array by grade.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

#region Server

[Serializable]
public class MiniGameData
{
    [DataField(DataFieldType.Read, FieldName = "Id")] public Protocols.MiniGameType GameType;
    [DataField(DataFieldType.NotRead)] public GameAward[] Awards = new GameAward[5];

    public void CustomImport(Dictionary<string, string> rawData)
    {
        // Each grade reads its favor, reward type, item id and count columns by grade-letter
        // prefix; a missing column makes the dictionary indexer throw.
        this.Awards[4] = this._ParseAwards(rawData["SAwardFavor"], rawData["SAwardType"], rawData["SAwardItemId"], rawData["SAwardCount"]);  
        this.Awards[3] = this._ParseAwards(rawData["AAwardFavor"], rawData["AAwardType"], rawData["AAwardItemId"], rawData["AAwardCount"]);  
        this.Awards[2] = this._ParseAwards(rawData["BAwardFavor"], rawData["BAwardType"], rawData["BAwardItemId"], rawData["BAwardCount"]);  
        this.Awards[1] = this._ParseAwards(rawData["CAwardFavor"], rawData["CAwardType"], rawData["CAwardItemId"], rawData["CAwardCount"]);  
        // The F grade is read from its favor column only.
        this.Awards[0] = this._ParseAwards(rawData["FAwardFavor"], null, null,null);  
    }

    GameAward _ParseAwards(string awardFavor, string awardType, string awardItemId, string awardCount)
    {
        GameAward ret = new GameAward();
        // A favor text that does not parse leaves AwardFavor at 0.
        int.TryParse(awardFavor, out ret.AwardFavor);
        var rewards = GlobalFunc.GetDatasFromSemicolonStr<Protocols.RewardType>(awardType);
        var Ids = GlobalFunc.GetDatasFromSemicolonStr<int>(awardItemId);
        var count = GlobalFunc.GetDatasFromSemicolonStr<int>(awardCount);
        // Type, item id and count lists pair up by position, so the id and count lists need at
        // least as many entries as the type list.
        if (rewards!=null &&  Ids != null && count!=null)
        {
            for (int i = 0; i < rewards.Length; i++)
            {
                ret.OtherAwards.Add(new Protocols.RewardItem() { type = rewards[i], value = Ids[i], count = count[i] });
            }
        }
        return ret;
    }

}

[Serializable]
public class GameAward
{
    public int AwardFavor;
    public List<Protocols.RewardItem> OtherAwards = new List<Protocols.RewardItem>();
}
#endregion

/// <summary>
/// 小游戏表 (rows: MiniGameData): per mini game the awards of each grade.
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
        // Grade F maps to index 0; a grade whose enum value is below F, or more than four above
        // it, gives null.
        int index = (int)grade - (int)ScoreGrade.F;
        if (data == null || index < 0 || index >= data.Awards.Length)
        {
            return null;
        }
        return data.Awards[index];
    }
}

using System.Collections.Generic;
using Otome.SocialDatas;
using Protocols;

/// <summary>
/// What the server said about the guild map: the chapters (by id) with their levels, the plays
/// left today, the day's scores and whether chapter or level awards wait to be drawn.
/// </summary>
public class SociatyMapOnLineData
{
    Dictionary<int, GuildMap> mapDatas = new Dictionary<int, GuildMap>();

    public int RemainPassLevelTimes;
    public int RemainBuyPassLevelTimes;
    public ERewardState HasDrawDaysRankReward;
    public int DailyTotalScore;
    public int dailyGetTotalScore;
    public int YesterDayAccScore;
    public bool ChapterDrawState;
    public bool LevelDrawState;

    public int DailyPassLevelTimeLimit
    {
        get { return ConstValueDB.Instance.GetConstByKey("SociatyDailyPassLevelTimes"); }
    }

    public SociatyMapSelfRankInfoDB SelfRankDB
    {
        get { return SociatyMapSelfRankInfoDB.Instance; }
    }

    public SociatyRankAwardDB SociatyRankDB
    {
        get { return SociatyRankAwardDB.Instance; }
    }

    public void SerializeMapDatas(GuildMapListRsp rsp)
    {
        mapDatas = rsp.MapDatas ?? new Dictionary<int, GuildMap>();
        RemainPassLevelTimes = rsp.RemainPassLevelCount;
        RemainBuyPassLevelTimes = rsp.RemainBuyPassLevelCount;
        HasDrawDaysRankReward = rsp.HasDrawDaysRankReward;
    }

    /// <summary>
    /// Null for a chapter the server didn't send.
    /// </summary>
    public GuildMap GetMapDataById(int chapterId)
    {
        GuildMap map;
        mapDatas.TryGetValue(chapterId, out map);
        return map;
    }

    public GuildLevel GetGuildLevelData(int chapterId, int levelId)
    {
        GuildMap map = GetMapDataById(chapterId);
        GuildLevel level = null;
        if (map != null && map.GuildLevels != null)
        {
            map.GuildLevels.TryGetValue(levelId, out level);
        }
        return level;
    }

    /// <summary>
    /// The level in whichever chapter holds it.
    /// </summary>
    public GuildLevel GetGuildLevelData(int levelId)
    {
        foreach (KeyValuePair<int, GuildMap> map in mapDatas)
        {
            GuildLevel level = GetGuildLevelData(map.Key, levelId);
            if (level != null)
            {
                return level;
            }
        }
        return null;
    }
}

using System.Collections.Generic;
using Otome.SocialDatas;
using UnityEngine;

/// <summary>
/// The chapters of the guild map.
/// </summary>
public class SocailChapterDB : SingletonVirtualDataBase<SocailChapterDB>
{
    [DbField(DbFieldType.List)]
    public List<SocialChapterData> Chapters = new List<SocialChapterData>();

    public SocialChapterData GetLocalChapterDataById(int id)
    {
        return Chapters.Find(m => m.Id == id);
    }
}

/// <summary>
/// The levels of the guild map.
/// </summary>
public class SociatyLevelDB : SingletonVirtualDataBase<SociatyLevelDB>
{
    [DbField(DbFieldType.List)]
    public List<SociatyLevelData> Levels = new List<SociatyLevelData>();

    public SociatyLevelData GetLevelDataById(int id)
    {
        return Levels.Find(m => m.Id == id);
    }
}

/// <summary>
/// What finishing a guild map level gives.
/// </summary>
public class SociatyLevelAwardDB : SingletonVirtualDataBase<SociatyLevelAwardDB>
{
    [DbField(DbFieldType.List)]
    public List<SociatyLevelAwardData> Awards = new List<SociatyLevelAwardData>();

    public SociatyLevelAwardData GetLevelAwardDataById(int id)
    {
        return Awards.Find(m => m.Id == id);
    }
}

/// <summary>
/// What finishing a guild map chapter gives.
/// </summary>
public class SociatyMapAwardDB : SingletonVirtualDataBase<SociatyMapAwardDB>
{
    [DbField(DbFieldType.List)]
    public List<SociatyMapAwardData> Awards = new List<SociatyMapAwardData>();

    public SociatyMapAwardData GetLevelAwardDataById(int id)
    {
        return Awards.Find(m => m.Id == id);
    }
}

/// <summary>
/// The suits each guild map chapter exchanges for stones (Id: the suit).
/// </summary>
public class SociatyChapterExchangeDB : SingletonVirtualDataBase<SociatyChapterExchangeDB>
{
    [DbField(DbFieldType.List)]
    public List<SociatyChapterExchangeData> Exchanges = new List<SociatyChapterExchangeData>();
}

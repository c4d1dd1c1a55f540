/*
 * Caches player state received from the server in one lazily created shared instance: unlocked
 * suits, custom suits, subtitle lists, per-chapter map and level progress, unlock conditions and
 * newly unlocked level ids. Serialize and Update methods replace or rebuild the stored
 * collections. The query methods read those collections, often joining them with static tables
 * such as the suit, item and level databases to turn ids into records. Map queries read mapDatas
 * and mapUnlockConditions directly, so SerializeMapData (or the MapDatas setter) needs to run
 * before them; a null rsp there leaves empty collections rather than null.
 */
using System;
using System.Collections.Generic;
using Protocols;

/// <summary>
///  保存全局信息
/// </summary>
public class GlobalNetworkDB
{
    /// <summary>
    /// Set on the first read of Instance; nothing in this class resets it afterwards.
    /// </summary>
    static GlobalNetworkDB s_GlobalDB = null;

    public static GlobalNetworkDB Instance
    {
        get
        {
            if (s_GlobalDB == null)
            {
                s_GlobalDB = new GlobalNetworkDB();
            }
            return s_GlobalDB;
        }
    }

    //所有字幕数据, (PartId << 16)|PassageId
    private Dictionary<UInt32, List<SubtitleInfo>> m_SubtitleDatas = new Dictionary<UInt32, List<SubtitleInfo>>();
    //解锁时装需要显示图鉴的
    private List<SuitData> m_SuitDatas = new List<SuitData>();
    //key为Level的Id
    Dictionary<int, Dictionary<int, MapUnlockCodition>> mapUnlockConditions;
    //所有关卡数据
    Dictionary<int, OtomeMapData> mapDatas;

    //解锁列表
    private List<int> newLevelIds;

    //自定义服装列表
    private List<SuitData> customSuits = new List<SuitData>();

    //序列化衣服数据
    public void SerializeSuitDatas(List<int> suitIds)
    {
        // Cleared first, so an early return below for a missing SuitdataDB or a null suitIds
        // leaves no suits rather than stale ones.
        m_SuitDatas.Clear();
        if (SuitdataDB.Instance == null)
        {
            Logger.LogWarning("SuitdataDB.Instance is null.");
            return;
        }
        if (suitIds != null)
        {
            SuitData suitData = null;
            // Walks suitIds from the end, so m_SuitDatas holds them in reverse order; the Find
            // skips a SuitId already added, keeping the occurrence nearest the end. Example: ids
            // [3,7,3] give m_SuitDatas [3,7], and ids [3,7] give [7,3]. Ids unknown to SuitdataDB
            // are dropped.
            for (int i = suitIds.Count - 1; i >= 0; i--)
            {
                suitData = SuitdataDB.Instance.GetSuitData(suitIds[i]);
                if (suitData != null)
                {
                    SuitData data = m_SuitDatas.Find(m => { return m.SuitId == suitIds[i]; });
                    if(data == null)
                    {
                        m_SuitDatas.Add(suitData);
                    }
                }
            }
        }
        else
        {
            Logger.LogWarning("suitIds is null.");
        }
    }

    //获取该角色已解锁的照片时装
    public List<SuitData> GetSuitDatas()
    {
        // Builds a new list holding only suits with IsPhoto == 1, in m_SuitDatas order; changing
        // it does not touch the cache.
        List<SuitData> suitDatas = new List<SuitData>();
        foreach (var item in m_SuitDatas)
        {
            if (item.IsPhoto == 1)
            {
                suitDatas.Add(item);
            }
        }
        return suitDatas;
    }

    /// <summary>
    /// 获取已解锁的照片服装列表
    /// </summary>
    /// <returns></returns>
    public List<ItemData> GetMainSuitItems()
    {
        List<ItemData> retMainItems = new List<ItemData>(m_SuitDatas.Count);
        // Reading m_SuitDatas backwards undoes the reversal made in SerializeSuitDatas, so for ids
        // [3,7] the main items come out as 3 then 7.
        for (int i = m_SuitDatas.Count - 1; i >= 0; i--)
        {
            retMainItems.Add(m_SuitDatas[i].MainItem);
        }
        return retMainItems;
    }

    /// <summary>
    /// 用mainItemId获取套装
    /// </summary>
    /// <param name="mainItemId"></param>
    /// <returns></returns>
    public List<ItemData> GetSuitItems(int mainItemId)
    {
        // Matches on MainItem.id, not on SuitId, and the first matching suit in m_SuitDatas wins.
        // The returned list is the suit's own SuitItems, not a copy.
        SuitData suitData = m_SuitDatas.Find(
            delegate (SuitData item)
            {
                if (item.MainItem.id == mainItemId)
                {
                    return true;
                }
                return false;
            }
        );
        if (suitData != null)
        {
            return suitData.SuitItems;
        }
        else
        {
            Logger.LogError("Can't find SuitData by mainItemId=" + mainItemId);
        }
        return null;
    }

    /// <summary>
    /// 根据名字获取服装，用于搜索框
    /// </summary>
    /// <param name="suitName"></param>
    /// <returns></returns>
    public List<ItemData> SearchMainSuitItems(string suitName)
    {
        // Null or empty search text yields null, not an empty list.
        if (string.IsNullOrEmpty(suitName))
        {
            return null;
        }
        List<ItemData> retMainItems = new List<ItemData>(m_SuitDatas.Count);
        for (int i = m_SuitDatas.Count - 1; i >= 0; i--)
        {
            // string.Contains is ordinal and case-sensitive. Results come out in reverse
            // m_SuitDatas order, which is the order of the ids given to SerializeSuitDatas.
            if (m_SuitDatas[i].SuitName.Contains(suitName))
            {
                retMainItems.Add(m_SuitDatas[i].MainItem);
            }
        }
        return retMainItems;
    }

    /// <summary>
    /// 序列化字幕数据
    /// </summary>
    public void SerializeSubtitleDatas(Dictionary<UInt32, List<SubtitleInfo>> datas)
    {
        if (datas != null)
        {
            // Keeps the caller's dictionary itself, so later AddSubtitleData and
            // GetSubtitleDatasByPassage calls add to that same object. A null argument keeps the
            // previous data.
            m_SubtitleDatas = datas;
        }
        else
        {
            Logger.LogWarning("SerializeSubtitleDatas的参数是null");
        }
    }
    public void AddSubtitleData(SubtitleInfo data)
    {
        if (data != null)
        {
            // Packs PartID into the high 16 bits and PassageID into the low bits: PartID 2 with
            // PassageID 5 gives 0x20005 (131077), matching the split described on
            // GetSubtitleDatasByPassage.
            UInt32 key = (UInt32)(data.PartID << 16) | data.PassageID;
            List<SubtitleInfo> list = null;
            if (m_SubtitleDatas.TryGetValue(key, out list))
            {
                list.Add(data);
            }
            else
            {
                m_SubtitleDatas.Add(key, new List<SubtitleInfo>()
                {
                    data
                });
            }
        }
    }

    /// <summary>
    /// 获取字幕数据
    /// <para>key的计算 PartId = passageIdKey>>16, PassageId = passageIdKey & 0xffff </para>
    /// </summary>
    /// <param name="passageIdkey"></param>
    /// <returns></returns>
    public List<SubtitleInfo> GetSubtitleDatasByPassage(UInt32 passageIdkey)
    {
        List<SubtitleInfo> datas = null;
        // An unknown key gets a new empty list that is stored, so callers never get null and items
        // they add to the returned list stay in the cache.
        if (!m_SubtitleDatas.TryGetValue(passageIdkey, out datas))
        {
            datas = new List<SubtitleInfo>();
            m_SubtitleDatas[passageIdkey] = datas;
        }
        return datas;
    }
    /// <summary>
    /// 当前所有已解锁的关卡Id
    /// </summary>
    public List<int> NewLevelIds
    {
        // Null until UpdateNewLevelItemNtf is called; returns the stored list itself.
        get { return newLevelIds; }
    }
    /// <summary>
    /// 所有的关卡信息
    /// </summary>
    public Dictionary<int, OtomeMapData> MapDatas
    {
        get { return mapDatas; }
        set { mapDatas = value; }
    }

    //返回当前章节的解锁条件
    public MapUnlockCodition GetMapChapterUnlockCodition(int mapId, int difficulty)
    {

        MapUnlockCodition codetion = null;
        Dictionary<int, MapUnlockCodition> mapUnlockCodition = null;
        // Throws if SerializeMapData has not yet set mapUnlockConditions. A missing map or a
        // missing difficulty both end in a logged error and a null result.
        if (mapUnlockConditions.TryGetValue(mapId, out mapUnlockCodition))
        {
            mapUnlockCodition.TryGetValue(difficulty, out codetion);
        }

        if (codetion == null)
        {
            Logger.LogError("Cannot Find MapId {0} in NetDatas ,difficulty is {1}", mapId, difficulty);
        }

        return codetion;
    }

    //序列化关卡解锁条件
    public void SerializeMapData(MapListRsp rsp)
    {
        if (rsp != null)
        {
            // Takes the response's dictionaries as they are. A null rsp instead empties mapDatas
            // in place, so code still holding the old dictionary from MapDatas also sees it empty;
            // the unlock conditions are replaced with a new empty map.
            mapDatas = rsp.mapDatas;
            mapUnlockConditions = rsp.MapUnlockConditions;
        }
        else
        {
            if (mapDatas != null)
            {
                mapDatas.Clear();
            }
            else
            {
                mapDatas = new Dictionary<int, OtomeMapData>();
            }
            mapUnlockConditions = new Dictionary<int, Dictionary<int, MapUnlockCodition>>();
        }
    }
    //更新
    public void UpdateMapData(MapListUpdataNtf ntf)
    {
        if (ntf != null)
        {
            // Replaces only the level data; unlock conditions from the last SerializeMapData stay
            // as they were.
            mapDatas = ntf.mapDatas;
        }
    }

    /// <summary>
    /// 更新解锁数据列表
    /// </summary>
    /// <param name="unlockLevels"></param>
    public void UpdateNewLevelItemNtf(List<int>  unlockLevels)
    {
        // Stores the caller's list itself; passing null clears it.
        newLevelIds = unlockLevels;
    }

    //返回是否有评过星
    public bool IsScored
    {
        get
        {
            if (mapDatas == null)
            {
                return false;
            }
            else
            {
                // Decides from counts before reading any grade: no maps gives false, and more than
                // one map gives true. With exactly one map, more than one level gives true and no
                // levels gives false. A single level counts as scored when its Grade is not
                // ScoreGrade.Null.
                int root = mapDatas.Count;
                if (root == 1)
                {
                    var enumirator = mapDatas.Values.GetEnumerator();
                    if (enumirator.MoveNext())
                    {
                        var values = enumirator.Current.Levels;
                        root = values.Count;
                        if (root == 1)
                        {
                            var levelEnu = values.Values.GetEnumerator();
                            if (levelEnu.MoveNext())
                            {
                                return levelEnu.Current.Grade != ScoreGrade.Null;
                            }
                        }

                    }
                }
                return root > 1;
            }
        }
    }

    //根据MapId获取游戏S评价的个数
    public int GetSlevelCountByMapId(int mapid)
    {
        int Slevel = 0;
        OtomeMapData mapdata = null;
        // Throws if mapDatas is null; an unknown map logs an error and counts 0.
        if (mapDatas.TryGetValue(mapid, out mapdata))
        {
            foreach (var level in mapdata.Levels)
            {
                if (level.Value.Grade == ScoreGrade.S)
                {
                    Slevel++;
                }
            }
        }
        else
        {
            Logger.LogError("can't find id {0} otomedata ", mapid);
        }
        return Slevel;

    }

    //根据LevelId获取已解锁的关卡服务器数据
    public OtomeLevel GetOtomeLevelData(int levelId)
    {
        // LevelDB maps the level id to its ChapterId, which is the key of mapDatas. Returns null
        // for an empty map set, a level unknown to LevelDB, or a chapter the server did not send;
        // otherwise it returns whatever GetOtomeLevel gives.
        if (mapDatas.Count > 0)
        {
            LevelData data = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(levelId);
            OtomeMapData map;
            if (data != null && mapDatas.TryGetValue(data.ChapterId, out map))
            {
                OtomeLevel level = map.GetOtomeLevel(levelId);
                return level;
            }
        }
        return null;
    }
    public bool CheckIflevelSGrade(int lvelid)
    {
        // Takes the map id from the first three decimal digits of the level id, so level 101005
        // gives map 101; unlike CheckLevel, this does no LevelDB lookup.
        int mapid = int.Parse(lvelid.ToString().Substring(0, 3));
        OtomeMapData mapData = null;
        if (mapDatas.TryGetValue(mapid, out mapData))
        {
            OtomeLevel otomelevel = null;
            if (mapData.Levels.TryGetValue(lvelid, out otomelevel) && otomelevel.Grade == ScoreGrade.S)
            {
                return true;
            }
        }
        return false;
    }





    //返回次级不同的关卡
    public bool CheckIflevelByGrade(int lvelid, ScoreGrade grade)
    {
        int mapid = int.Parse(lvelid.ToString().Substring(0, 3));
        OtomeMapData mapData = null;
        if (mapDatas.TryGetValue(mapid,out mapData))
        {
            OtomeLevel otomelevel = null;
            // Skips levels flagged IsFirstTimeScenario and compares grades by enum order, so any
            // grade at or above the given one passes.
            if (mapData.Levels.TryGetValue(lvelid, out otomelevel) && !otomelevel.IsFirstTimeScenario && otomelevel.Grade >= grade)
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckLevel(int levelId)
    {
        // Zero or negative ids and a missing map set return false. Any state other than
        // State.locked counts as unlocked, so passed levels are included.
        if (levelId > 0 && mapDatas != null)
        {
            LevelData level = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(levelId);
            if (level != null)
            {
                int chapterId = level.ChapterId;
                //查询关卡
                OtomeMapData mapData = null;
                OtomeLevel otomeLevel = null;
                if (mapDatas.TryGetValue(chapterId, out mapData))
                {
                    if (mapData.Levels.TryGetValue(levelId, out otomeLevel))
                    {
                        return otomeLevel.LevelState != State.locked;
                    }
                }

            }

        }

        return false;
    }

    /// <summary>
    /// 检查关卡是否已经解锁通过
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public bool CheckLevelPassed(int levelId)
    {
        if (levelId > 0 && mapDatas != null)
        {
            LevelData level = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(levelId);
            if (level != null)
            {
                int chapterId = level.ChapterId;
                //查询关卡
                OtomeMapData mapData = null;
                OtomeLevel otomeLevel = null;
                if (mapDatas.TryGetValue(chapterId, out mapData))
                {
                    if (mapData.Levels.TryGetValue(levelId, out otomeLevel))
                    {
                        // Unlike CheckLevel, only State.passed returns true; a level that is
                        // unlocked but not finished returns false.
                        return otomeLevel.LevelState == State.passed;
                    }
                }
            }

        }

        return false;
    }
    //序列化自定义衣服
    public List<SuitData> SeriliseCustomSuitData(GetSelfBoardInfoRsp rsp)
    {
        // Rebuilds customSuits from the response and returns that same list, which
        // GetCustomSuitDataByIndex later searches. A caller holding the returned list sees it
        // change on the next call.
        customSuits.Clear();
        if (rsp.suits != null)
        {
            ItemData item = null;
            // Each key of rsp.suits becomes the SuitId. Equips missing from ItemDB are skipped.
            // When several equips are Dress or Coat, the last one becomes MainItem; with none,
            // MainItem stays unset.
            foreach (var index in rsp.suits.Keys)
            {
                SuitData data = new SuitData();   //data是套装
                data.SuitId = index;
                data.SuitName = rsp.suits[index].name;
                foreach(var equip in rsp.suits[index].equips)
                {
                    item = ItemDB.Instance.GetItemById(equip);
                    if (item == null)
                    {
                        continue;
                    }
                    else if (item.type == ItemType.Dress || item.type == ItemType.Coat)       
                    {
                        data.MainItem = item;               //type为Dress或Coat的衣服作为套装的主件
                    }
                }                                               
                data.SuitIds = rsp.suits[index].equips;
                data.UnlockLevel = rsp.suits[index].UnlockVipGrade;     //解锁套装所需的vip等级
                customSuits.Add(data); 
            }      
        }
        return customSuits;
    }

    //根据index获取指定套装
    public SuitData GetCustomSuitDataByIndex(int index)
    {
        // Returns the first custom suit whose SuitId equals index, or null; the argument is a
        // SuitId, not a list position.
        return customSuits.Find(m => { return m.SuitId == index; });
    }

}

/*
 * Holds the guild map, level, exchange, reward, building and donation table rows, plus views that
 * join a table row with server data read through NetDataMgr. SociatyChapterOnlineData and
 * SociatyLevelPlayData copy server values into readonly fields in their constructors, so they have
 * to be built again to reflect later server changes. IsUnlocked, IsFreeTime and the
 * GameConstDB-backed texts query current data on every read instead. Reward rows share the four
 * type/value/count slots of SociatyCommonAwardData, building rows share the reward conversion in
 * ScoaityBuildingData, and string columns are split with GlobalFunc.GetDatasFromSemicolonStr.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Otome.SocialDatas
{
    [Serializable]
    public class LevelPosData
    {
        public int Id;
        public LevelType levelType;
        public Vector3 Pos;
        public Vector3[] Pots;
    }

    [Serializable]
    public class SocialChapterData
    {
        public int Id;
        public string Icon;
        public string BgsName;
        /// <summary>
        /// The number of entries here is the denominator of SociatyChapterOnlineData.Progress.
        /// </summary>
        public List<LevelPosData> localLevelDatas;

        /// <summary>
        /// Nothing is stored for the name; each read looks it up in GameConstDB using Icon as the
        /// key.
        /// </summary>
        public string Name
        {
            get
            {
                return GameConstDB.Instance.GetConstByKey(Icon);
            }
        }
    }

    /// <summary>
    /// 公会地图上 任务数据
    /// </summary>
    public class SociatyChapterOnlineData
    {
        private SocialChapterData localChapterData;
        private Protocols.GuildMap guildMap;

        public readonly int Id;
        public readonly string Name;
        public readonly Protocols.State MapState;
        /// <summary>
        /// Looks up the server map by the chapter Id once, so MapState and Progress reflect the map
        /// as it was at construction.
        /// </summary>
        public SociatyChapterOnlineData(SocialChapterData chapterData)
        {
            localChapterData = chapterData;

            var netDatas = NetDataMgr.GetNetData<SociatyMapOnLineData>();

            guildMap = netDatas.GetMapDataById(chapterData.Id);

            Id = chapterData.Id;
            Name = localChapterData.Name;
            // A chapter the server has no map for is treated as locked.
            MapState = guildMap == null ? Protocols.State.locked : guildMap.MapState;
        }

        /// <summary>
        /// Fraction of the chapter's local levels whose server state is passed. For example, 3
        /// passed entries against 8 local level definitions gives 0.375. Returns 0 when the local
        /// chapter, its level list or the server map is missing.
        /// </summary>
        public float Progress
        {
            get
            {
                if (localChapterData == null || guildMap == null || localChapterData.localLevelDatas == null)
                    return 0.0f;
                var totalLevelCount = localChapterData.localLevelDatas.Count;
                var passedLevelCount = 0;
                // Server entries with a null value are skipped rather than counted.
                foreach (var item in guildMap.GuildLevels)
                {
                    if (item.Value == null) continue;
                    if (item.Value.LevelState == Protocols.State.passed)
                        passedLevelCount++;
                }
                // The 1.0f factor forces float division; integer division would turn 3/8 into 0.
                return passedLevelCount * 1.0f / totalLevelCount;
            }
        }
    }

    /// <summary>
    /// 当地的 地图任务数据
    /// </summary>
    [Serializable]
    public class SociatyLevelData
    {
        public int Id;
        public int NextId;
        public int ChapterID;
        public int LevelID;
        [DataField(DataFieldType.Read, FieldName = "LevelName")]
        public string Name;
        public string LevelDes;
        public int AccScore;
        public string CommonReward;
        public string SReward;
        public int RewardSunStone, RewardMoonStone, RewardStarStone;

        /// <summary>
        /// Evaluated against live server data on each read. The level counts as unlocked only when
        /// a server record exists for ChapterID and Id and its state is anything but locked; a
        /// missing record means locked.
        /// </summary>
        public bool IsUnlocked
        {
            get
            {
                var mapData = NetDataMgr.GetNetData<SociatyMapOnLineData>();
                var myLevelData = mapData.GetGuildLevelData(ChapterID, Id);
                return myLevelData != null && myLevelData.LevelState != Protocols.State.locked;
            }
        }

        /// <summary>
        /// Fills the SocaityLevelLockDesFormat template with the SocaityLevelLockDes text as
        /// argument 0, ChapterID as argument 1 and LevelID as argument 2. For chapter 2, level 5,
        /// placeholders {1} and {2} become 2 and 5.
        /// </summary>
        public string GetUnLockDes
        {
            get
            {
                return string.Format(GameConstDB.Instance.GetConstByKey("SocaityLevelLockDesFormat"),
                    GameConstDB.Instance.GetConstByKey("SocaityLevelLockDes"), ChapterID, LevelID);
            }
        }

        /// <summary>
        /// Adds an entry only for stone rewards above zero, in the fixed order sun, moon, star.
        /// Rewards of 10/0/5 yield SunStone 10 then StarStone 5, and all zeros yield an empty
        /// array.
        /// </summary>
        public DisplayItemInfo[] GetLevelRewardDatas()
        {
            var result = new List<DisplayItemInfo>();
            if (RewardSunStone > 0)
            {
                result.Add(new DisplayItemInfo() { Count = RewardSunStone, RewardType = Protocols.RewardType.SunStone });
            }
            if (RewardMoonStone > 0)
            {
                result.Add(new DisplayItemInfo()
                {
                    Count = RewardMoonStone,
                    RewardType = Protocols.RewardType.MoonStone
                });
            }
            if (RewardStarStone > 0)
            {
                result.Add(new DisplayItemInfo()
                {
                    Count = RewardStarStone,
                    RewardType = Protocols.RewardType.StarStone
                });
            }
            return result.ToArray();
        }
    }

    /// <summary>
    /// 公会 地图任务 数据
    /// </summary>
    public class SociatyLevelPlayData
    {
        private SociatyLevelData LocallevelData;

        public readonly int Id;
        public readonly string Name;
        public readonly string Des;
        public readonly Protocols.State LevelState;
        public readonly int TotalTargetScore;
        public readonly int NowTotalGetScore;
        public readonly float NowProgress;
        public readonly int PersonalBestScore;
        public readonly Protocols.ScoreGrade Grade;
        public readonly bool IsCanQuickPassTence;

        private DisplayItemInfo[] levelRewardDatas;

        /// <summary>
        /// netLevelInfo may be null; the level then reads as locked, with zero accumulated score
        /// and zero best score. Rewards are computed once here and later returned as-is by
        /// LevelRewardDatas.
        /// </summary>
        public SociatyLevelPlayData(SociatyLevelData levelData, Protocols.GuildGetLevelRsp netLevelInfo)
        {
            LocallevelData = levelData;
            levelRewardDatas = levelData.GetLevelRewardDatas();
            Id = LocallevelData.Id;
            Name = LocallevelData.Name;
            Des = LocallevelData.LevelDes;
            LevelState = netLevelInfo == null ? Protocols.State.locked : netLevelInfo.LevelState;
            TotalTargetScore = LocallevelData.AccScore;
            NowTotalGetScore = netLevelInfo == null ? 0 : netLevelInfo.AccScore;
            // Accumulated score divided by the table's AccScore target, with a zero target giving
            // 0 instead of a division. For example, 1500 of 6000 gives 0.25; the value is not
            // clamped, so a score above the target gives more than 1.
            NowProgress = TotalTargetScore != 0 ? NowTotalGetScore * 1.0f / TotalTargetScore : 0.0f;
            PersonalBestScore = netLevelInfo == null ? 0 : netLevelInfo.BestScore;
            var mapData = NetDataMgr.GetNetData<SociatyMapOnLineData>();

            // Grade comes from the map net data through the overload keyed only by level Id, not
            // from netLevelInfo; with no record it is ScoreGrade.Null.
            var myLevelData = mapData.GetGuildLevelData(levelData.Id);
            Grade = myLevelData == null ? Protocols.ScoreGrade.Null : myLevelData.BestGrade;
            var vipInfoData = SingletonVirtualDataBase<OtomeVipData.VipInfoDB>.Instance.GetNowVipPrivilegeData();
            // True only when a current VIP privilege row exists and allows quick pass.
            IsCanQuickPassTence = vipInfoData != null && vipInfoData.IsCanQuickPassSociatyMapLevel;
        }

        public DisplayItemInfo[] LevelRewardDatas
        {
            get
            {
                return levelRewardDatas;
            }
        }
    }

    [Serializable]
    public class SociatyChapterExchangeData
    {
        public int Id;
        public int BelongMapId;
        public string Name;
        public string IconName;
        public string Des;
        public string ItemIds;
        public string Unlocks;
        public string Prices;

        /// <summary>
        /// Parses three index-paired columns into exchange items: ItemIds and Unlocks as int lists,
        /// and Prices split on '|' into one group per item, each group parsed into exactly three
        /// token costs. For example, two ids, two unlock values and two price groups that each
        /// parse to three numbers give two items.
        /// </summary>
        public List<SociatyChapterExItemData> GetClotheItemDatas()
        {
            var result = new List<SociatyChapterExItemData>();
            // An empty ItemIds or Prices column logs an error and yields an empty list.
            if (string.IsNullOrEmpty(ItemIds) || string.IsNullOrEmpty(Prices))
            {
                Logger.LogError(string.Format("[SociatyMap ExchangeChapter] itemIds or prices is null ,item Id is{0} ,prices is {1}", ItemIds, Prices));
                return result;
            }
            var itemIds = GlobalFunc.GetDatasFromSemicolonStr<int>(ItemIds);
            var prices = GlobalFunc.GetDatasFromSemicolonStr<string>(Prices, StringSplitOptions.None, '|');
            var unclockLevels = GlobalFunc.GetDatasFromSemicolonStr<int>(Unlocks);
            // Items are paired by index, so any length mismatch among the three columns rejects
            // the whole row.
            if (itemIds.Length != prices.Length || itemIds.Length != unclockLevels.Length)
            {
                Logger.LogError(string.Format("[SociatyMap ExchangeData] items lenth is {0} Dont Equal Tokens length {1} ,and unlock levels length is{2} ", itemIds.Length, prices.Length, unclockLevels.Length));
                return result;
            }
            for (int i = 0; i < itemIds.Length; i++)
            {
                var cost = GlobalFunc.GetDatasFromSemicolonStr<int>(prices[i]);
                // A price group that does not parse to exactly three numbers drops only that item;
                // the remaining items are still added.
                if (cost.Length != 3)
                {
                    Logger.LogError(string.Format("[SociatyMap ExchangeData] token lenth is {0} , the ItemId is {1} ", itemIds.Length, itemIds[i]));
                    continue;
                }
                var item = new SociatyChapterExItemData()
                {
                    ItemId = itemIds[i],
                    UnlockCondition = unclockLevels[i],
                    Token1Cost = cost[0],
                    Token2Cost = cost[1],
                    Token3Cost = cost[2],
                };
                result.Add(item);
            }
            return result;
        }

    }

    /// <summary>
    /// sap 排名统计中的 任务数值(当进度条)
    /// </summary>
    [Serializable]
    public class SociatyRankAwardData : SociatyCommonAwardData
    {
        public int TaskId;
        /// <summary>
        /// 对应的星级数量
        /// </summary>
        public int StarMinScore;
        /// <summary>
        /// The row is keyed by its task, so Id simply exposes TaskId.
        /// </summary>
        public int Id
        {
            get { return TaskId; }
        }
    }

    [Serializable]
    public class SociatySelfRankAwarData : SociatyCommonAwardData
    {
        public int Id;
    }

    [Serializable]
    public class SociatyMallBuildingGradeInfo
    {
        public int Grade;
        public int Type;
        public int Exp;
        public float Benefit;
        public int Gold;
        public int Diamond;
        public int Stamina;
        public string Items;
        public string Counts;
        public int SociatyExp;

        /// <summary>
        /// Compares Grade to the MAXMallBuildingLevel constant on each read; only exact equality
        /// counts as the maximum.
        /// </summary>
        public bool IsMaxLevel
        {
            get
            {
                var maxLevel = ConstValueDB.Instance.GetConstByKey("MAXMallBuildingLevel");
                return Grade == maxLevel;
            }
        }
    }

    /// <summary>
    /// 由于 商城建筑与 女神像 是分开的表结构但 功能类似 所以 决定 使用同一个结构进行管理
    /// </summary>
    public class SociatyBuildingData
    {
        private SociatyMallBuildingGradeInfo curMallBuildingData;

        public readonly int Grade;
        public readonly bool IsMaxLevel;
        public readonly float NowBenefit;
        /// <summary>
        /// Copies grade, the max-level flag and benefit from the grade row, so IsMaxLevel stays as
        /// it was evaluated at construction.
        /// </summary>
        public SociatyBuildingData(SociatyMallBuildingGradeInfo mallBuildingData)
        {
            curMallBuildingData = mallBuildingData;
            Grade = mallBuildingData.Grade;
            IsMaxLevel = mallBuildingData.IsMaxLevel;
            NowBenefit = mallBuildingData.Benefit;
        }

        public float NextBenefit
        {
            get
            {
                return 0;
            }
        }

        public string UpgradeNeedExp
        {
            get
            {
                var exp = 0;
                // Formats as current/required with the current part set to 0; a grade row with Exp
                // 500 gives "0/500".
                return string.Format("{0}/{1}", exp, curMallBuildingData.Exp);
            }
        }
    }

    [Serializable]
    public class SociatyDonateData
    {
        public int Id;
        public int Price;
        public int GuildExp;
        public int Act;
        public int GuildPoint;
        public int DailyCount;

        /// <summary>
        /// Joins the growth text for GuildExp and the send text for GuildPoint with no separator,
        /// each added only when its amount is positive. Both zero gives an empty string.
        /// </summary>
        public string GetBenefitInfoText
        {
            get
            {
                var desText = new StringBuilder();
                if (GuildExp > 0)
                {
                    desText.Append(string.Format(GameConstDB.Instance.GetConstByKey("SociatyGrowthValue"), GuildExp));
                }
                if (GuildPoint > 0)
                {
                    desText.Append(string.Format(GameConstDB.Instance.GetConstByKey("SociatySend"), GuildPoint));
                }
                return desText.ToString();
            }
        }

        /// <summary>
        /// Row Id 1 checks CleanDonateTimes and every other Id checks RepariDonateTimes; the
        /// donation is free only while that counter is zero.
        /// </summary>
        public bool IsFreeTime
        {
            get
            {
                var socaityData = NetDataMgr.GetNetData<SociatyNetDatas>();
                if (Id == 1)
                {
                    return socaityData.CleanDonateTimes == 0;
                }
                return socaityData.RepariDonateTimes == 0;
            }
        }
    }

    [Serializable]
    public class GoddessBuildingData : ScoaityBuildingData
    {
        public int DailyCount;
        public int Hours;
        public int Diamond;
    }

    [Serializable]
    public class MallBuildingData : ScoaityBuildingData
    {
    }

    /// <summary>
    /// Shared base for goddess and mall building rows; GetRewardDatas turns its reward columns into
    /// RewardItem entries.
    /// </summary>
    public class ScoaityBuildingData
    {
        public int Level;
        public int GuildStone;
        public int RewardAddition;
        public int GoldReward;
        public int DiamondReward;
        public int GuildPointReward;
        public int EXPReward;
        public int StaminaReward;
        public string ItemsReward;

        /// <summary>
        /// Adds one entry for each positive currency column in the order gold, diamond, guild
        /// point, stamina, with the amount in value. After those come item entries parsed from
        /// ItemsReward.
        /// </summary>
        public Protocols.RewardItem[] GetRewardDatas
        {
            get
            {
                var rewardItemList = new List<Protocols.RewardItem>();
                if (GoldReward > 0)
                {
                    rewardItemList.Add(new Protocols.RewardItem()
                    {
                        value = GoldReward,
                    });
                }
                if (DiamondReward > 0)
                {
                    rewardItemList.Add(new Protocols.RewardItem()
                    {
                        value = DiamondReward,
                        type = Protocols.RewardType.Diamond,
                    });
                }
                if (GuildPointReward > 0)
                {
                    rewardItemList.Add(new Protocols.RewardItem()
                    {
                        value = GuildPointReward,
                        type = Protocols.RewardType.GuildToken,
                    });
                }
                if (StaminaReward > 0)
                {
                    rewardItemList.Add(new Protocols.RewardItem()
                    {
                        value = StaminaReward,
                        type = Protocols.RewardType.Stamina
                    });
                }
                if (!string.IsNullOrEmpty(ItemsReward))
                {
                    var itemRewardDatas = GlobalFunc.GetDatasFromSemicolonStr<string>(ItemsReward);
                    for (int i = 0; i < itemRewardDatas.Length; i++)
                    {
                        // Each group is parsed as comma-separated ints, and a group that is null
                        // or does not parse to exactly two numbers is skipped. A group "2001,3"
                        // becomes an Item reward with value 2001 and count 3.
                        var itemData = GlobalFunc.GetDatasFromSemicolonStr<int>(itemRewardDatas[i], StringSplitOptions.None, ',');
                        if (itemData == null || itemData.Length != 2) continue;
                        rewardItemList.Add(new Protocols.RewardItem()
                        {
                            value = itemData[0],
                            count = itemData[1],
                            type = Protocols.RewardType.Item,
                        });
                    }
                }
                return rewardItemList.ToArray();
            }
        }
    }

    /// <summary>
    /// Base for reward rows with four fixed slots, each made of a type, a value and a count column.
    /// </summary>
    public class SociatyCommonAwardData
    {
        public int RewardType1, RewardValue1, RewardCount1,
                  RewardType2, RewardValue2, RewardCount2,
                  RewardType3, RewardValue3, RewardCount3,
                  RewardType4, RewardValue4, RewardCount4;

        /// <summary>
        /// A slot is emitted when its count or its value is positive, so a slot with only a value
        /// still appears with count 0. The type int is cast straight to RewardType. Output follows
        /// slot order 1 to 4 without gaps: if only slots 1 and 3 are filled, the result has two
        /// elements.
        /// </summary>
        public Protocols.RewardItem[] GetRewardItemInfo
        {
            get
            {
                var result = new List<Protocols.RewardItem>();
                if (RewardCount1 > 0 || RewardValue1 > 0)
                {
                    result.Add(new Protocols.RewardItem()
                    {
                        count = RewardCount1,
                        value = RewardValue1,
                        type = (Protocols.RewardType)RewardType1
                    });
                }
                if (RewardCount2 > 0 || RewardValue2 > 0)
                {
                    result.Add(new Protocols.RewardItem()
                    {
                        count = RewardCount2,
                        value = RewardValue2,
                        type = (Protocols.RewardType)RewardType2
                    });
                }
                if (RewardCount3 > 0 || RewardValue3 > 0)
                {
                    result.Add(new Protocols.RewardItem()
                    {
                        count = RewardCount3,
                        value = RewardValue3,
                        type = (Protocols.RewardType)RewardType3
                    });
                }
                if (RewardCount4 > 0 || RewardValue4 > 0)
                {
                    result.Add(new Protocols.RewardItem()
                    {
                        count = RewardCount4,
                        value = RewardValue4,
                        type = (Protocols.RewardType)RewardType4
                    });
                }
                return result.ToArray();
            }
        }
    }

    [Serializable]
    public class SociatyDailyTaskData : SociatyCommonAwardData
    {
        public int Id;
        public string Des;
        public int NeedItemId;
        public int NeedCount;
        public int RewardAct;
        public int RewardGuildExp;
    }

    [Serializable]
    public class SociatyLevelAwardData : SociatyCommonAwardData
    {
        public int Id;
        public int RewardGuildExp;
    }

    [Serializable]
    public class SociatyMapAwardData : SociatyCommonAwardData
    {
        public int Id;
        public int RewardGuildExp;
    }
}

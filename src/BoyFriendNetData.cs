/*
 * Holds one companion's client-side state, filled from a Protocols.BoyFriend message by Serialize
 * and then read by UI and date logic. Favor, gifts, archives, work status and dating-scenario
 * states are copied from the message. Archives, IncomingDatas and the new love-note list raise
 * NotifyProperty when changed, so observers can refresh. The WorkInfo setter also reaches the
 * BoyFriendNetworkDB held by NetDataManager to adjust its shared work-finish count, whereas
 * Serialize writes the work field directly and so skips that update. Date progress is derived by
 * checking each scenario from DateScenarioDB against DatingScenarios.
 */
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;
using Protocols;

public class BoyFriendNetData : AspectBase
{
    /// <summary>
    /// Cumulative favor across all levels; FavorDegree subtracts the current level's threshold from
    /// it, while AllFacorDegree exposes it whole.
    /// </summary>
    private int favorDagree;
    public int BuySendGiftCount = 0;
    public List<int> FavorGifts = new List<int>();
    public List<int> NewLoveNoteItmes = new List<int>();
    private List<int> archives = new List<int>();
    private BoyFriendWorkInfo workInfo;
    public float WorkTotalSceonds;
    public bool NeedFocus;
    [XmlIgnore]
    public Dictionary<int, StateInBoyFriend> DatingScenarios = new Dictionary<int, StateInBoyFriend>();
    /// <summary>
    /// Backing list for IncomingDatas, meaningful only while the work state is Incoming.
    /// </summary>
    private List<RewardItem> m_IncomingData = new List<RewardItem>();

    public int Id { get; set; }

    public int AllFacorDegree { get { return favorDagree; } }

    /// <summary>
    /// Favor earned within the current level: total favor minus the TotalFavorDegree recorded for
    /// FavorLevel in FavorLevelDB, e.g. a total of 350 with a level threshold of 300 gives 50.
    /// Returns 0 when the database is not loaded or has no entry for the level.
    /// </summary>
    public int FavorDegree
    {
        get
        {
            if (FavorLevelDB.Instance != null)
            {
                var findValue = FavorLevelDB.Instance.GetFavorLevel(FavorLevel);
                if (findValue != null)
                {
                    return favorDagree - findValue.TotalFavorDegree;
                }
            }
            return 0;
        }

    }

    /// <summary>
    /// 当前好感阶段
    /// </summary>
    public FavorStage CurFavorStage { get; set; }

    /// <summary>
    /// 当前好感等级
    /// </summary>
    public int FavorLevel { get; set; }

    /// <summary>
    /// 赠送礼物的次数
    /// </summary>
    public int SendGiftCount { get; set; }

    /// <summary>
    /// 当前男友状态
    /// </summary>
    public EObjectLockState CurBoyFriendState { get; set; }

    /// <summary>
    /// 男友档案中已经解锁的项目，包括档案ID
    /// </summary>
    public List<int> Archives
    {
        get { return archives; }
        set
        {
            // Replaces the list reference, so a list obtained earlier from
            // GetLoveNoteDatas(Archive) no longer points at the current archive.
            archives = value;
            NotifyProperty("Archives", value);
        }
    }

    public BoyFriendWorkInfo WorkInfo
    {
        get { return workInfo; }
        set
        {
            // Only a replacement of existing work info reports the new value to the network DB's
            // WorkFinishCount and notifies observers; the first assignment just stores it.
            if (workInfo != null)
            {
                var data = NetDataManager.GetNetDatas<BoyFriendNetworkDB>(NetDataType.BoyFriend);
                data.UpdateWorkFinishCount(value);
                NotifyProperty("WorkInfo", value);
            }
            else
            {
                workInfo = new BoyFriendWorkInfo();
            }
            workInfo = value;
            // For busy work the remaining time is captured once, as the seconds until the deadline
            // given by SyncTime; this setter does not refresh it afterwards.
            if (value.WorkState == EBoyFriendWorkState.Busy)
            {
                WorkTotalSceonds = SyncTime.DiffSecondsTime(value.deadline);
            }
        }
    }

    /// <summary>
    /// 男友打工产出物
    /// </summary>
    public List<RewardItem> IncomingDatas
    {
        get
        {
            // Any state other than Incoming empties the stored rewards on read, so a read outside
            // Incoming always returns an empty list.
            if (workInfo.WorkState!=EBoyFriendWorkState.Incoming)
            {
                m_IncomingData.Clear();
            }
            return m_IncomingData;
        }
        set { m_IncomingData = value; NotifyProperty("IncomingDatas",value); }
    }

    public int UnlockOrder { get; private set; }
    public int StandId { get; set; }

    /// <summary>
    /// 检查男友对应的场景是否已经被触发(包括scenarioId)
    /// </summary>
    /// <param name="scenarioId"></param>
    /// <returns></returns>
    public bool CheckScenarioTrigger(int scenarioId)
    {
        StateInBoyFriend state;
        if (DatingScenarios.TryGetValue(scenarioId, out state))
        {
            // Both pass and unlock count as triggered; every other state returns false.
            return state == StateInBoyFriend.pass || state == StateInBoyFriend.unlock;
        }
        // A scenario missing from DatingScenarios is logged as an error and treated as not
        // triggered.
        Logger.LogError("Invalid scenarioId = {0} for boyfriend = {1}", scenarioId, Id);
        return false;
    }

    /// <summary>
    /// Percentage of this companion's scenarios in the area that are triggered, truncated toward
    /// zero: 2 of 3 gives 66. An area with no scenario data gives 0.
    /// </summary>
    public int CalcDateProgress(int areaId)
    {
        var scenarioDatas = DateScenarioDB.Instance.GetScenarioDatas(areaId, Id);
        if (scenarioDatas != null && scenarioDatas.Count > 0)
        {
            // A float so the division below is not integer division, which would yield 0 for any
            // partial progress.
            float validCount = 0;
            foreach (var one in scenarioDatas)
            {
                if (CheckScenarioTrigger(one.ScenarioId))
                {
                    ++validCount;
                }
            }
            return (int)(validCount / scenarioDatas.Count * 100);
        }
        return 0;
    }
	
    /// <summary>
    /// Appends val to the matching love-note list (gifts or archives) and to the new-item list;
    /// other note types only reach the new-item list, and only that list raises a notification.
    /// </summary>
    public void AddNewLoveNoteItem(ELoveNoteType noteType,int val)
    {
        var list = GetLoveNoteDatas(noteType);
        if (list != null)
        {
            list.Add(val);
        }
        NewLoveNoteItmes.Add(val);
        NotifyProperty("NewLoveNoteItmes",NewLoveNoteItmes);
    }
    public void RemoveNewNoteItems(ELoveNoteType noteType)
    {
        NewLoveNoteItmes.Clear();
        NotifyProperty("NewLoveNoteItmes",NewLoveNoteItmes);
    }

    public int GetCgCount(int areaId)
    {
        int count = 0;
        return count;
    }

    /// <summary>
    /// Returns the live lists, not copies, so adding to the result changes this companion's data;
    /// unhandled types give null.
    /// </summary>
    public List<int> GetLoveNoteDatas(ELoveNoteType type)
    {
        switch (type)
        {
            case ELoveNoteType.Gift:
                return FavorGifts;
            case ELoveNoteType.Archive:
                return archives;
            default:
                return null;
        }
    }

    /// <summary>
    /// Overwrites every tracked field from the message; a null message only logs a warning and
    /// keeps the current values. workInfo is assigned to the field, bypassing the WorkInfo setter,
    /// so no WorkFinishCount change or notification happens here, while Archives and IncomingDatas
    /// go through their notifying setters.
    /// </summary>
    public void Serialize(BoyFriend protoBf)
    {
        if (protoBf != null)
        {
            Id = protoBf.Id;
            favorDagree = protoBf.FavorDegree;
            CurFavorStage = protoBf.CurrentFavorStage;
            FavorLevel = protoBf.Level;
            SendGiftCount = protoBf.SendGiftCount;
            BuySendGiftCount = protoBf.BuySendGiftCount;
            FavorGifts = protoBf.FavorGifts;
            Archives = protoBf.Archive;
            workInfo = protoBf.WorkInfo;
            IncomingDatas = workInfo.rewards;
            UnlockOrder = protoBf.UnlockOrder;
            StandId = protoBf.UnlockOrder;
            NeedFocus = protoBf.NeedFocus;
            DatingScenarios = protoBf.DatingScenarios;
        }
        else
        {
            Logger.LogWarning("protoBf is null.");
        }
    }
}

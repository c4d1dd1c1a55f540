/*
 * Holds the companion system's client state: every companion's BoyFriendNetData, the date areas,
 * dating counters, mini-game high scores and a count of companions whose work has finished.
 * SerializerNetData rebuilds everything from a full BoyfriendInfo snapshot, while the Update
 * methods apply single notifications or responses by upserting one companion or area, some then
 * saving through SaveData. WorkFinishCount is shared with BoyFriendNetData, whose WorkInfo setter
 * calls UpdateWorkFinishCount on this object through NetDataManager, and each change notifies
 * observers. Query methods search the lists linearly and return null or -1 when nothing matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using Protocols;

public sealed class BoyFriendNetworkDB : AspectBase
{
    public int CanDatingCount = 0;
    public int RemainBuyDatingCount = 0;
    public List<BoyFriendNetData> BoyFriendList = new List<BoyFriendNetData>();
    public List<DateAreaNetData> DateAreaInfos = new List<DateAreaNetData>();
    public Dictionary<MiniGameType, int> HighestMiniGameScores = new Dictionary<MiniGameType, int>();

    public BoyFriendNetData LatestUnlockBoyfriend
    {
        get
        {
            // Only companions flagged NeedFocus qualify, and none gives null; the sort below works
            // on the copy from FindAll, so BoyFriendList keeps its order.
            var findValues = BoyFriendList.FindAll(data => data.NeedFocus);
            if (findValues.Count == 0)
            {
				return null;
            }
            // Descending by UnlockOrder, so the latest unlocked focused companion is returned,
            // e.g. orders 5 and 2 give the one with 5.
            findValues.Sort((data, netData) => netData.UnlockOrder - data.UnlockOrder);
            return findValues[0];
        }
    }
	
    public int WorkFinishCount
    {
        get { return workFinishCount; }
        set
        {
            workFinishCount = value;
            NotifyProperty("WorkFinishCount",value);
        }
    }

    private int workFinishCount = 0;

    /// <summary>
    /// Clears companions, areas and the work count before rebuilding, so anything absent from the
    /// snapshot is dropped. Version is taken even when the payload is not a BoyfriendInfo; then the
    /// lists stay empty and the counters and scores keep their old values.
    /// </summary>
    public override void SerializerNetData(VersionProto proto)
    {
        BoyfriendInfo data = proto.data as BoyfriendInfo;
        Version = proto.version;

        DateAreaInfos.Clear();
        BoyFriendList.Clear();
        WorkFinishCount = 0;

        if (data != null && data.boyFriendDatas != null)
        {
            BoyFriendNetData boyfriendNetData = null;
            foreach (var protoBf in data.boyFriendDatas)
            {
                // A new object per entry; objects from before the resync are not reused, so
                // references held elsewhere are detached from this list.
                boyfriendNetData = new BoyFriendNetData();
                boyfriendNetData.Serialize(protoBf.Value);
                BoyFriendList.Add(boyfriendNetData);
                // Each companion whose work is Incoming adds one to WorkFinishCount; the count is
                // reset first, so a full resync starts it from zero.
                if (boyfriendNetData.WorkInfo.WorkState == EBoyFriendWorkState.Incoming)
                {
                    UpdateWorkFinishCount(boyfriendNetData.WorkInfo);
                }
            }

            DateAreaNetData dateAreaNetData=null;
            // Area data is read only when companion data is present, because it sits inside the
            // same null check.
            foreach (var protoMap in data.mapDatas)
            {
                dateAreaNetData = new DateAreaNetData();
                dateAreaNetData.Serialize(protoMap.Value);
                DateAreaInfos.Add(dateAreaNetData);
            }
            CanDatingCount = data.DatingCount;
            RemainBuyDatingCount = data.RemainBuyDatingCount;
            // The score dictionary from the message replaces the existing one as is.
            HighestMiniGameScores = data.highestMiniGameScores;
        }
    }

    /// <summary>
    /// Upserts by Id: an unknown companion is appended, then filled by Serialize, and the whole
    /// dataset is saved. A null response or companion changes nothing.
    /// </summary>
    public void UpdateBoyFriendInfos(BoyFriendInfoUpdateNtf rsp)
    {
        if (rsp != null && rsp.MyBoyFriend != null)
        {
            var netData = GetBoyFriendInfo(rsp.MyBoyFriend.Id);
            if (netData == null)
            {
                netData = new BoyFriendNetData();
                BoyFriendList.Add(netData);
            }
            netData.Serialize(rsp.MyBoyFriend);
            SaveData(NetDataType.BoyFriend);
        }
    }

    public void UpdateLoveNote(UpdateLoveNoteNtf ntf)
    {
        if (ntf!=null)
        {
            var behaviorData = GetBoyFriendInfo(ntf.BoyFriendId);
            if (behaviorData!=null)
            {
                behaviorData.AddNewLoveNoteItem(ntf.type,ntf.value);
            }
            // The save happens even when no companion matches the id.
            SaveData(NetDataType.BoyFriend);
        }
    }

    /// <summary>
    /// Clears the new-item markers without saving, unlike UpdateLoveNote.
    /// </summary>
    public void RemoveNewLoveNote(int boyfriendid,ELoveNoteType noteType)
    {
        BoyFriendNetData behaviorData = GetBoyFriendInfo(boyfriendid);
        if (behaviorData!=null)
        {
            behaviorData.RemoveNewNoteItems(noteType);
        }
    }

    /// <summary>
    /// Upserts the area from the response and returns it; returns null when the response or its map
    /// data is null.
    /// </summary>
    public DateAreaNetData UpdateAreaData(PayUnlockMapRsp rsp)
    {
        DateAreaNetData areaNetData = null;
        if (rsp != null && rsp.MyMapData!=null)
        {
            areaNetData = DateAreaInfos.Find(info => info.AreaId == rsp.MyMapData.Id);
            if (areaNetData == null)
            {
                areaNetData = new DateAreaNetData();
                areaNetData.Serialize(rsp.MyMapData);
                DateAreaInfos.Add(areaNetData);
            }
            else
            {
                areaNetData.Serialize(rsp.MyMapData);
            }
        }
        return areaNetData;
    }

    public int GetHighestMiniGameScore(MiniGameType gameType)
    {
        int score;
        if (HighestMiniGameScores.TryGetValue(gameType, out score))
            return score;
        // -1 means no score is recorded for that game type.
        return -1;
    }
    public BoyFriendNetData[] GetBoyFriendInfos()
    {
        // A fresh array each call; adding or removing in it leaves BoyFriendList unchanged, though
        // the elements are the same objects.
        return BoyFriendList.ToArray();
    }
    /// <summary>
    /// 根据boyfriendId查找boyfriend数据
    /// 找不到返回null
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public BoyFriendNetData GetBoyFriendInfo(int id)
    {
        return BoyFriendList.Find(m => m.Id == id);
    }

    /// <summary>
    /// 获取好感度最高的boyfriend
    /// </summary>
    /// <returns></returns>
    public BoyFriendNetData GetMaxFavorData()
    {
        BoyFriendNetData data = null;
        foreach (var one in BoyFriendList)
        {
            // Only unlocked companions are ranked by total favor; the strict comparison keeps the
            // earlier one on ties, and null comes back when none is unlocked.
            if (one.CurBoyFriendState == EObjectLockState.Unlock)
            {
                if (data == null || data.AllFacorDegree < one.AllFacorDegree)
                {
                    data = one;
                }
            }
        }
        return data;
    }

    public DateAreaNetData[] GetDateAreaInfos()
    {
        return DateAreaInfos.ToArray();
    }

    public List<int> GetUnlockedDateAreas()
    {
        List<int> result = new List<int>();
        foreach (var data in DateAreaInfos)
        {
            if (data.CurAreaState == EObjectLockState.Unlock)
            {
                result.Add(data.AreaId);
            }
        }
        return result;
    }

    /// <summary>
    /// x counts unlocked companions and y counts every companion not in Waiting, so Waiting ones
    /// are left out of both: states Unlock, Waiting and any other give (1, 2).
    /// </summary>
    public Vector2 GetBFCollectRate()
    {
        Vector2 counts = Vector2.zero;
        foreach (var data in BoyFriendList)
        {
            switch (data.CurBoyFriendState)
            {
                case EObjectLockState.Waiting: continue;
                case EObjectLockState.Unlock: counts.x++; break;
            }
            counts.y++;
        }
        return counts;
    }

    /// <summary>
    /// Incoming adds one and Idle removes one but never below zero; other states leave the count.
    /// Each change goes through the property and so notifies.
    /// </summary>
    public void UpdateWorkFinishCount(BoyFriendWorkInfo workInfo)
    {
        if (workInfo.WorkState == EBoyFriendWorkState.Incoming)
        {
            ++WorkFinishCount;
        }
        else if (workInfo.WorkState == EBoyFriendWorkState.Idle)
        {
            if (WorkFinishCount > 0)
            {
                --WorkFinishCount;
            }
        }
    }

}

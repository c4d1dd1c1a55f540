/*
 * Tracks which level-clear gift rewards can be drawn, from a notification holding two lists,
 * rewardsA and rewardsB, whose items carry a level and an enable flag. Serialize replaces the
 * stored notification; the queries pick a list by difficulty or pass type and look up or scan it.
 * IsNeedShowInMap is a public flag consumed by CheckIsCanDraw, which clears it after a true result
 * so one show is reported per raise.
 */
using System.Collections.Generic;
using Protocols;

public class ActivityLevelRewardDetailData : IActivityDetailDataInfo
{
    /// <summary>
    /// 通关是否需要在地图上弹出打开礼包按钮的状态
    /// </summary>
    public bool IsNeedShowInMap = false;

    /// <summary>
    /// 可领取的礼包
    /// </summary>
    private LevelRewardDetailNtf LevelRewardInfo
    {
        get;
        set;
    }

    /// <summary>
    /// 活动ID
    /// </summary>
    public int GetActivityId()
    {
        return LevelRewardInfo != null ? LevelRewardInfo.id : 0;
    }

    public bool CheckIsCannotDraw(int levelId, EDifficulty difficulty)
    {
        if (LevelRewardInfo != null)
        {
            // Any difficulty other than Normal reads rewardsB. Returns true when the level has no
            // entry or its entry is disabled.
            List< LevelRewardItem > itemA = difficulty != EDifficulty.Normal ? LevelRewardInfo.rewardsB : LevelRewardInfo.rewardsA;
            LevelRewardItem item = itemA.Find(m => { return m.level == levelId; });
            return item == null || (item != null && !item.enable);
        }
        return false;
    }

    public bool CheckIsCanDraw(int levelId, EDifficulty difficulty)
    {
        // Only High selects rewardsB here; every other difficulty reads rewardsA.
        List<LevelRewardItem> itemA = difficulty != EDifficulty.High ? LevelRewardInfo.rewardsA : LevelRewardInfo.rewardsB;
        LevelRewardItem item = itemA.Find(m => { return m.level == levelId; });
        // All three must hold: an entry exists, it is enabled, and the map flag is raised; e.g. an
        // enabled level with the flag false returns false and leaves the flag unchanged.
        bool result = (item != null && item.enable) && IsNeedShowInMap;
        if (result)
        {
            IsNeedShowInMap = false;
        }
        return result;
    }

    public bool GetState()
    {
        if (LevelRewardInfo == null)
        {
            return false;
        }
        // True if any item in either list is enabled; rewardsA is scanned first, but the order
        // does not change the result.
        for (int i = 0; i < LevelRewardInfo.rewardsA.Count; i++)
        {
            if (LevelRewardInfo.rewardsA[i].enable == true)
            {
                return true;
            }
        }

        for (int i = 0; i < LevelRewardInfo.rewardsB.Count; i++)
        {
            if (LevelRewardInfo.rewardsB[i].enable == true)
            {
                return true;
            }
        }
        return false;
    }

    public void Serialize(ProtoBody body)
    {
        LevelRewardInfo = body as LevelRewardDetailNtf;
    }

    /// <summary>
    /// 获取不同难度的数据状态
    /// </summary>
    public List<LevelRewardItem> GetDetailLevelRewardDatas(ActivityLevelRewardCtrl.PassLevelType passType)
    {
        List<LevelRewardItem> levelDatas = null;
        if (LevelRewardInfo != null)
        {
            // The Girls pass maps to rewardsA; every other pass type maps to rewardsB.
            levelDatas = passType == ActivityLevelRewardCtrl.PassLevelType.Girls ? LevelRewardInfo.rewardsA : LevelRewardInfo.rewardsB;

        }
        return levelDatas;
    }

    /// <summary>
    /// 该类别活动是否结束
    /// </summary>
    public bool IsDrawFinished(ActivityLevelRewardCtrl.PassLevelType passType)
    {
        if (LevelRewardInfo == null)
        {
            return false;
        }
        List<LevelRewardItem> itemDatas = GetDetailLevelRewardDatas(passType);
        // Finished means the chosen list has no items at all; a list holding only disabled items
        // is not finished.
        return itemDatas.Count == 0;
    }

    /// <summary>
    /// 是否有新的领取状态
    /// </summary>
    public bool IsHasNewState(ActivityLevelRewardCtrl.PassLevelType passType)
    {
        if (LevelRewardInfo == null)
        {
            return false;
        }
        List<LevelRewardItem> itemDatas = GetDetailLevelRewardDatas(passType);
        // Uses the same list choice as GetDetailLevelRewardDatas and returns true on the first
        // enabled item.
        for (int i = 0; i < itemDatas.Count; i++)
        {
            if (itemDatas[i].enable)
            {
                return true;
            }
        }
        return false;
    }
}

/*
 * Keeps the undrawn grade-up rewards in a map sorted by level, merged from each notification
 * rather than replaced. Serialize adds or updates undrawn entries, removes drawn ones, and raises
 * NeedShowRwewarInMap when a stored level's CanDraw value changes. Levels absent from a later
 * notification stay until sent as drawn or removed by RemoveData.
 */
using System.Collections.Generic;
using Protocols;

// ReSharper disable once CheckNamespace
public class GradeUpRewardData : IActivityDetailDataInfo
{
    private bool needShowRwewarInMap = false;
    public bool NeedShowRwewarInMap
    {
        get { return needShowRwewarInMap; }
        set
        { needShowRwewarInMap = value; }
    }

    private ActivityGradeUpDetailNtf activityGradeUpDetailNtf;

    private SortedDictionary<int, GradeUpRewardItem> rewards = new SortedDictionary<int, GradeUpRewardItem>();

    /// <summary>
    /// 活动ID
    /// </summary>
    public int GetActivityId()
    {
        return activityGradeUpDetailNtf != null ? activityGradeUpDetailNtf.id : 0;
    }

    /// <summary>
    /// 达到需要等级后，赠送礼包
    /// </summary>
    public List<GradeUpRewardItem> Rewards
    {
        // A copy in ascending level order; changes to the list do not affect the map.
        get { return new List<GradeUpRewardItem>(rewards.Values); }
    }

    /// <summary>
    /// 是否可以领取礼包
    /// </summary>
    public bool CanDrawReward(int level)
    {
        if (rewards == null)
        {
            return false;
        }
        GradeUpRewardItem reward = null;
        // False for unknown levels; e.g. level 10 stored with CanDraw true gives true.
        return rewards.TryGetValue(level, out reward) && reward.CanDraw;
    }

    /// <summary>
    /// 获取礼包内的奖励
    /// </summary>
    public List<RewardItem> GetRewards(int level)
    {
        if (rewards == null)
        {
            return null;
        }
        GradeUpRewardItem reward = null;
        if (rewards.TryGetValue(level, out reward))
        {
            return reward.GradeRewardItems;
        }
        return null;
    }

    public void RemoveData(int level)
    {
        if (rewards == null)
        {
            return;
        }
        if (rewards.ContainsKey(level))
        {
            rewards.Remove(level);
        }
    }

    /// <summary>
    /// 入口的状态
    /// </summary>
    public bool GetState()
    {
        // The prompt depends on the merged map, not only on the latest notification.
        foreach (var pair in rewards)
        {
            if (pair.Value.CanDraw)
            {
                return true;
            }
        }
        return false;
    }

    public void Serialize(ProtoBody body)
    {
        activityGradeUpDetailNtf = body as ActivityGradeUpDetailNtf;
        if (activityGradeUpDetailNtf != null)
        {
            foreach (var pair in activityGradeUpDetailNtf.GradeUpRewards)
            {
                if (!pair.Value.HasDraw)
                {
                    // Compares before overwriting: a new level is not a change, so only a CanDraw
                    // flip on a stored level, e.g. false to true, raises the map flag, and nothing
                    // here clears it.
                    if (CheckStateChange(pair.Key, pair.Value.CanDraw))
                    {
                        needShowRwewarInMap = true;
                    }
                    rewards[pair.Key] = pair.Value;
                }
                else
                {
                    rewards.Remove(pair.Key);
                }
            }
        }
    }

    /// <summary>
    /// 状态是否影响到入口
    /// </summary>
    private bool CheckStateChange(int level, bool newState)
    {
        GradeUpRewardItem reward = null;
        return rewards.TryGetValue(level, out reward) && newState != reward.CanDraw;
    }
}

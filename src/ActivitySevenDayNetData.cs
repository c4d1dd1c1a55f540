/*
 * Wraps the seven-day login detail notification and answers state queries over its reward list.
 * Serialize appends the notification's lastReward to rewards, so every query and RewardItems
 * include that final reward.
 */
using System.Collections.Generic;
using Protocols;

public class ActivitySevenDayNetData : IActivityDetailDataInfo
{
    private SevenDayLoginDetailNtf sevenDayLoginInfo;

    public int GetActivityId()
    {
        return sevenDayLoginInfo != null ? sevenDayLoginInfo.id : 0;
    }

    public bool IsDrawFinished
    {
        get
        {
            if (null == sevenDayLoginInfo)
                return true;
            for (int i = 0; i < sevenDayLoginInfo.rewards.Count; i++)
            {
                // Finished only when every entry is put and not enabled; e.g. entries (put,
                // disabled) and (not put, enabled) give false.
                if (!sevenDayLoginInfo.rewards[i].isPut || sevenDayLoginInfo.rewards[i].enable)
                    return false;
            }

            return true;
        }
    }

    public bool IsDrawItem(int itemId)
    {
        for (int i = 0; i < sevenDayLoginInfo.rewards.Count; i++)
        {
            // Returns the put flag of the first entry whose itemId matches, or false when none
            // match.
            if (sevenDayLoginInfo.rewards[i].itemId == itemId)
                return sevenDayLoginInfo.rewards[i].isPut;
        }
        return false;
    }

    public int Speacitydays
    {
        get
        {
            return null != sevenDayLoginInfo ? sevenDayLoginInfo.days : 0;
        }
    }

    public bool IsSpeciatyItem(SevenDayLoginRewardItem itemData)
    {
        return sevenDayLoginInfo != null && sevenDayLoginInfo.lastReward == itemData;
    }

    public List<SevenDayLoginRewardItem> RewardItems
    {
        get
        {
            return sevenDayLoginInfo != null ? sevenDayLoginInfo.rewards : null;
        }
    }

    public bool GetState()
    {
        if (null == sevenDayLoginInfo)
            return false;
        for (int i = 0; i < sevenDayLoginInfo.rewards.Count; i++)
        {
            // True when some entry is enabled but not yet put; null data gives false here, while
            // IsDrawFinished treats it as finished.
            if (sevenDayLoginInfo.rewards[i].enable && !sevenDayLoginInfo.rewards[i].isPut)
                return true;
        }

        return false;
    }

    public void Serialize(Protocols.ProtoBody body)
    {
        sevenDayLoginInfo = body as SevenDayLoginDetailNtf;
        if (null != sevenDayLoginInfo)
        {
            sevenDayLoginInfo.rewards.Add(sevenDayLoginInfo.lastReward);
        }
    }
}

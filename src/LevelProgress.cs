using System;
using System.Collections.Generic;
using Protocols;

/// <summary>
/// The reward for a level's progress: the three reward lists side by side.
/// </summary>
[Serializable]
public class LevelProgress
{
    public int Id;
    public List<RewardType> RewardTypes = new List<RewardType>();
    public List<int> RewardValues = new List<int>();
    public List<int> RewardCounts = new List<int>();

    public List<RewardItem> RewardInfoItems()
    {
        List<RewardItem> items = new List<RewardItem>();
        for (int i = 0; i < RewardTypes.Count && i < RewardValues.Count && i < RewardCounts.Count; i++)
        {
            items.Add(new RewardItem { type = RewardTypes[i], value = RewardValues[i], count = RewardCounts[i] });
        }
        return items;
    }
}

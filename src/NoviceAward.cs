using System.Collections.Generic;
using Protocols;

/// <summary>
/// The award a guide group gives.
/// </summary>
[System.Serializable]
public class NoviceAward
{
    public int GroupId;
    public List<RewardItem> Rewards = new List<RewardItem>();
}

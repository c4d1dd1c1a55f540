using System.Collections.Generic;
using Protocols;

/// <summary>
/// One date scenario of a boyfriend in a date area, with what finishing it gives.
/// </summary>
[System.Serializable]
public class DateScenarioData
{
    public int ScenarioId;
    public int AreaId;
    public int BoyFriendId;
    public string ScenarioName;
    public string ScenarioIntro;
    public int RewardFavorDegree;
    public List<RewardItem> Rewards = new List<RewardItem>();
}

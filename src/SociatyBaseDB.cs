using Protocols;
using UnityEngine;

/// <summary>
/// 协会基础配置: what founding a guild costs and what a stone donation brings.
/// </summary>
public class SociatyBaseDB : AutoImportDatabase
{
    public int CreatePrice;
    public RewardType TokenType = RewardType.Diamond;
    /// <summary>
    /// Stones per donation gift, the guild tokens and the activity one gift gives.
    /// </summary>
    public int DonateStoneBase = 1;
    public int DonateStoneGuildTokenRate;
    public int StoneAct;
}

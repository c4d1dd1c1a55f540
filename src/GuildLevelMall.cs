using Protocols;

/// <summary>
/// One item a guild map chapter exchanges for guild tokens.
/// </summary>
[System.Serializable]
public class GuildLevelMall
{
    public int Id;
    public int ItemId;
    public int Count = 1;
    public RewardType TokenType = RewardType.GuildToken;
    public int Price;
}

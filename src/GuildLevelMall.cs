using Otome.SocialDatas;

/// <summary>
/// One item of a guild map chapter's exchange (a SociatyChapterExchangeDB row, Id): its price in
/// sun, moon and star stones and the level that unlocks it.
/// </summary>
public class GuildLevelMall
{
    public int Id;
    public SociatyChapterExItemData Item;
}

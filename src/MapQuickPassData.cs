/*
 * Holds one quick-pass reward entry: the token and item reward lists given at construction,
 * exposed through getter-only properties, plus a Times index and an IsLast flag that callers set.
 */
using System.Collections.Generic;
///<  任务快速完成奖励数据
public class MapQuickPassData
{
    public bool IsLast;
    public int Times;
    private readonly List<Protocols.RewardItem> ItemDatas;
    private readonly List<Protocols.RewardItem> TokenDatas;

    public MapQuickPassData(List<Protocols.RewardItem> tokens, List<Protocols.RewardItem> itemdatas)
    {
        this.TokenDatas = tokens;
        this.ItemDatas = itemdatas;
    }
    public List<Protocols.RewardItem> GetTokens
    {
        get
        {
            return TokenDatas;
        }
    }

    public List<Protocols.RewardItem> GetItems
    {
        get
        {
            return ItemDatas;
        }
    }
}

using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// A Taolele goods entry: the item (GoodsId), its token price and whether it was taken today.
/// </summary>
[ProtoContract]
public class GuildTaoMallGoods
{
    [ProtoMember(1)] public int GoodsId;
    [ProtoMember(2)] public int Price;
    [ProtoMember(3)] public bool IsExchanged;
}

/// <summary>
/// A Jean court suit: its paper suit, the items it gives, the token price and the guild activity
/// that unlocks it.
/// </summary>
[ProtoContract]
public class GuildJeanMallGoods
{
    [ProtoMember(1)] public int PaperSuitId;
    [ProtoMember(2)] public List<int> Items = new List<int>();
    [ProtoMember(3)] public int Price;
    [ProtoMember(4)] public int RequiredLiveness;
    [ProtoMember(5)] public bool IsUnlock;
}

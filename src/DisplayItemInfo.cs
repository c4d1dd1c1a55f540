/*
 * Serializable reward entry holding the reward type, item id and count to show.
 */
using System;
using Protocols;

[Serializable]
public struct DisplayItemInfo
{
    public RewardType RewardType;

    public int itemId;

    public int Count;
}

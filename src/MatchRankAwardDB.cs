/*
 * Rank reward table imported as a list; each row has an id, a title, and diamond, gold and PK coin
 * amounts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MatchRankAwardDB : AutoImportDatabase
{
    [DbFieldAttribute(DbFieldType.List)]
    public List<RankAwardData> Awards = new List<RankAwardData>();
}

[Serializable]
public class RankAwardData
{
    public int Id;
    public string Title;
    public int Diamond;
    public int Gold;
    public int PKCoin;
}

/*
 * Holds one config record whose suit details are fetched from SuitdataDB by Suit.
 */
using System;
using UnityEngine;

public class DailyPayCommonDB : AutoImportDatabase
{
    [DbField(DbFieldType.Single)]
    public DailyPayCfg Cfg;
}

[Serializable]
public class DailyPayCfg
{
    public int ActDays;
    public int Suit;
    public int SuitDays;

    private SuitData suitInfo;
    public SuitData SuitInfo
    {
        get
        {
            // Looked up on first read and cached; a null result is looked up again on the next
            // read.
            if (suitInfo == null)
            {
                suitInfo = SuitdataDB.Instance.GetSuitData(Suit);
            }
            return suitInfo;
        }
    }
}

/*
 * Loads one row per day, each with a reward list and an optional bonus list, both built from
 * parallel type, id and count columns. After import the rows are sorted by Id through
 * DailyPay.CompareTo, and GetData finds a day by scanning for a matching Id. Each row also offers
 * a cached display list, which starts with an extra entry when a bonus exists, and a combined list
 * of rewards and bonus.
 */
using System;
using System.Collections.Generic;

public class DailyPayDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)]
    public List<DailyPay> Datas;

    public DailyPay GetData(int day)
    {
        // Linear scan that returns null when no row has that Id.
        for (int i = 0; i < Datas.Count; ++i)
        {
            if (Datas[i].Id == day)
            {
                return Datas[i];
            }
        }
        return null;
    }

    protected override void ImportFinished()
    {
        Datas.Sort();
    }
}

[Serializable]
public class DailyPay : IComparable<DailyPay>
{
    public int Id;
    public string BonusName;
    [DataField(DataFieldType.Read, FieldName = "BonusTypes")]
    private string bonusTypes;
    [DataField(DataFieldType.Read, FieldName = "BonusCounts")]
    private string bonusCounts;
    [DataField(DataFieldType.Read, FieldName = "BonusIds")]
    private string bonusIds;

    [DataField(DataFieldType.Read, FieldName = "RewardTypes")]
    private string rewardTypes;
    [DataField(DataFieldType.Read, FieldName = "RewardCounts")]
    private string rewardCounts;
    [DataField(DataFieldType.Read, FieldName = "RewardIds")]
    private string rewardIds;

    public List<Protocols.RewardItem> Awards;
    public List<Protocols.RewardItem> Bonus;

    private List<AwardData> displayDatas;
    public List<AwardData> DisplayDatas
    {
        get
        {
            if (displayDatas == null)
            {
                // Built once on first read and cached, so later changes to Awards or Bonus are not
                // reflected.
                displayDatas = new List<AwardData>(Awards.Count);

                if (HasBonus)
                {
                    // An empty AwardData is inserted ahead of the awards whenever Bonus has
                    // entries, which shifts every award position by one.
                    displayDatas.Add(new AwardData());                    
                }

                foreach (var item in Awards)
                {
                    displayDatas.Add(new AwardData(item));
                }
            }
 
            return displayDatas;
        }
    }

    public bool HasBonus { get { return Bonus != null && Bonus.Count > 0; } }

    public List<Protocols.RewardItem> AllAwards
    {
        get
        {
            // Recombined on every read rather than cached.
            return GlobalFunc.CombineReward(Awards, Bonus);
        }
    }

    public void CustomImport(Dictionary<string, string> rawDic)
    {
        // Bonus is built only when BonusName is set; otherwise it is not touched here.
        if (!string.IsNullOrEmpty(BonusName))
        {
            Bonus = new List<Protocols.RewardItem>();
            var types = GlobalFunc.GetDatasFromSemicolonStr<Protocols.RewardType>(bonusTypes);
            var ids = GlobalFunc.GetDatasFromSemicolonStr<int>(bonusIds);
            var counts = GlobalFunc.GetDatasFromSemicolonStr<int>(bonusCounts);
            Protocols.RewardItem item = null;

            // The three arrays are matched by position, and the loop length comes from the type
            // array, so ids and counts need at least as many entries. For example, two types with
            // ids 100;200 and counts 5;1 give two items.
            for (int i = 0; i < types.Length; ++i)
            {
                item = GlobalFunc.CreateRewardItem(types[i], ids[i], counts[i]);
                Bonus.Add(item);
            }
        }

        Awards = new List<Protocols.RewardItem>();
        var awardTypes = GlobalFunc.GetDatasFromSemicolonStr<Protocols.RewardType>(rewardTypes);
        var awardIds = GlobalFunc.GetDatasFromSemicolonStr<int>(rewardIds);
        var awardCounts = GlobalFunc.GetDatasFromSemicolonStr<int>(rewardCounts);
        Protocols.RewardItem rItem = null;

        for (int i = 0; i < awardTypes.Length; ++i)
        {
            rItem = GlobalFunc.CreateRewardItem(awardTypes[i], awardIds[i], awardCounts[i]);
            Awards.Add(rItem);
        }
    }

    public int CompareTo(DailyPay other)
    {
        // Ascending by Id: 3 against 7 returns -4, so day 3 sorts first.
        return Id - other.Id;
    }
}

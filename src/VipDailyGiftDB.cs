/*
 * Stores one daily gift row per VIP grade, each with up to five reward slots. GetAllRewardItem and
 * GetDesLab index the list directly by vipGrade, so a row's list position decides which grade it
 * serves, not its VipGrade field. ExportData writes what the base class writes, then one CSV row
 * per gift.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Protocols;

public class VipDailyGiftDB : AutoImportDatabase
{
    public static VipDailyGiftDB Instance;
    [DbField (DbFieldType.List), SerializeField]
    public List<VipDailyGiftData> VipDailyGiftDataList = new List<VipDailyGiftData> ();

    void Awake ()
    {
        // Only the first instance to wake becomes Instance; later ones leave it unchanged.
        if (null == Instance)
        {
            Instance = this;
        }
    }

    public override void ExportData (CSVReader reader)
    {
        base.ExportData (reader);

        // VipDailyGiftData.ExportData adds the columns but does not end the row, so EndRow here
        // closes each gift's row.
        foreach (var item in VipDailyGiftDataList)
        {
            item.ExportData (reader);
            reader.EndRow ();
        }
    }

    /// <summary>
    /// vipGrade must be between 0 and Count - 1, or the list indexer throws. A slot is skipped only
    /// when its count is exactly 0, so negative counts still pass. Kept slots appear in slot order,
    /// with the type cast to RewardType and the value passed unchanged. Example: a row with counts
    /// 10, 0, 1, 0, 0 yields two rewards, from slots 1 and 3.
    /// </summary>
    public List<RewardItem> GetAllRewardItem (int vipGrade)
    {
        var rewardItems = new List<RewardItem> ();

        // A null element gives an empty list.
        if (VipDailyGiftDataList [vipGrade] != null)
        {
            if (VipDailyGiftDataList [vipGrade].RewardCount1 != 0)
            {
                rewardItems.Add (new RewardItem
                {
                    type = (RewardType)VipDailyGiftDataList [vipGrade].RewardType1,
                    count = VipDailyGiftDataList [vipGrade].RewardCount1,
                    value = VipDailyGiftDataList [vipGrade].RewardValue1
                });
            }

            if (VipDailyGiftDataList [vipGrade].RewardCount2 != 0)
            {
                rewardItems.Add (new RewardItem
                {
                    type = (RewardType)VipDailyGiftDataList [vipGrade].RewardType2,
                    count = VipDailyGiftDataList [vipGrade].RewardCount2,
                    value = VipDailyGiftDataList [vipGrade].RewardValue2
                });
            }

            if (VipDailyGiftDataList [vipGrade].RewardCount3 != 0)
            {
                rewardItems.Add (new RewardItem
                {
                    type = (RewardType)VipDailyGiftDataList [vipGrade].RewardType3,
                    count = VipDailyGiftDataList [vipGrade].RewardCount3,
                    value = VipDailyGiftDataList [vipGrade].RewardValue3
                });
            }

            if (VipDailyGiftDataList [vipGrade].RewardCount4 != 0)
            {
                rewardItems.Add (new RewardItem
                {
                    type = (RewardType)VipDailyGiftDataList [vipGrade].RewardType4,
                    count = VipDailyGiftDataList [vipGrade].RewardCount4,
                    value = VipDailyGiftDataList [vipGrade].RewardValue4
                });
            }

            if (VipDailyGiftDataList [vipGrade].RewardCount5 != 0)
            {
                rewardItems.Add (new RewardItem
                {
                    type = (RewardType)VipDailyGiftDataList [vipGrade].RewardType5,
                    count = VipDailyGiftDataList [vipGrade].RewardCount5,
                    value = VipDailyGiftDataList [vipGrade].RewardValue5
                });
            }
        }

        return rewardItems;
    }

    public string GetDesLab (int vipGrade)
    {
        // Uses the same list-position indexing as GetAllRewardItem.
        return VipDailyGiftDataList [vipGrade].DesLab;
    }
}

/// <summary>
/// Flat gift row. Slot n is the triple RewardTypen, RewardValuen, RewardCountn, and a count of 0
/// marks an unused slot.
/// </summary>
[Serializable]
public class VipDailyGiftData
{
    public int VipGrade;
    public string GiftBagName;
    public int RewardType1;
    public int RewardValue1;
    public int RewardCount1;
    public int RewardType2;
    public int RewardValue2;
    public int RewardCount2;
    public int RewardType3;
    public int RewardValue3;
    public int RewardCount3;
    public int RewardType4;
    public int RewardValue4;
    public int RewardCount4;
    public int RewardType5;
    public int RewardValue5;
    public int RewardCount5;

    public string DesLab;

    /// <summary>
    /// Writes eighteen columns: VipGrade, the escaped gift bag name, then type, value and count for
    /// slots 1 to 5 in that order, then the escaped DesLab.
    /// </summary>
    public void ExportData (CSVReader reader)
    {
        reader.AddColumn (VipGrade);
        reader.AddColumn (GiftBagName, true);
        reader.AddColumn (RewardType1);
        reader.AddColumn (RewardValue1);
        reader.AddColumn (RewardCount1);
        reader.AddColumn (RewardType2);
        reader.AddColumn (RewardValue2);
        reader.AddColumn (RewardCount2);
        reader.AddColumn (RewardType3);
        reader.AddColumn (RewardValue3);
        reader.AddColumn (RewardCount3);
        reader.AddColumn (RewardType4);
        reader.AddColumn (RewardValue4);
        reader.AddColumn (RewardCount4);
        reader.AddColumn (RewardType5);
        reader.AddColumn (RewardValue5);
        reader.AddColumn (RewardCount5);
        reader.AddColumn (DesLab, escape: true);
    }
}

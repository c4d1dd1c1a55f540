/*
 * Holds goal rows for full-server activities and returns the rows that belong to one activity id.
 * During import, each row turns its gold, diamond and item columns into one reward list.
 */
using System;
using System.Collections.Generic;

public class FullServerActDB : AutoImportDatabase
{
    [DbField(DbFieldType.Array)]
    public FullServerActData[] Datas;

    public List<FullServerActData> GetDatas(int activityId)
    {
        List<FullServerActData> datas = new List<FullServerActData>();

        // Ids of zero or below return an empty list without scanning.
        if (activityId <= 0)
        {
            return datas;
        }

        FullServerActData item = null;

        for (int i = 0; i < Datas.Length; ++i)
        { 
            item = Datas[i];
            if (item.ActivityId == activityId)
            {
                datas.Add(item);
            }
        }

        return datas;
    }
}

[Serializable]
public class FullServerActData
{
    //CSV解析
    public int ActivityId;
    public string TargetName;
    public string TargetDesc;
    [DataField(DataFieldType.Read, FieldName = "ReachCount")]
    public int TargetCount;
    [DataField(DataFieldType.Read, FieldName = "ReachCondition")]
    public Protocols.EFSReachType ReachType;
    public List<Protocols.RewardItem> Awards;
    //解析

    public void CustomImport(Dictionary<string, string> rawData)
    {
        //RewardGold 金币奖励    RewardDiamond  钻石奖励     RewardItem 道具ID  ItemCount  道具数量   
        int gold = int.Parse(rawData["RewardGold"]);
        // Both reward columns must parse as integers; a missing column or non-numeric text throws.
        int diamond = int.Parse(rawData["RewardDiamond"]);
        string itemIds = rawData["RewardItem"];
        string itemNums = rawData["ItemCount"];
        Awards = new List<Protocols.RewardItem>();

        //若itemIds 为空 或者格式不对 解析出现异常

        if (!string.IsNullOrEmpty(itemIds) && !string.IsNullOrEmpty(itemNums))//不能忽略 ; key 存在性 
        {
            int[] item = GlobalFunc.GetDatasFromSemicolonStr<int>(itemIds, StringSplitOptions.None, ',');

            int[] num = GlobalFunc.GetDatasFromSemicolonStr<int>(itemNums, StringSplitOptions.None, ',');

            if (item != null && num != null)
            {
                // Items and counts are paired by position, and the loop stops at the shorter list:
                // ids 101,102,103 with counts 2,5 give two item rewards.
                for (int i = 0, lenthItem = item.Length; i < lenthItem; i++)
                {
                    if (i >= num.Length) { break; }
                    Awards.Add(new Protocols.RewardItem() { type = Protocols.RewardType.Item, value = item[i], count = num[i] });
                }
            }
        }
        // Diamond and gold are appended after the items, each only when positive, with the amount
        // in value and count 1.
        if (diamond > 0)
        {
            Awards.Add(new Protocols.RewardItem() { type = Protocols.RewardType.Diamond, value = diamond, count = 1 });
        }
        if (gold > 0)
        {
            // The gold entry sets only value and count, which leaves type at RewardItem's default.
            Awards.Add(new Protocols.RewardItem() { value = gold, count = 1 });
        }
    }
}

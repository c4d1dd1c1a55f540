namespace OtomeVipData
{
    using System;
    using System.Collections.Generic;
    using Protocols;
    using UnityEngine;

    /// <summary>
    /// The gift box of each VIP grade, one row per grade from grade 1, so list position
    /// grade - 1 is the grade's box.
    /// </summary>
    public class VipTreasureBoxDB : AutoImportDatabase
    {
        [DbField(DbFieldType.List)]
        public List<VipTreasureBoxData> AllVipTreasureBoxDatas = new List<VipTreasureBoxData>();

        public VipTreasureBoxData GetVipTreasureBoxData(int vipGrade)
        {
            return AllVipTreasureBoxDatas.Find(m => m.VipGrade == vipGrade);
        }

        /// <summary>
        /// By list position; null outside the list.
        /// </summary>
        public List<RewardItem> GetAllRewardItem(int index)
        {
            if (index < 0 || index >= AllVipTreasureBoxDatas.Count)
            {
                return null;
            }
            List<RewardItem> items = new List<RewardItem>();
            foreach (DisplayItemInfo info in AllVipTreasureBoxDatas[index].RewardItems)
            {
                items.Add(new RewardItem { type = info.RewardType, value = info.RewardType == RewardType.Item ? info.itemId : 1, count = info.Count });
            }
            return items;
        }
    }

    [Serializable]
    public class VipTreasureBoxData
    {
        public int VipGrade;
        public int RewardSuitId;
        public List<RewardType> RewardTypes = new List<RewardType>();
        public List<int> RewardIds = new List<int>();
        public List<int> RewardCounts = new List<int>();

        /// <summary>
        /// The three reward lists side by side; an id only counts for items.
        /// </summary>
        public List<DisplayItemInfo> RewardItems
        {
            get
            {
                List<DisplayItemInfo> items = new List<DisplayItemInfo>();
                for (int i = 0; i < RewardTypes.Count && i < RewardCounts.Count; i++)
                {
                    items.Add(new DisplayItemInfo { RewardType = RewardTypes[i], itemId = i < RewardIds.Count ? RewardIds[i] : 0, Count = RewardCounts[i] });
                }
                return items;
            }
        }
    }
}

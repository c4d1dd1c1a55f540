/*
 * Holds accumulated-consumption activity rows and combines them with live activity data from
 * NetDataMgr. Each row pairs a consumption threshold with a reward, and its DrawState is
 * recomputed on every read from the activity's claimed ids and accumulated diamond total. The
 * database reports whether any row is claimable, finds rows by id or reward suit id, and groups
 * row ids by suit.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class ActivityAccConsumeDB : AutoImportDatabase
{
	[SerializeField]
	[DbFieldAttribute(DbFieldType.List)]
	private List<ActivityAccConsumeData> activityAccConsumeDatas = new List<ActivityAccConsumeData>();
	public List<ActivityAccConsumeData> ActivityAccConsumeDatas
	{
		get { return activityAccConsumeDatas; }
	}

    /// <summary>
    /// Each check reads DrawState, which queries the network data again. The scan stops at the
    /// first claimable row.
    /// </summary>
    public bool IsHaveUnDrawItem()
    {
        for(int i= 0; i < activityAccConsumeDatas.Count; i++)
        {
            if (activityAccConsumeDatas[i].DrawState == ActivityAccConsumeData.DrawStateEnum.CanDraw)
            {
                return true;
            }
        }
        return false;
    }

	public ActivityAccConsumeData GetComsumeItem(int id)
	{
		return activityAccConsumeDatas.Find((m) => m.ID == id);
	}

    public ActivityAccConsumeData GetItemDataBySuitId(int id)
    {
        return activityAccConsumeDatas.Find((m) => m.RewardSuitId == id);
    }

    //管理通关id
    public Dictionary<int,List<int>> GetSuitIds()
    {
        // Groups row ids by GiftSuit, which is RewardSuitId, and skips rows where it is 0. Ids
        // keep list order: rows 1, 2 and 3 with suits 7, 0 and 7 give {7: [1, 3]}.
        Dictionary<int, List<int>> dicSuitData = new Dictionary<int, List<int>>();
        foreach (var item in activityAccConsumeDatas)
        {
            if(item.GiftSuit == 0)
            {
                continue;
            }
            if(!dicSuitData.ContainsKey(item.GiftSuit))
            {
                dicSuitData[item.GiftSuit] = new List<int>();
            }
            dicSuitData[item.GiftSuit].Add(item.ID);
        }

        return dicSuitData;
    }

    //管理道具的id
    public Dictionary<int, List<int>> GetAllSuitIds()
    {
        // Same grouping as GetSuitIds, but keyed by SuitId, with 0 again skipped.
        Dictionary<int, List<int>> dicSuitData = new Dictionary<int, List<int>>();
        foreach (var item in activityAccConsumeDatas)
        {
            if (item.SuitId == 0)
            {
                continue;
            }
            if (!dicSuitData.ContainsKey(item.SuitId))
            {
                dicSuitData[item.SuitId] = new List<int>();
            }
            dicSuitData[item.SuitId].Add(item.ID);
        }

        return dicSuitData;
    }
}

[Serializable]
public class ActivityAccConsumeData
{	
	public int ID;

	/// <summary>
	/// 描述
	/// </summary>
	public string Description;

	/// <summary>
	/// 图标物体ID
	/// </summary>
	public int IconItemId;

	public int ConsumeType;
    /// <summary>
    /// 消费数量
    /// </summary>
    public int ConsumeCount;

    public int ConsumeItemId;

    public int RewardSuitId;

    public int SuitId;
	/// <summary>
	/// 0,1,2,3……依次表示：钻石、指定礼包类型,节日礼包,二倍钻石,二倍推荐活动,三倍钻石，三倍推荐活动,四倍钻石，四倍推荐活动
	/// </summary>
	public string RewardType;

	/// <summary>
	/// 礼物物品数量
	/// </summary>
	public string RewardCount;

	/// <summary>
	/// 礼物物品ID
	/// </summary>
	public string RewardValue;

    /// <summary>
    /// 获得消费数量
    /// </summary>
    public int Consume
    {
        get { return ConsumeCount; }
    }

    /// <summary>
    /// 获得礼包商品的suitId
    /// </summary>
    public int GiftSuit
    {
        get { return RewardSuitId; }
    }

    /// <summary>
    /// 获得购买状态
    /// </summary>
    public DrawStateEnum DrawState
    {
        get
        {
            // With no activity detail the state stays CannotDraw. An id already claimed is
            // HasDraw. Otherwise the row becomes CanDraw once AccConsumeDiamond reaches Consume,
            // so 500 against a threshold of 500 is claimable and 499 is not.
            var netActivityData = NetDataMgr.GetNetData<ActivityNetData>() as ActivityNetData;
            var activityAccConsumData = netActivityData.GetActivityDetailDataByType<ActivityAccConsumeDetailInfo>(Protocols.ActivityType.AccConsume);
            DrawStateEnum curState = DrawStateEnum.CannotDraw;
            if (activityAccConsumData != null)
            {
                if (activityAccConsumData.CheckIsDrawItem(ID))
                {
                    curState = DrawStateEnum.HasDraw;
                }
                else
                {
                    curState = (activityAccConsumData.AccConsumeDiamond < Consume) ? DrawStateEnum.CannotDraw : DrawStateEnum.CanDraw;
                }
            }
            return curState;
        }
    }

    /// <summary>
    /// 抽奖获得的物品
    /// </summary>
    public List<Protocols.RewardItem> AwardRewardItems
    {
        get
        {
            // The three fields are parsed into int arrays, and item i takes the i-th type, value
            // and count. An empty RewardType returns an empty list without logging. Arrays of
            // unequal length, or with no values, log an error and also return an empty list.
            List<Protocols.RewardItem> items = new List<Protocols.RewardItem>();
            if(!string.IsNullOrEmpty(RewardType))
            {
                var RewardTypes = GlobalFunc.GetDatasFromSemicolonStr<int>(RewardType);
                var rewardValue = GlobalFunc.GetDatasFromSemicolonStr<int>(RewardValue);
                var rewardCount = GlobalFunc.GetDatasFromSemicolonStr<int>(RewardCount);
                if (rewardValue.Length == rewardCount.Length && rewardValue.Length > 0 && RewardTypes.Length == rewardValue.Length)
                {
                    for (int i = 0, length = rewardValue.Length; i < length; i++)
                    {
                        items.Add(new Protocols.RewardItem { type = (Protocols.RewardType)RewardTypes[i], value = rewardValue[i], count = rewardCount[i] });
                    }
                }
                else
                {
                    Logger.LogError(string.Format("[PayAccountInfo：] Input payItem length is dont match width ,Pay Item id is{0} ,Gift item is: {1} ,ItemCount is: {2} , cout is{3} ", ID, RewardType, RewardValue, RewardCount));
                }
            }
            return items;
        }
    }
    /// <summary>
    /// 抽奖状态
    /// </summary>
    public enum DrawStateEnum
    {
        HasDraw = 0,
        CanDraw = 1,
        CannotDraw = 2
    }
}

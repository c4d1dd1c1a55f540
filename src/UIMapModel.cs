/*
 * Data layer for the map screen: UIMapModel loads the map table and builds view data from level
 * config and server records, and the plain classes below carry that data to the views.
 * GetLevelQuickPlayData turns one server reward entry of a ten-times pass into a
 * LevelQuickPlayData. Its award list marks items that also appear in the level's S-grade rewards.
 * GetLevelDetailData builds a LevelPlayDetailData with run counts, VIP-dependent limits and the
 * full drop list. InitModel must be called before the chapter methods, because they use mapDB.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Protocols;

public class UIMapModel
{
	private MapDB mapDB;
	public void InitModel()
	{
		InitDataBase();
	}


	public void Release()
	{
	}

	private void InitDataBase()
	{
		if (mapDB == null)
		{
			mapDB = DatabaseMgr.GetGameDB<MapDB>();
		}
	}

	public LevelQuickPlayData GetLevelQuickPlayData(int levelId, Protocols.PassLevelTenTimesRewardItem passData)
	{
		LevelData levelData = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(levelId);
		LevelQuickPlayData data = new LevelQuickPlayData(levelData);
		data.TokenValue = passData.gold;
		data.ExpValue = passData.exp;
		data.SetGetAwardInfo(passData.items);
		return data;
	}
	public bool IsCanEnterPrincessLevel
	{
		get { return GameMainController.Instance.IsCanEnterPrincessLevel; }
	}

	/// <summary>
	/// This is one shared instance: every GetNowChapterData call overwrites its two properties and
	/// returns it, so a reference returned earlier changes too.
	/// </summary>
	private ChapterLocaldata curChapterLocaldata = new ChapterLocaldata();

	public ChapterLocaldata GetNextChapterData(int CurChapterId)
	{
		MapData nextchaperdata = mapDB.GetChapterMapById(CurChapterId);
		// Returns the shared instance as last filled by GetNowChapterData.
		return curChapterLocaldata;
	}

	public ChapterLocaldata GetNowChapterData(int CurChapterId)
	{
		Protocols.OtomeMapData onLinedata = null;
		// Chapter id 0 falls back to the configured first map.
		if (CurChapterId == 0)
		{
			CurChapterId = ConstValueDB.Instance.GetConstByKey("FirstMapId");

		}
		// On a miss the error is logged and OnLineMapData is set to null, while MapData is still
		// filled from the table.
		if (!GlobalNetworkDB.Instance.MapDatas.TryGetValue(CurChapterId, out onLinedata))
		{
			Logger.LogError(string.Format("[Cannot find Map Id {0} in netMapDatas]", CurChapterId));
		}

		curChapterLocaldata.OnLineMapData = onLinedata;
		curChapterLocaldata.MapData = mapDB.GetChapterMapById(CurChapterId);
		return curChapterLocaldata;
	}

	public LevelPlayDetailData GetLevelDetailData(int levelId, Protocols.OtomeLevel onLineData)
	{
		LevelData leveldata = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(levelId);
		return LevelPlayDetailData.GetLevelData(leveldata, onLineData);
	}

}



public class MapAwardItemData
{
	public int ItemId;
	public bool IsSLevel;
	public int GetCount;
}
/// <summary>
/// 快捷数据管理中的通关奖励物品数据
/// </summary>
public class LevelQuickPlayData
{
	public LevelQuickPlayData(LevelData levelData)
	{
		this.LevelData = levelData;
	}
	public LevelData LevelData;
	public int QuickType;//quick通关的类型（第三步快捷显示的话，这里就是3）
	public int ExpValue;//经验数（十次通关）
	public int TokenValue;//金币数（十次）
	public List<MapAwardItemData> AwardList
	{
		get;
		private set;
	}

	public void SetGetAwardInfo(Dictionary<int, int> awardList)
	{
		// With no level data, AwardList is left as it was, which is null on a new instance.
		if (LevelData == null)
			return;
		// Example: S rewards {5} and awards {5:2, 7:1} give the entries (5, S, 2) and (7, not S,
		// 1).
		List<int> sLevelItemIds = LevelData.SRrewardItems != null ? new List<int>(LevelData.SRrewardItems) : null;
		AwardList = new List<MapAwardItemData>();
		foreach (var item in awardList)
		{
			MapAwardItemData dataItem = new MapAwardItemData();
			dataItem.ItemId = item.Key;
			dataItem.IsSLevel = sLevelItemIds == null ? false : sLevelItemIds.Contains(item.Key);
			dataItem.GetCount = item.Value;
			AwardList.Add(dataItem);
		}
	}

	public bool IsLast;//是否为最后一个数据

}



public class LevelPlayDetailData
{
	public int LevelId;
	public string LevelName;
	public int CostStaminaCount;
	public bool IsBranch;//是否是选择分之关卡
	public int RemainTimes //剩余挑战次数
	{
		get
		{
			if (OnLineOtomeLevel != null)
			{
				// Example: TotalTimes 10 and DailyLimitRemainder 3 give 7; with no server record
				// the value is 0.
				return TotalTimes - (int)OnLineOtomeLevel.DailyLimitRemainder;
			}
			return 0;
		}
	}
	public int MaxResetBuyTimes//最大重置次数
	{
		get
		{
			// The base count comes from config, plus the VIP privilege's extra when VIP data
			// exists.
			int extime = ConstValueDB.Instance.GetConstByKey("ResetBuyLevelTimes");
			OtomeVipData.VipPrivilegeData vipdata = GameMainController.Instance.NowVipPrivilegeData;
			if (vipdata != null)
			{
				extime += vipdata.AddBuyPrincessLevelEnterTimes;
			}
			return extime;
		}
	}
	public int TotalTimes;//可挑战次数
    public EDifficulty DifficultyPlayType;//关卡难易度类型
	public Protocols.OtomeLevel OnLineOtomeLevel;//在线数据
	public Protocols.ScoreGrade Grade;	//评分等级
	public List<MapAwardItemData> AllAwardItem = new List<MapAwardItemData>();
	public bool EnablePassTenTime;//十次数通关
	/// <summary>
	/// 是否可以十连通关
	/// </summary>
	/// <returns></returns>
	private bool IsCanQuickPassLevel()
	{
		// Uses the player's current VIP grade; a grade with no privilege entry does not allow
		// ten-times passing.
		int vipGrade = GameMainController.Instance.MainActorAttr.VIPGrade;
		OtomeVipData.VipPrivilegeData data = SingletonVirtualDataBase<OtomeVipData.VipInfoDB>.Instance.GetVipPrivilegeData(vipGrade);
		return data != null && data.IsCanQuickPassLevel;
	}

	public static LevelPlayDetailData GetLevelData(LevelData leveldata, Protocols.OtomeLevel onLineData)
	{
		LevelPlayDetailData data = new LevelPlayDetailData();
		data.LevelId = leveldata.Id;
		data.LevelName = leveldata.LevelName;
		data.CostStaminaCount = leveldata.GetCostStamina();
		data.IsBranch = leveldata.IsBranch;
		data.OnLineOtomeLevel = onLineData;
		data.TotalTimes = leveldata.GetDailyPassLevelTimes();
		data.DifficultyPlayType = GameMainController.Instance.CurScenarioDifficulty;
		// With no server record, the level has no grade yet.
		data.Grade = onLineData == null ? Protocols.ScoreGrade.Null : onLineData.Grade;
		data.EnablePassTenTime = data.IsCanQuickPassLevel();
		// Possible drops are listed first, then S-grade rewards marked IsSLevel, with zero ids
		// skipped. An id that is in both lists appears twice.
		int[] dropItems = leveldata.GetPerhapGetItems();
		for (int i = 0; i < dropItems.Length; i++)
		{
			data.AllAwardItem.Add(new MapAwardItemData { ItemId = dropItems[i] });
		}
		int[] SDropItems = leveldata.SRrewardItems;
		if (SDropItems != null && SDropItems.Length > 0)
		{
			for (int i = 0; i < SDropItems.Length; i++)
			{
				if (SDropItems[i] == 0)
					continue;
				data.AllAwardItem.Add(new MapAwardItemData { ItemId = SDropItems[i], IsSLevel = true });
			}
		}
		return data;
	}
}


public class ChapterLocaldata
{

	public MapData MapData
	{
		get;
		set;
	}

	public Protocols.OtomeMapData OnLineMapData
	{
		get;
		set;
	}
}

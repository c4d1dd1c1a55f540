/*
 * Keeps time-limited level reward entries, each with a type, chapter, difficulty and start/end
 * text. Awake parses the start/end strings into DateTime fields once, and every time check
 * afterwards uses those parsed values. The Get… methods filter the list by type, chapter and
 * difficulty. GetStartAndEndTime turns the valid windows into one list of start and end markers
 * sorted by time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class LevelTimesRewardDB:AutoImportDatabase{
	

	/// <summary>
	/// Compared against LevelTimesRewardData.LevelType by casting to int.
	/// </summary>
	public enum LevelTimesRewardType{
		Scenario = 0,
		Match = 1,
		Sociaty = 2,
		SociatyTotal = 3,
	}
	
	public static LevelTimesRewardDB Instance;


	[DbField(DbFieldType.List)]
	[SerializeField]
	private List<LevelTimesRewardData> levelTimesRewardList = new List<LevelTimesRewardData>();
	public List<LevelTimesRewardData> LevelTimesRewardList{
		get{
			return levelTimesRewardList;
		}
	}

	void Awake(){
		foreach(var data in LevelTimesRewardList)
		{
			// When parsing fails, TryParse leaves DateTime.MinValue, so a bad TimeEnd makes that
			// entry never count as active.
			DateTime.TryParse(data.TimeStart,out data.PreTimeStartDate);
			DateTime.TryParse(data.TimeEnd,out data.PreTimeEndDate);
		}
		// The first instance to wake keeps Instance; later ones do not replace it.
		if (Instance==null)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// This clears Instance only when the destroyed object is the one that set it.
	/// </summary>
	void OnDestroy(){
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// Only the six stored fields go out; the parsed dates are rebuilt in Awake.
	/// </summary>
	public override void ExportData (CSVReader reader)
	{
		base.ExportData (reader);


		foreach(var data in LevelTimesRewardList)
		{
			data.ExportData(reader);
			reader.EndRow();
		}
	
	}


	/// <summary>
	/// Both bounds are exclusive: exactly at the start or end time, the entry is reported as
	/// inactive.
	/// </summary>
	public bool GetLevelTimesRewardState(LevelTimesRewardData data)
	{
		if(DateTime.Compare(DateTime.Now, data.PreTimeEndDate)<0  
		   && DateTime.Compare(DateTime.Now,data.PreTimeStartDate)>0)
		{
			return true;
		}
		return false;
	}
	public bool GetLevelTimesRewardState(DateTime start,DateTime end)
	{
		if(DateTime.Compare(DateTime.Now,end)<0 && DateTime.Compare(DateTime.Now,start)>0)
		{
			return true;
		}
		return false;
	}



	public List<LevelTimesRewardData> GetLevelTimesRewardDataPK(LevelTimesRewardType type )
	{
		List<LevelTimesRewardData> data = new List<LevelTimesRewardData>();
		foreach(var item in LevelTimesRewardList)
		{
			if(item.LevelType == (int)type )
			{
				data.Add(item);
			}
		}
		return data;
	}
	public List<LevelTimesRewardData> GetLevelTimesRewardDataSociaty(LevelTimesRewardType type ,int character)
	{
		List<LevelTimesRewardData> data = new List<LevelTimesRewardData>();
		foreach(var item in LevelTimesRewardList)
		{
			if(item.LevelType == (int)type && item.Chapter == character)
			{
				data.Add(item);
			}
		}
		return data;
	}
	public List<LevelTimesRewardData> GetLevelTimesRewardDataScenario(LevelTimesRewardType type ,EDifficulty difficut,int characher)
	{
		List<LevelTimesRewardData> data = new List<LevelTimesRewardData> ();
		foreach(var item in LevelTimesRewardList)
		{
			if(item.LevelType == (int)type && item.Difficulty == (int)difficut && item.Chapter == characher)
			{
				data.Add(item);
			}
		}
		return data;
	}

	public bool GetLevelTimesRewardChapterState(List<LevelTimesRewardData >list)
	{

		foreach(var item in  list)
		{
			if(GetLevelTimesRewardState(item))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns start markers (flag true) and end markers (flag false) merged and sorted by time.
	/// Windows 1–5 and 3–8 give start 1, start 3, end 5, end 8. List.Sort is not stable, so markers
	/// with equal times have no fixed order.
	/// </summary>
	public List<TimeStartAndEndFlag> GetStartAndEndTime(List<LevelTimesRewardData> data)
	{
		if(data == null)
		{
			return null;
		}
		List<TimeStartAndEndFlag> timeFlag = new List<TimeStartAndEndFlag>();
		timeFlag.AddRange(GetStartTime(data));
		timeFlag.AddRange(GetEndTime(data));
		timeFlag.Sort(new TimeStartAndEndFlagCompare());
		return timeFlag;
	}

	public List<TimeStartAndEndFlag> GetStartTime(List<LevelTimesRewardData> data)
	{
		if(data == null)
		{
			return null;
		}
		List<TimeStartAndEndFlag> time1 = new List<TimeStartAndEndFlag>();
		for(int i = 0;i < data.Count; i++)
		{
			// Windows whose end is not after their start are skipped, including those where either
			// date failed to parse.
			if(DateTime.Compare(data[i].PreTimeEndDate,data[i].PreTimeStartDate)>0)
			{

				time1.Add(new TimeStartAndEndFlag(){time = data[i].PreTimeStartDate,flag = true,CharacterId = data[i].Chapter });

			}
		}
		time1.Sort(new TimeStartAndEndFlagCompare());
		return time1;
	}
	public List<TimeStartAndEndFlag> GetEndTime(List<LevelTimesRewardData> data)
	{	if(data == null)
		{
			return null;
		}
		List<TimeStartAndEndFlag> endTimes = new List<TimeStartAndEndFlag>();
		for(int i = 0;i < data.Count; i++)
		{
			if(DateTime.Compare(data[i].PreTimeEndDate,data[i].PreTimeStartDate)>0)
			{
				endTimes.Add(new TimeStartAndEndFlag(){time = data[i].PreTimeEndDate,CharacterId = data[i].Chapter });
			}
		}
		endTimes.Sort(new TimeStartAndEndFlagCompare());
		return endTimes;
	}
}
[System.Serializable]
public class LevelTimesRewardData
{

	public DateTime PreTimeStartDate;
	public DateTime PreTimeEndDate;


	public int Id;
	public int LevelType;
	public int Chapter;
	public int Difficulty;
	public string TimeStart;
	public string TimeEnd;

	public void ExportData(CSVReader reader)
	{
		reader.AddColumn (Id);
		reader.AddColumn (LevelType);
		reader.AddColumn (Chapter);
		reader.AddColumn (Difficulty);
		reader.AddColumn (TimeStart,true);
		reader.AddColumn (TimeEnd,true);
	}

}

public class TimeStartAndEndFlag{
	public DateTime time;
	public bool flag;
	public int  CharacterId;
}


public class LevelTimesRewardCompare :IComparer<LevelTimesRewardData>{
	public int Compare(LevelTimesRewardData x,LevelTimesRewardData y)
	{
		return x.PreTimeStartDate.CompareTo(y.PreTimeStartDate);
	}
}

public class TimeStartAndEndFlagCompare:IComparer<TimeStartAndEndFlag>{
	public int Compare(TimeStartAndEndFlag x,TimeStartAndEndFlag y)
	{
		return x.time.CompareTo(y.time);
	}
}

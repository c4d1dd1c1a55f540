/*
 * Drives a countdown badge for timed level reward windows of one configured type. Init loads the
 * reward data with its start, end and change-point times, drops past entries, and merges start/end
 * ranges into windows. A scheduled timer then calls UpdateCoolDownTime, which shows the time left
 * in the first window while that window's reward state is on. For the Scenario and Sociaty types,
 * each passed change point is broadcast on UpdateDouble with its character id, and listening
 * instances hide their badge and rebuild when the value is 0.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class LevelTimesRewardShowCtrl : MonoBehaviour
{
	[SerializeField]
	private UILabel TimeLab;

	[SerializeField]
	private Transform TargetTrans;

	[SerializeField]
	private LevelTimesRewardDB.LevelTimesRewardType type;

	[SerializeField]
	private GameObject childObj;

	private Timer.TimerHandler coolDownTimer;

	private List<LevelTimesRewardData> levelTimesRewardData = new List<LevelTimesRewardData>();

	private List<TimeStartAndEndFlag> levelTimesRewardTime = new List<TimeStartAndEndFlag>();

	private List<TimeStartAndEndFlag> startTime = new List<TimeStartAndEndFlag>();

	private List<TimeStartAndEndFlag> endTime = new List<TimeStartAndEndFlag>();

	/// <summary>
	/// Holds the merged windows as start/end pairs. Only the first pair is ever read, and it is
	/// dropped once its end passes.
	/// </summary>
	private List<KeyValuePair<DateTime, DateTime>> dictionary = new List<KeyValuePair<DateTime, DateTime>>();

	private void Awake()
	{
		Init();
		if (type == LevelTimesRewardDB.LevelTimesRewardType.Scenario || type == LevelTimesRewardDB.LevelTimesRewardType.Sociaty)
		{
			// OnDestroy removes this listener under the same type check.
			Messenger<LevelTimesRewardMsg>.Listen<int>(LevelTimesRewardMsg.UpdateDouble, ChangeDifficut);
		}
		if (coolDownTimer != null)
		{
			coolDownTimer.RemoveTimer();
		}
		// Init has just registered a timer, so it is removed before another is registered and only
		// one runs.
		coolDownTimer = Timer.RegSchedule(0f, -1, 0.01f, delegate
		{
			UpdateCoolDownTime();
		});
	}

	private void OnDestroy()
	{
		if (coolDownTimer != null)
		{
			coolDownTimer.RemoveTimer();
		}
		if (type == LevelTimesRewardDB.LevelTimesRewardType.Scenario || type == LevelTimesRewardDB.LevelTimesRewardType.Sociaty)
		{
			Messenger<LevelTimesRewardMsg>.RemoveListener<int>(LevelTimesRewardMsg.UpdateDouble, ChangeDifficut);
		}
	}

	private void ChangeDifficut(int flag)
	{
		if (flag == 0)
		{
			childObj.SetActive(false);
			Init();
		}
	}

	private void Init()
	{
		dictionary.Clear();
		Dictionary<TimeStartAndEndFlag, TimeStartAndEndFlag> expiredRanges = new Dictionary<TimeStartAndEndFlag, TimeStartAndEndFlag>();
		List<TimeStartAndEndFlag> list = new List<TimeStartAndEndFlag>();
		switch (type)
		{
		case LevelTimesRewardDB.LevelTimesRewardType.Scenario:
			levelTimesRewardData = LevelTimesRewardDB.Instance.GetLevelTimesRewardDataScenario(type, GameMainController.Instance.CurScenarioDifficulty, GameMainController.Instance.CurScenarioCharacter);
			break;
		case LevelTimesRewardDB.LevelTimesRewardType.Match:
			levelTimesRewardData = LevelTimesRewardDB.Instance.GetLevelTimesRewardDataPK(type);
			break;
		case LevelTimesRewardDB.LevelTimesRewardType.SociatyTotal:
			levelTimesRewardData = LevelTimesRewardDB.Instance.GetLevelTimesRewardDataPK(LevelTimesRewardDB.LevelTimesRewardType.Sociaty);
			break;
		case LevelTimesRewardDB.LevelTimesRewardType.Sociaty:
			levelTimesRewardData = LevelTimesRewardDB.Instance.GetLevelTimesRewardDataSociaty(type, GameMainController.Instance.CurSocityCharacter);
			break;
		}
		levelTimesRewardTime = LevelTimesRewardDB.Instance.GetStartAndEndTime(levelTimesRewardData);
		startTime = LevelTimesRewardDB.Instance.GetStartTime(levelTimesRewardData);
		endTime = LevelTimesRewardDB.Instance.GetEndTime(levelTimesRewardData);
		if (levelTimesRewardTime != null)
		{
			foreach (TimeStartAndEndFlag item in levelTimesRewardTime)
			{
				// Passed points are collected first and removed afterwards, because removing them
				// during the foreach would break the enumerator.
				if (DateTime.Compare(DateTime.Now, item.time) >= 0)
				{
					list.Add(item);
				}
			}
			foreach (TimeStartAndEndFlag passed in list)
			{
				levelTimesRewardTime.Remove(passed);
			}
		}
		if (startTime != null && endTime != null)
		{
			// Starts and ends are paired by index, and a pair is dropped when its end is at or
			// before now.
			for (int i = 0; i < startTime.Count && i < endTime.Count; i++)
			{
				if (DateTime.Compare(DateTime.Now, endTime[i].time) >= 0)
				{
					expiredRanges.Add(startTime[i], endTime[i]);
				}
			}
			foreach (KeyValuePair<TimeStartAndEndFlag, TimeStartAndEndFlag> expired in expiredRanges)
			{
				startTime.Remove(expired.Key);
				endTime.Remove(expired.Value);
			}
			// CombainTime appends the end entries into startTime, so afterwards this list holds
			// both kinds.
			dictionary = CombainTime(startTime, endTime);
		}
		if (coolDownTimer != null)
		{
			coolDownTimer.RemoveTimer();
		}
		coolDownTimer = Timer.RegSchedule(0f, -1, 0.01f, delegate
		{
			UpdateCoolDownTime();
		});
	}

	public void OnLevelTimesRewardBtnClick()
	{
		int firstTypeActivityId = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetFirstTypeActivityId(ActivityType.LevelTimesReward);
		if (firstTypeActivityId != 0)
		{
			ActivityCtrl.Instance.ShowActivity(ShowActivityType.Push, firstTypeActivityId);
		}
	}

	private void UpdateCoolDownTime()
	{
		if (dictionary.Count > 0)
		{
			// A finished window is dropped, and the badge keeps its last state until the next tick
			// handles the following window.
			if (DateTime.Compare(DateTime.Now, dictionary[0].Value) > 0)
			{
				dictionary.Remove(dictionary[0]);
				return;
			}
			if (LevelTimesRewardDB.Instance.GetLevelTimesRewardState(dictionary[0].Key, dictionary[0].Value))
			{
				childObj.SetActive(true);
				TimeSpan timeSpan = dictionary[0].Value - DateTime.Now;
				int days = UnityEngine.Mathf.Max(0, timeSpan.Days);
				// Whole days fold into hours, so 1 day 2:03:04 left shows as 26:03:04.
				int hours = UnityEngine.Mathf.Max(0, timeSpan.Hours) + days * 24;
				int minutes = UnityEngine.Mathf.Max(0, timeSpan.Minutes);
				int seconds = UnityEngine.Mathf.Max(0, timeSpan.Seconds);
				TimeLab.text = string.Format("{0}:{1:D02}:{2:D02}", hours, minutes, seconds);
			}
			else
			{
				childObj.SetActive(false);
			}
		}
		else
		{
			childObj.SetActive(false);
			// The timer stops when no windows are left. Init, run again on a 0 broadcast, restarts
			// it.
			coolDownTimer.RemoveTimer();
		}
		// At most one passed change point is broadcast per tick.
		if (levelTimesRewardTime.Count > 0 && (type == LevelTimesRewardDB.LevelTimesRewardType.Scenario || type == LevelTimesRewardDB.LevelTimesRewardType.Sociaty) && DateTime.Compare(DateTime.Now, levelTimesRewardTime[0].time) > 0)
		{
			Messenger<LevelTimesRewardMsg>.Broadcast<int>(LevelTimesRewardMsg.UpdateDouble, levelTimesRewardTime[0].CharacterId);
			levelTimesRewardTime.Remove(levelTimesRewardTime[0]);
		}
	}

	/// <summary>
	/// Sorts the merged entries with the comparer, then counts flag-true starts and flag-false
	/// ends. Whenever both counts match, one window runs from the first pending start to the last
	/// end. If the comparer orders by time, starts 1 and 3 with ends 4 and 6 close only at 6,
	/// giving one window from 1 to 6. A start with no later end yields no window.
	/// </summary>
	private List<KeyValuePair<DateTime, DateTime>> CombainTime(List<TimeStartAndEndFlag> startTime, List<TimeStartAndEndFlag> endTime)
	{
		startTime.AddRange(endTime);
		startTime.Sort(new TimeStartAndEndFlagCompare());
		List<KeyValuePair<DateTime, DateTime>> list = new List<KeyValuePair<DateTime, DateTime>>();
		List<TimeStartAndEndFlag> starts = new List<TimeStartAndEndFlag>();
		List<TimeStartAndEndFlag> ends = new List<TimeStartAndEndFlag>();
		for (int i = 0; i < startTime.Count; i++)
		{
			if (startTime[i].flag)
			{
				starts.Add(startTime[i]);
			}
			if (!startTime[i].flag)
			{
				ends.Add(startTime[i]);
			}
			if (starts.Count > 0 && ends.Count > 0 && starts.Count == ends.Count)
			{
				KeyValuePair<DateTime, DateTime> item = new KeyValuePair<DateTime, DateTime>(starts[0].time, ends[ends.Count - 1].time);
				list.Add(item);
				starts.Clear();
				ends.Clear();
			}
		}
		return list;
	}
}

/*
 * Plays the head-to-head match. Show sets up both competitors, queues the per-style scores and
 * turns on the start animation. Each ShowScores call reveals the next queued style for both sides,
 * plays up or down motions for the higher and lower score, and removes that style. Once the queue
 * is empty it sends EndPkReq. CacheEndPKData takes the end data and shows the totals; after
 * ShowMatchResultTime seconds the competitors are hidden, the opponent model is removed, and the
 * result goes to MatchResultController. OnSkipClick sends the request at once and also sends a
 * skip statistic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using RoleCreation;
using UnityEngine;


public class MatchShowController : MonoBehaviour
{
	public CompetitionController Self;
	public CompetitionController Opponent;
	public GameObject Skip;
	public GameObject StartAnimation;

	public MatchResultController MatchResult;

	public float ShowMatchResultTime = 1f;

	public string BackgroundName = "Match_BG_Matching";
	public Transform CenterTrans;

	public string UpMotionName = "Up";
	public string DownMotionName = "Down";

	private StartPkRsp mPKData;


	private Actor mainActor;
	private Role opponent;

	private EndPkRsp mEndPKData;

	/// <summary>
	/// Styles still to reveal; ShowScores consumes them from the front.
	/// </summary>
	private List<EItemNomarlStyle> styles = new List<EItemNomarlStyle>();
	
	void Start()
    {
    }

	public void Show(StartPkRsp data)
	{
		mPKData = data;

		// Both sides get the same value, the larger of the two sums: with self 120 and opponent 95
		// it is 120.
		int totalScore = CalculateTotalScore(data.selfScores, data.opponentScores);
		
		mainActor = GameMainController.Instance.MainActor;
		if (Self != null && mainActor != null)
		{
			Self.Init(mainActor.Body, mainActor.RoleAttribute.Name, totalScore);
		}
		// The opponent model is looked up by name; Opponent is set up only when it is found.
		opponent = RoleManager.Instance.GetRole(RoleType.Assemble, data.opponent);
		if (opponent != null)
		{
			Opponent.Init(opponent.Body, opponent.Name, totalScore);
		}
		if (Skip)
		{
			Skip.SetActive(data.canSkip);
		}

		ShowStartAnimation(true);
		if (MatchResult != null)
		{
			MatchResult.gameObject.SetActive(false);
		}

		BackgroundManager.SetBackground(BackgroundName);
		MatchController.Instance.SpecialBG.ShowSlab(SlabType.Double);
		// Queues every style except All (the total). The order is that of the dictionary keys.
		SaveStyles();

		gameObject.SetActive(true);
	}

	private int CalculateTotalScore(Dictionary<EItemNomarlStyle, int> scores, Dictionary<EItemNomarlStyle, int> opponent)
	{
		int selfScore = 0;
		int opponentScore = 0;

		foreach (var score in scores)
		{
			selfScore += score.Value;
		}

		foreach (var score in opponent)
		{
			opponentScore += score.Value;
		}

		return Mathf.Max(selfScore, opponentScore);
	}


	/// <summary>
	/// 显示动画状态
	/// </summary>
	/// <param name="isShow"></param>
	private void ShowStartAnimation(bool isShow)
	{
		if (StartAnimation)
		{
			StartAnimation.SetActive(isShow);
		}
	}

	/// <summary>
	/// save the show styles
	/// </summary>
	private void SaveStyles()
	{
		styles.Clear();
		foreach (var style in mPKData.selfScores.Keys)
		{
			if (style == EItemNomarlStyle.All)
			{
				continue;
			}
			styles.Add(style);
		}
	}
	
	/// <summary>
	/// show the scores
	/// </summary>
	public void ShowScores()
	{
		if (Self != null && Opponent != null)
		{
			// When no styles remain, the end of the match is requested.
			if (styles.Count == 0)
			{
				GetMatchReward();
				return;
			}
			EItemNomarlStyle style = styles[0];

			if (mPKData == null) return;
			int selfScore = mPKData.selfScores[style];
			int opponentScore = mPKData.opponentScores[style];

			Self.UpdateScores(selfScore, style);
			Opponent.UpdateScores(opponentScore, style);

			// On a tie both sides show their score but no motion plays.
			if (selfScore != opponentScore)
			{
				bool isSelfWin = selfScore > opponentScore;

				MotionController mc = RoleManager.Instance.GetPlayerMotionController(RoleType.Assemble, mainActor.Name);
				if (mc != null)
				{
					mc.PlayMotion(isSelfWin ? UpMotionName : DownMotionName, true);
				}

				MotionController mco = RoleManager.Instance.GetPlayerMotionController(RoleType.Assemble, opponent.Name);
				if (mco != null)
				{
					mco.PlayMotion(isSelfWin ? DownMotionName : UpMotionName, true);
				}
			}
			// Drops the style just shown so the next call reveals the following one.
			styles.RemoveAt(0);
		}
	}

	/// <summary>
	/// save the end data
	/// </summary>
	/// <param name="rsp"></param>
	public void CacheEndPKData(EndPkRsp rsp)
	{
		mEndPKData = rsp;
		ShowTotalScore();
	}

	/// <summary>
	/// 显示总分
	/// </summary>
	private void ShowTotalScore()
	{
		// Skipping is no longer offered once the totals are known.
		Skip.SetActive(false);

		// With ties counted as a self win, exactly one side is flagged as the winner.
		Self.ShowTotalScore(IsWin(), mEndPKData.selfScore);
		Opponent.ShowTotalScore(!IsWin(), mEndPKData.score);

		StartCoroutine(DelayToNext(ShowMatchResultTime));
	}

	/// <summary>
	/// 是否胜利
	/// </summary>
	/// <returns></returns>
	private bool IsWin()
	{
		if (mEndPKData != null)
		{
			return mEndPKData.selfScore >= mEndPKData.score;
		}
		return false;
	}

	/// <summary>
	/// 延迟显示比赛结果
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	private IEnumerator DelayToNext(float time)
	{
		yield return new WaitForSeconds(time);
		ShowMatchResult();
	}
	
	/// <summary>
	/// show match result
	/// </summary>
	private void ShowMatchResult()
	{
		Self.gameObject.SetActive(false);
		Opponent.gameObject.SetActive(false);
		AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger21);
		MatchController.Instance.SpecialBG.ShowSlab(SlabType.Center);

		if (CenterTrans)
		{
			// Moves the player's model to the center anchor for the result screen.
			mainActor.Body.transform.position = CenterTrans.position;
		}

		// The opponent model is removed once the result view takes over.
		RoleManager.Instance.RemoveRole(mPKData.opponent);
		if (mEndPKData != null)
		{
			MatchResult.ShowResult(mEndPKData);
		}
	}

	/// <summary>
	/// 获取比赛的奖励
	/// </summary>
	public void GetMatchReward()
	{
		NetworkLogic.SendProto(new EndPkReq(), false);
	}
	
	/// <summary>
	/// click on the skip
	/// </summary>
	public void OnSkipClick()
	{
		if (StartAnimation)
		{
			StartAnimation.gameObject.SetActive(false);
		}
		if (Self != null)
		{
			Self.Hide();
		}
		if (Opponent != null)
		{
			Opponent.Hide();
		}

		GetMatchReward();

		// Reports the skip separately from the end request.
		AllStatisticsReq req = new AllStatisticsReq();
		req.request = AllStatistics.PKSkip;
		NetworkLogic.SendProto(req, false);
	}
}

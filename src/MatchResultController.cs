/*
 * Shows the outcome after a match and steps through the follow-up screens one tap at a time.
 * ShowResult sets the score, the win or fail visuals and a motion, and then sets clickState to
 * ShowNewTitle. Each OnScreenClick runs the step for the current state and usually picks the next
 * one, from title through rank, friend rank, grade and reward to the main UI. While an animation
 * or popup runs, the screen collider is off; ShowNewTitleInfo, UpdateRank or a completion callback
 * turns it back on. The friend and grade steps are skipped when there is no friend rank-up or the
 * title is already the last one.
 */
using Library.Share;
using Protocols;
using UnityEngine;


public class MatchResultController : MonoBehaviour
{
	[SerializeField] private ShareButton shareBtn;

	public UILabel Score;
	public TweenScale ScoreObj;
	public UI_SpriteNumberController TotalScore;

	public GameObject Win;
	public GameObject Fail;
	public GameObject WinEffect;

	public MatchTitleController NewTitleUI;

	public string WinMotionName = "Win";
	public string FailMotionName = "Fail";
	public string RankUpName = "RankUp";


	private BoxCollider screenCollider;
	private EndPkRsp mRewardData;

	/// <summary>
	/// Which step the next screen tap runs.
	/// </summary>
	private ClickScreenState clickState;

	private RankUpController rankUpCtrl;

	void Start()
    {

    }

	public void ShowResult(EndPkRsp rsp)
	{
		mRewardData = rsp;
		if (Score)
		{
			Score.text = mRewardData.selfScore.ToString();
		}
		if (ScoreObj)
		{
			ScoreObj.gameObject.SetActive(true);
		}
		if (Win && Fail)
		{
			bool isWin = IsWin();
			Win.SetActive(isWin ? true : false);
			WinEffect.SetActive(isWin ? true : false);
			Fail.SetActive(isWin ? false : true);
			GameMainController.Instance.GetMainPlayerMotionCtrl().PlayMotion(isWin ? WinMotionName : FailMotionName, false, true);
		}

		if (NewTitleUI != null)
		{
			NewTitleUI.gameObject.SetActive(false);
		}

		EnableClick(true);
		clickState = ClickScreenState.ShowNewTitle;

		if (shareBtn)
			shareBtn.Show(true);

		gameObject.SetActive(true);

		if (TotalScore)
		{
			TotalScore.ShowNumber(rsp.selfScore);
		}
	}

	/// <summary>
	/// is win
	/// </summary>
	/// <returns></returns>
	private bool IsWin()
	{
		if (mRewardData != null)
		{
			// A tie counts as a win: 80 against 80 returns true.
			return mRewardData.selfScore >= mRewardData.score;
		}
		return false;
	}

	/// <summary>
	/// enable screenCollider
	/// </summary>
	/// <param name="enable"></param>
	private void EnableClick(bool enable)
	{
		// The collider on this object is fetched once and then reused.
		if (screenCollider == null)
		{
			screenCollider = GetComponent<BoxCollider>();
		}
		screenCollider.enabled = enable;
	}

	public void OnScreenClick()
	{
		switch (clickState)
		{
			case ClickScreenState.ShowNewTitle:
				// This leaves clickState unchanged; clicks stay off until ShowNewTitleInfo or
				// UpdateRank re-enables them and sets the next step.
				StartShowNewTitleAnim();
				break;
			case ClickScreenState.ShowNewRank:
				NewTitleUI.ShowUpgradeRank();
				// After the rank step the order is friend rank, then grade if not at max, else
				// reward.
				if (CheckFriendRankUp())
				{
					clickState = ClickScreenState.ShowNewFriendRank;
				}
				else if (!IsMaxGrade())
				{
					clickState = ClickScreenState.ShowNewGrade;
				}
				else
				{
					clickState = ClickScreenState.ShowReward;
				}
				break;
			case ClickScreenState.ShowNewFriendRank:
				NewTitleUI.CloseRankUpUI();
				ShowFirendRankUp();
				// Like the other branches, this one picks the grade step only when the grade is
				// not yet at max. The callback in ShowFirendRankUp also sets the state again
				// later.
				clickState = !IsMaxGrade() ? ClickScreenState.ShowNewGrade : ClickScreenState.ShowReward;
				break;
			case ClickScreenState.ShowNewGrade:
				NewTitleUI.ShowUpgradeTitleAnim();
				clickState = ClickScreenState.ShowReward;
				break;
			case ClickScreenState.ShowReward:
				ShowReward();
				break;
			case ClickScreenState.ShowMainUI:
				MatchController.Instance.ReloadMainUI();
				// Final step: clicks are turned off so no further step runs.
				EnableClick(false);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// show the friend rank upgrade
	/// </summary>
	private void ShowFirendRankUp()
	{
		if (rankUpCtrl == null)
		{
			rankUpCtrl = GlobalFunc.GetRankUpCtrl(transform);
		}
		EnableClick(false);
		// Clicks stay off until the friend rank-up display calls back.
		rankUpCtrl.ShowFriendRankUp(mRewardData.selfScore, mRewardData.friends,()=>
		{
			clickState = !IsMaxGrade() ? ClickScreenState.ShowNewGrade : ClickScreenState.ShowReward;
			EnableClick(true);
		});
	}

	private bool IsMaxGrade()
	{
		var db = DatabaseMgr.GetGameDB<MatchTitleDB>(false);
		// The grade is at max when the current title id equals the Id of the last entry in Titles;
		// without a database it is never at max.
		if (db != null && MatchController.Instance.PKData.title == db.Titles[db.Titles.Count - 1].Id)
		{
			return true;
		}
		return false;
	}

	private void ShowReward()
	{
		EnableClick(false);

		if (null != NewTitleUI)
		{
			// The appraisal is shown only after a loss.
			if (!IsWin())
			{
				NewTitleUI.ShowAppraise();
			}
			NewTitleUI.HideUpgradeTitle();
			NewTitleUI.HideTitleShow();
		}

		if (mRewardData != null)
		{
			// When the reward popup finishes, clicks come back, the next tap goes to the main UI,
			// and the share button is hidden.
			AwardItemController.Show(mRewardData.rewards, () =>
			{
				EnableClick(true);
				clickState = ClickScreenState.ShowMainUI;

				if (shareBtn)
					shareBtn.Show(false);
			}, true, DataSysNoticeMessge.CompetitionAward, false);
		}
	}

	private void StartShowNewTitleAnim()
	{
		EnableClick(false);
		Win.SetActive(false);
		WinEffect.SetActive(false);
		Fail.SetActive(false);
		if (ScoreObj)
		{
			// Replays the score scale tween from its start.
			ScoreObj.ResetToBeginning();
			ScoreObj.PlayForward();
		}
	}

	public void ShowNewTitleInfo()
	{
		EnableClick(true);
		NewTitleUI.Show(mRewardData);
	}

	public void UpdateRank()
	{
		EnableClick(true);
		// A loss goes straight to the reward. A win at rank 1 skips the rank step and goes to
		// friend rank, grade or reward in that order of preference; any other win shows the rank
		// step first.
		if (IsWin())
		{
			if (MatchController.Instance.PKData.rank == 1)
			{
				clickState = CheckFriendRankUp() ? ClickScreenState.ShowNewFriendRank : (!IsMaxGrade() ? ClickScreenState.ShowNewGrade : ClickScreenState.ShowReward);
			}
			else
			{
				clickState = ClickScreenState.ShowNewRank;
			}
		}
		else
		{
			clickState = ClickScreenState.ShowReward;
		}
	}

	private bool CheckFriendRankUp()
	{
		// True when the end response lists any friends to show.
		return mRewardData.friends.Count > 0;
	}

	private enum ClickScreenState
	{
		ShowNewTitle,
		ShowNewRank,
		ShowNewFriendRank,
		ShowNewGrade,
		ShowReward,	
		ShowMainUI
	}
}

/*
 * Fills one leaderboard row. The RankEx overload shows score, name and rank, uses a sprite instead
 * of the number for top ranks, and keeps the data for GetRankData. The EnterPkRsp overload fills
 * the player's own row from the response and the main actor.
 */
using Protocols;
using UnityEngine;

public class MatchRankItemShow : MonoBehaviour
{
	public UILabel Rank;
	public UISprite TopBg;
	public UISprite Selected;
	public UILabel Name;
	public UILabel Score;
	public string[] TopSignNames;

	private RankEx mData;

	public RankEx GetRankData
	{
		get { return mData; }
	}

	public void Show(RankEx data)
	{
		mData = data;
		if (Score)
		{
			Score.text = data.grade.ToString();
		}

		if (Name)
		{
			Name.text = data.name;
		}

		if (TopBg && Rank)
		{
			Rank.text = data.rank.ToString();
			// Ranks 1 to TopSignNames.Length use a sprite. With three names, rank 2 shows
			// TopSignNames[1] and hides the number, while rank 4 shows the number label.
			if (data.rank <= TopSignNames.Length)
			{
				TopBg.spriteName = TopSignNames[data.rank - 1];
				TopBg.enabled = true;
				Rank.enabled = false;
			}
			else
			{
				TopBg.enabled = false;
				Rank.enabled = true;
			}
		}

		// Rows are reused, so each fill clears the highlight.
		ShowSelected(false);
		gameObject.SetActive(true);
	}

	public void Show(EnterPkRsp data)
	{
		if (Rank)
		{
			// A rank of 0 shows "-".
			Rank.text = data.rank == 0 ? "-" : MatchController.Instance.GetRankShowText();
		}
		if (Name)
		{
			Name.text = GameMainController.Instance.MainActorAttr.Name;
		}
		if (Score)
		{
			Score.text = data.grade.ToString();
		}
	}

	public void ShowSelected(bool isShow)
	{
		if (Selected)
		{
			Selected.enabled = isShow;
		}
	}
}

/*
 * Shows one member's rank, name and yesterday's activity, or hides the row when given null.
 */
using UnityEngine;

/// <summary>
/// One member in the guild's activity rank.
/// </summary>
public class UIMemberRankItem : MonoBehaviour
{
    public UILabel RankLabel;
    public UILabel NameLabel;
    public UILabel ActLabel;

    public void Show(MemberNetInfo info)
    {
        if (info == null)
        {
            gameObject.SetActive(false);
            return;
        }
        // A rank of zero or below shows a dash instead of a number.
        RankLabel.text = info.YesterdayRank > 0 ? info.YesterdayRank.ToString() : "-";
        NameLabel.text = info.RawInfo.name;
        ActLabel.text = info.RawInfo.lastdayAct.ToString();
        gameObject.SetActive(true);
    }
}

/*
 * Fills one row of the guild daily ranking. Ranks 1 to 3 show the paiming-N medal sprite and hide
 * the number, lower ranks show the number, and a null entry leaves the row untouched.
 */
using UnityEngine;
using Protocols;

/// <summary>
/// 公会日排行榜状态
/// </summary>
public class UISociatyMapDailyRankItem : MonoBehaviour
{
    public UILabel rank;
    public UILabel name;
    public UILabel score;
    public UISprite rankSpite;
    public void InitInfo(ScorePlayer rankInfo)
    {
        if (rankInfo == null)
            return;
        rankSpite.enabled = rankInfo.Rank <= 3;
        if (rankInfo.Rank <= 3)
        {
            rankSpite.spriteName = string.Format("paiming-{0}", rankInfo.Rank);   
        }
        rank.enabled = rankInfo.Rank > 3;
        rank.text = rankInfo.Rank.ToString();
        name.text = rankInfo.RoleName.ToString();
        score.text = rankInfo.Score.ToString();
        gameObject.SetActive(true);
    }
}

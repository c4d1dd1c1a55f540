/*
 * Fills one row of the guild level ranking: a description line plus either a medal sprite for
 * ranks 1 to 3 or a numeric label on a plain sprite.
 */
using Protocols;
using UnityEngine;

public class UISociatyMapRankItem : MonoBehaviour
{

    public UILabel rank;
    public UILabel DesLab;
    public UISprite rankSprite;

    public void InitInfo(GuildLevelPlayer rankInfo)
    {
        if (rankInfo == null)
        {
            Logger.LogError("[sociatyMap levelRank]Rank info Is Null");
            return;
        }
        gameObject.SetActive(true);
        // A rank of 0 or below shows "--". Otherwise the const-table format receives the role
        // name, guild name and score.
        DesLab.text = rankInfo.Rank <= 0 ? "--" : string.Format(GameConstDB.Instance.GetConstByKey("commonRankFormat"), rankInfo.RoleName, rankInfo.GuildName, rankInfo.Score);
        InitUiInfo(rankInfo);
    }

    public void InitSelfInfo(GuildLevelPlayer rankInfo)
    {
        gameObject.SetActive(true);
        // Unlike InitInfo, a null entry is accepted here; it shows "--" and the row is still
        // activated.
        DesLab.text =rankInfo == null || rankInfo.Rank <= 0 ? "--" : string.Format(GameConstDB.Instance.GetConstByKey("selfRanFormat"), rankInfo.RoleName, rankInfo.GuildName, rankInfo.Score);
        InitUiInfo(rankInfo);
    }

    private void InitUiInfo(GuildLevelPlayer rankInfo)
    {
        // The number shows only for ranks above 3, which use sprite "shuliangdi", as does a null
        // entry. Lower ranks use "paiming-" plus the rank, so rank 2 uses "paiming-2".
        rank.enabled = rankInfo != null && rankInfo.Rank > 3;
        rank.text = rankInfo != null ? rankInfo.Rank.ToString() : string.Empty;
        rankSprite.spriteName = rankInfo == null || rankInfo.Rank > 3 ? "shuliangdi" : "paiming-" + rankInfo.Rank;
    }
}

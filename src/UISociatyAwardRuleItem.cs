/*
 * Displays one row of a guild reward table: either a rank tier with its minimum star score, or the
 * player's own rank with a medal sprite for the top three. The tier's rewards are shown in a grid.
 * Both public entry points go through InitItem, which stores the reward array, builds the grid
 * descriptor on first use and then fills the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;
using Otome.SocialDatas;

/// <summary>
/// 公会奖励列表的显示.
/// </summary>
public class UISociatyAwardRuleItem : MonoBehaviour
{
    public UILabel rank;

    public UISprite starIcon;
    public UISprite RankSprite;
    public UILabel score;

    public UIGrid rewadGrid;
    public UISociatyAwardItem itemPrefab;
    private GridShowInfo<UISociatyAwardItem,RewardItem> awardGridShowInfo;
    private List<UISociatyAwardItem> cachedItems = new List<UISociatyAwardItem>();

    private RewardItem[] curRankAwardDatas;
    void InitGrid(){
        if(awardGridShowInfo == null){
            awardGridShowInfo = new GridShowInfo<UISociatyAwardItem,RewardItem>(itemPrefab,rewadGrid,cachedItems);
            awardGridShowInfo.InitCallback = (item,info)=>{
                item.InitInfo(info);
            };
        }
    }

    public void ShowSocialAwardView(SociatyRankAwardData rankData){
        score.enabled = true;
        starIcon.enabled = true;
        RankSprite.enabled = false;
        // Only scores above 10000 use the ten-thousand format, passing StarMinScore / 10000 (25000
        // / 10000, for example); exactly 10000 stays on the plain GetScore format.
        if (rankData.StarMinScore > 10000)
            score.text = string.Format(GameConstDB.Instance.GetConstByKey("GetTenthousandScore"), rankData.StarMinScore / 10000);
        else
            score.text = string.Format(GameConstDB.Instance.GetConstByKey("GetScore"), rankData.StarMinScore);
       
        rank.text = rankData.Id.ToString();
        InitItem(rankData);
    }

    public void ShowSelfRankInfo(SociatySelfRankAwarData selfRankData){
        score.enabled = false;
        starIcon.enabled = false;
        rank.text = selfRankData.Id.ToString();
        InitItem(selfRankData);
        ShowRankIcon(selfRankData.Id);
    }

    /// <summary>
    /// Ranks 1 to 3 show the paiming-N sprite in place of the number label; rank 4 and below show
    /// the label.
    /// </summary>
    void ShowRankIcon(int rankIndex) {
        RankSprite.enabled = rankIndex <= 3;
        rank.enabled = rankIndex >3;
        if (rankIndex <= 3)
        {
            RankSprite.spriteName = string.Format("paiming-{0}", rankIndex);  

        }
    }

    void InitItem(SociatyCommonAwardData awardData) {
        curRankAwardDatas = awardData.GetRewardItemInfo;
        gameObject.SetActive(true);
        InitGrid();
        InitItemGrid();
    }

    void InitItemGrid() {
        if (curRankAwardDatas == null) return;
        // Fewer than three rewards get wide 202 cells, and three or more get 115; an empty array
        // sets the width but draws nothing.
        rewadGrid.cellWidth = curRankAwardDatas.Length < 3 ? 202 : 115;
        var varr = curRankAwardDatas;
        if (varr.Length == 0) return;
        UI_CommonLogic.ShowScrollGrid(awardGridShowInfo, varr);
    }
}

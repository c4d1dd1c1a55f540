/*
 * Fills a reward grid from either the player's own rank tier or a rank tier entry. Both paths
 * build the grid descriptor on first use and then pass the tier's reward array to the shared grid
 * display.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;
using Otome.SocialDatas;
public class UISociatyMapAwardGridItem : MonoBehaviour
{
    public UIGrid rewadGrid;
    public UISociatyAwardItem itemPrefab;
    private GridShowInfo<UISociatyAwardItem, RewardItem> awardGridShowInfo;
    private List<UISociatyAwardItem> cachedItems;
    void InitGrid()
    {
        if (awardGridShowInfo == null)
        {
            awardGridShowInfo = new GridShowInfo<UISociatyAwardItem, RewardItem>(itemPrefab, rewadGrid, cachedItems);
            awardGridShowInfo.InitCallback = (item, info) =>
            {
                item.InitInfo(info);
            };
        }
    }
    //设置自己得分所获得的奖励信息.
    public void ShowSelfRankInfo(SociatySelfRankAwarData selfRankData)
    {
        InitGrid();
        UI_CommonLogic.ShowScrollGrid(awardGridShowInfo,selfRankData.GetRewardItemInfo);
    }


    public void ShowItems(SociatyRankAwardData rankAwardData)
    {
        InitGrid();
        UI_CommonLogic.ShowScrollGrid(awardGridShowInfo, rankAwardData.GetRewardItemInfo);
    }
}

/*
 * Shows a mini game leaderboard in a scrolling grid, titled with the area name for the game type.
 * When the response has selfRank 0, the player is not in the list. In that case a row with the
 * player's name and highest local score is appended, with its rank left at 0. The row callback
 * then highlights the player's row. If the player is ranked, the row is found by matching
 * selfRank. If not, it is the rank-0 row, which the callback rewrites to the response's percent
 * and shows as a fuzzy rank.
 */
using UnityEngine;
using Protocols;

public class UIMiniGameRankCtrl : MonoBehaviour
{
    [SerializeField]
    private UILabel dataAreaName;
    [SerializeField]
    private UIGrid layoutGrid;
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIItemRank itemPrefab;
    private GridShowInfo<UIItemRank, MiniRank> gridInfo;
    private GetMiniLeaderboardRsp rankData;

    private void _InitFields()
    {
        // The grid and callback are built once. The callback reads the rankData field, so ShowRank
        // stores the response before filling the grid.
        if (gridInfo == null)
        {
            gridInfo = new GridShowInfo<UIItemRank, MiniRank>(itemPrefab, layoutGrid, scrollView);
            gridInfo.InitCallback = (UIItemRank rank, MiniRank miniRank) => {
                if (rankData.selfRank != 0)
                {
                    if (rankData.selfRank != miniRank.rank)
                    {
                        rank.ShowItem(miniRank);
                    }
                    else
                    {
                        rank.ShowSelfItem(miniRank, false);
                    }
                }
                else
                {
                    if (miniRank.rank != 0)
                    {
                        rank.ShowItem(miniRank);
                    }
                    else
                    {
                        miniRank.rank = rankData.percent;
                        rank.ShowSelfItem(miniRank, true);
                    }
                }
            };
        }
    }

    public void ShowRank(MiniGameType gameType, GetMiniLeaderboardRsp rankData)
    {
        _InitFields();
        this.rankData = rankData;
        dataAreaName.text = DateAreaDB.Instance.GetAreaName(gameType);
        if (rankData.selfRank == 0)
        {
            PlayerAttribute attr = GameMainController.Instance.MainActorAttr;
            BoyFriendNetworkDB network = NetDataManager.GetNetDatas<BoyFriendNetworkDB>(NetDataType.BoyFriend);
            rankData.ranks.Add(new MiniRank(){
                name = attr.Name, score = network.GetHighestMiniGameScore(gameType)
            });
        }
        UI_CommonLogic.ShowScrollGrid(gridInfo, rankData.ranks);
        gameObject.SetActive(true);
    }

    public void OnClickBlock()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Fills the ranking panel: a grid of ranked players built from a row prefab through a GridShowInfo
 * created on the first call, plus the player's own row when self info is given, which also hides
 * the not-ranked object. After filling, the grid is repositioned, the scroll view reset and the
 * panel tweened in.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocols;

/// <summary>
/// 选成衣排行榜
/// </summary>
public class ActivitySelectRankCtrl : MonoBehaviour {
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIGrid Grid;
    [SerializeField]
    private RankItemDisplay rankitemPerfab;
    [SerializeField]
    private RankItemDisplay myRankItem;
    [SerializeField]
    private GameObject NotUpRankObj;

    private List<RankItemDisplay> rankitemList=new List<RankItemDisplay>();
    private GridShowInfo<RankItemDisplay, SelectClothesRankInfo> RankItemInfo;

    public void Init(SelectClothesSelfInfo mySelfInfo, List<SelectClothesRankInfo> playerInfo)
    {
        
        if (RankItemInfo == null)
        {
            RankItemInfo = new GridShowInfo<RankItemDisplay, SelectClothesRankInfo>(rankitemPerfab, Grid, rankitemList);
            RankItemInfo.InitCallback = (ctrl, data) =>
            {
                ctrl.Init(data);
                ctrl.gameObject.SetActive(true);
            };
        }
        if (mySelfInfo != null && myRankItem != null)
        {
            myRankItem.gameObject.SetActive(true);
            NotUpRankObj.SetActive(false);
            myRankItem.Init(mySelfInfo);
        }
        if (playerInfo != null)
        {
            UI_CommonLogic.ShowScrollGrid(RankItemInfo, playerInfo);
        }
        Grid.Reposition();
        scrollView.ResetPosition();
        TweenControlTips.ShowTweenControl(gameObject);
    }
}
/// <summary>
/// 存储选衣服排名信息
/// </summary>
public class SelectClothesRankInfo
{
    /// <summary>
    /// 1-based position taken from the order of the server's ranking list.
    /// </summary>
    public int Rank;

    public SelectClothesPlayer playerInfo;
}

/*
 * Shows the level fall leaderboard panel. Init sets both titles from the consumed item's name and
 * builds the grid helper once. It then pulls the player's own info and the ranking through
 * delegates set by the activity controller, fills the grid, resets the scroll and tweens the panel
 * in. OnBlackClick tweens the panel out and then runs the callback given to Init.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RankListCtrl : MonoBehaviour
{

    #region Serialize
    public UILabel titleLab;
    public UILabel rankLab;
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
    #endregion

    private List<RankItemDisplay> rankitemList = new List<RankItemDisplay>();
    /// <summary>
    /// Created on the first Init and reused afterwards, so later calls draw rows from the
    /// rankitemList pool.
    /// </summary>
    private GridShowInfo<RankItemDisplay, LevelFallPlayerInfo> RankItemInfo;
    private Action action;

    public Func<Protocols.LevelFallSelfInfo> GetLevelFallSelfInfo;
    public Func<List<LevelFallPlayerInfo>> GetLevelFallPlayerInfos;


    

    public void Init(Action action)
    {
        if (ActivitySuitExchangeDB.Instance != null)
        {
            // The item consumed by this activity type; its name is inserted into both titles.
            int consumeItemId = ActivitySuitExchangeDB.Instance.GetConsumeItemIdByType(Protocols.ActivityType.LevelFallExchange);
            ItemData itemData = ItemDB.Instance.GetItemById(consumeItemId);
            if (itemData != null)
            {
                if(titleLab)
                    titleLab.text = itemData.name + GameConstDB.Instance.GetConstByKey("LevelFallCollection");
                if(rankLab)
                    rankLab.text = GameConstDB.Instance.GetConstByKey("LevelFallRank") + itemData.name;
            }
        }

        this.action = action;
        if(RankItemInfo == null)
        {

            RankItemInfo = new GridShowInfo<RankItemDisplay, LevelFallPlayerInfo>(rankitemPerfab, Grid, rankitemList);
            RankItemInfo.InitCallback = delegate(RankItemDisplay ctrl, LevelFallPlayerInfo data)
            {
                ctrl.Init(data);
                ctrl.gameObject.SetActive(true);
            };
        }
        // Without both delegates, the panel is neither filled nor tweened in, but the titles and
        // the callback are already updated.
        if (GetLevelFallSelfInfo == null || GetLevelFallPlayerInfos == null) return;


        Protocols.LevelFallSelfInfo mySelfInfo =  GetLevelFallSelfInfo();
        List<LevelFallPlayerInfo> allPlayerInfo = GetLevelFallPlayerInfos();
        // NotUpRankObj is hidden only here; when there is no self info, its current state is left
        // as it is.
        if (mySelfInfo != null && myRankItem != null)
        {
            myRankItem.gameObject.SetActive(true);
            NotUpRankObj.SetActive(false);
            myRankItem.Init(mySelfInfo);
        }

        if (allPlayerInfo != null)
        {
            UI_CommonLogic.ShowScrollGrid(RankItemInfo, allPlayerInfo);
        }

        // The grid is repositioned before ResetPosition so the scroll view measures the new
        // layout.
        Grid.Reposition();
        scrollView.ResetPosition();

        TweenControlTips.ShowTweenControl(this.gameObject);
    }

    public void OnBlackClick()
    {
        TweenControlTips.HideTweenControl(this.gameObject, delegate
        {
            // The callback runs after the tween-out finishes, and the panel is deactivated after
            // that.
            action();
            this.gameObject.SetActive(false);
        });
    }

}//end class

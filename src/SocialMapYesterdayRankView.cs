/*
 * Shows a daily ranking result. ShowRankListView treats the first ranking entry as the player's
 * own row and fills the self and union award panels from SociatyMapOnLineData lookups. It then
 * lists the remaining entries in a scroll grid. Rewards from both award tables are gathered into
 * rewarItems so that ShowAwardItems can show them together. The grid wrapper is built once and
 * reused. The click methods forward to DrawYesterDayAwardHandler, and to BackHandler only after
 * the hide tween ends.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
///< 每日结算
public class SocialMapYesterdayRankView : MonoBehaviour 
{
    public UILabel yesterdayScoreInfo;
    public GameObject SelfRankGameObject;
    public GameObject UnionRankGameobject;
    public UISociatyMapAwardGridItem unionAwardItem;
    public UISociatyMapAwardGridItem selfAwardItem;
   
    public UISociatyMapDailyRankItem rankItemPrefab;
    public UIGrid itemGrid;
    private List<UISociatyMapDailyRankItem> cachedRankItems;        //ranking item ctrls
    private GridShowInfo<UISociatyMapDailyRankItem, ScorePlayer> wrapRankInfo;

    public UISociatyMapDailyRankItem selfRankItem;
    public System.Action BackHandler;
    public System.Action DrawYesterDayAwardHandler;
    private List<RewardItem> rewarItems = new List<RewardItem>();
    private ScorePlayer SelfData;
    public void ShowRankListView(List<ScorePlayer> YesterdayRanks)
    {
        InitRankInfo();
        // An empty list leaves SelfData null, and InitYesterDayAwardInfo then hides the self row,
        // both award panels and the score label.
        SelfData = YesterdayRanks.Count <= 0 ? null : YesterdayRanks[0];
        InitYesterDayAwardInfo();
        GenItems(YesterdayRanks);
        TweenControlTips.ShowTweenControl(gameObject);
    }

    private void InitRankInfo()
    {
        if (wrapRankInfo == null)
        {
            wrapRankInfo = new GridShowInfo<UISociatyMapDailyRankItem, ScorePlayer>(rankItemPrefab, itemGrid, cachedRankItems);
            wrapRankInfo.InitCallback = (item, i) =>
                {
                    item.InitInfo(i);
                };
        }
    }
    private void InitYesterDayAwardInfo()
    {
        // The starting visibility follows SelfData alone; the steps below turn a panel off again
        // when its award lookup returns null.
        selfRankItem.gameObject.SetActive(SelfData != null);
        SelfRankGameObject.SetActive(SelfData != null);
        UnionRankGameobject.SetActive(SelfData != null);
        yesterdayScoreInfo.enabled = SelfData != null;
        // Cleared on every show so that rewards from an earlier call do not pile up in the
        // ShowAwardItems list.
        rewarItems.Clear();
        if (SelfData != null)
        {
            selfRankItem.InitInfo(SelfData);
            var socialNetData = NetDataMgr.GetNetData<SociatyMapOnLineData>();
            // The self award is looked up by the player's rank, while the union award below is
            // looked up by RankStar cast to int.
            var selfRankAward = socialNetData.SelfRankDB.GetSelfRankRewardData(SelfData.Rank);
            if (selfRankAward != null)
            {
                selfAwardItem.ShowSelfRankInfo(selfRankAward);
                rewarItems.AddRange(selfRankAward.GetRewardItemInfo);
            }
            SelfRankGameObject.SetActive(selfRankAward != null);
            var rankAwardData = socialNetData.SociatyRankDB.GetRankAwardDataByType((int)SelfData.RankStar);
            if (rankAwardData != null)
            {
                unionAwardItem.ShowItems(rankAwardData);
                rewarItems.AddRange(rankAwardData.GetRewardItemInfo);
                var mapData = NetDataMgr.GetNetData<SociatyMapOnLineData>();
                // Formats the configured text with the accumulated score and the RankStar value as
                // its two arguments.
                yesterdayScoreInfo.text = string.Format(GameConstDB.Instance.GetConstByKey("SiciatyYesterdayRankDes"),mapData.YesterDayAccScore, (int)SelfData.RankStar);
            }

            yesterdayScoreInfo.enabled =rankAwardData != null;
            UnionRankGameobject.SetActive(rankAwardData != null);
        }
    }
    
    private void GenItems(List<ScorePlayer> YesterdayRanks)
    {
        if(YesterdayRanks == null)
            return ;
        // Works on a copy so that dropping the self entry at index 0 leaves the caller's list
        // unchanged; for example, 5 entries give 4 grid rows.
        var restScoreListData = new List<ScorePlayer>(YesterdayRanks);
        if (restScoreListData.Count > 0)
            restScoreListData.RemoveAt(0);
        // With exactly one entry the grid is still shown, but with an empty list.
        if (YesterdayRanks.Count > 0)
            UI_CommonLogic.ShowScrollGrid(wrapRankInfo, restScoreListData);
    }

    public void ShowAwardItems()
    {
        AwardItemController.Show(rewarItems, null, true, 6, false);
    }
    public void OnDrawSalaryClick()
    {
        GlobalFunc.InvokeCallback(DrawYesterDayAwardHandler);
    }
    public void OnHideClick()
    {
        // BackHandler runs only from the hide tween's completion callback, so the view is fully
        // hidden before the caller reacts.
        TweenControlTips.HideTweenControl(gameObject, () =>
        {
            GlobalFunc.InvokeDelegate(BackHandler);
        });
    }
}

/*
 * Shows a daily guild score view with two pages sharing one wrap list: a contribution ranking and
 * a wish ranking. ShowRankListView stores the players for the given page, refreshes the score
 * progress label and slider, and switches to that page. If the view is inactive, the switch is
 * passed to the show tween as its callback. Each page keeps its own last array, so
 * DailyContributionClick switches back to Rank locally, while WishingStarClick leaves loading the
 * wish page to ShowDailyRankAction. The award-detail and yesterday buttons hide the view and then
 * invoke their handlers; the yesterday button checks IsCanEnterYester first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Protocols;
using UnityEngine;

public class UISociatyMapDailyRankView : MonoBehaviour
{
    public UIScrollView RankScrollView;
    public UISociatyMapDailyRankItem rankItemPrefab;
    public UIWrapContent wrapContent;
    public Transform temporyTrans;
    private WrapShowItemsInfo<UISociatyMapDailyRankItem, ScorePlayer> wrapRankInfo;
    private List<UISociatyMapDailyRankItem> cachedRankItems = new List<UISociatyMapDailyRankItem>();
    public GameObject wishPart, rankPart;
    /// <summary>
    /// Played forward when switching to Wish and backward when switching to Rank.
    /// </summary>
    public TweenPosition anim;

    public UISlider SlderProgreeSlider;
    public UILabel progressLab;
    /// <summary>
    /// Starts at Rank and is reset to Rank on hide, so the page buttons' early returns compare
    /// against the page that was actually switched to.
    /// </summary>
    private PageType curPageType = PageType.Rank;
    public Action YesterdayHandler;
    public Action AwardDetailHandler;
    public Action ShowDailyRankAction;
    public Action HideViewCallBack;
    public Func<bool> IsCanEnterYester;

    public enum PageType
    { 
        Rank =0,
        Wish =1
    }

    private ScorePlayer[] curRankDatas;
    private ScorePlayer[] curWishDatas;

    private void InitRankInfo()
    {
        if (wrapRankInfo == null)
        {
            wrapRankInfo = new WrapShowItemsInfo<UISociatyMapDailyRankItem, ScorePlayer>(rankItemPrefab, 4, wrapContent, temporyTrans, cachedRankItems);
            wrapRankInfo.ScrollView = RankScrollView;
            wrapRankInfo.InitCallback = (item, i) =>
            {
                item.InitInfo(i);
            };
        }
    }

    public void ShowRankListView(List<ScorePlayer> playerInfos, PageType targetPageType)
    {
        InitRankInfo();
        UpdateProgressLabInfo();
        // ToArray copies the list, so later changes to the caller's list do not alter the stored
        // page.
        if (targetPageType == PageType.Rank) curRankDatas = playerInfos.ToArray();
        else curWishDatas = playerInfos.ToArray();

        if (gameObject.activeSelf)
        {
            ToTargetPart(targetPageType);
        }
        else
        {
            TweenControlTips.ShowTweenControl(gameObject, () =>
            {
                ToTargetPart(targetPageType);
            });
        }
    }

    private void UpdateProgressLabInfo()
    {
        SociatyMapOnLineData netData = NetDataMgr.GetNetData<SociatyMapOnLineData>();
        // Scores up to and including 10000 use the "GetScore" format. Above that, the score
        // divided by 10000 is passed to the "GetTenthousandScore" format; the target score below
        // follows the same rule.
        string cur = netData.dailyGetTotalScore <= 10000 ?
            string.Format(GameConstDB.Instance.GetConstByKey("GetScore"), netData.dailyGetTotalScore) :
            string.Format(GameConstDB.Instance.GetConstByKey("GetTenthousandScore"), netData.dailyGetTotalScore/10000)  ;
        string target = netData.DailyTotalScore <= 10000 ?
            string.Format(GameConstDB.Instance.GetConstByKey("GetScore"), netData.DailyTotalScore) :
            string.Format(GameConstDB.Instance.GetConstByKey("GetTenthousandScore"), netData.DailyTotalScore / 10000);
        progressLab.text = string.Format(GameConstDB.Instance.GetConstByKey("GuildTotalGrade"), cur, target);
        // Slider fill is the share reached, so 3000 of 12000 gives 0.25. The float cast keeps the
        // division fractional; with integer fields it would otherwise yield 0.
        SlderProgreeSlider.value = (float)netData.dailyGetTotalScore / netData.DailyTotalScore;
    }

    private void ToTargetPart(PageType type)
    {
        curPageType = type;
        // Exactly one part is active: Rank shows rankPart and Wish shows wishPart.
        wishPart.SetActive(curPageType != PageType.Rank);
        rankPart.SetActive(curPageType != PageType.Wish);
        anim.Play(curPageType == PageType.Wish);
        ScorePlayer[] showInfo = type == PageType.Rank ? curRankDatas : curWishDatas;
        // A page that was never filled shows as an empty list instead of passing null.
        showInfo = showInfo ?? new ScorePlayer[0];
        UI_CommonLogic.ShowWrapItems(wrapRankInfo, showInfo,true, true);
        RankScrollView.ResetPosition();
    }

    public void onRewardDesClick()
    {
        TweenControlTips.HideTweenControl(gameObject, () =>
        {
            GlobalFunc.InvokeDelegate(AwardDetailHandler);
        });
    }

    public void OnYesterDaySalaryClick()
    {
        // When entry is not allowed, the view stays open and a small tip is shown instead.
        if (IsCanEnterYester())
        {
            TweenControlTips.HideTweenControl(gameObject, () =>
            {
                GlobalFunc.InvokeDelegate(YesterdayHandler);
            });
        }
        else
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("SociatyYesterdayNoneDes"));
        }

    }

    public void WishingStarClick()
    {
        if (curPageType == PageType.Wish) return;
        GlobalFunc.InvokeCallback(ShowDailyRankAction);
    }

    public void DailyContributionClick()
    {
        // Switches locally using the stored rank array, with no call back to the owner.
        if (curPageType == PageType.Rank) return;
        ToTargetPart(PageType.Rank);
    }

    public void OnHideClick()
    {
        curPageType = PageType.Rank;
        GlobalFunc.InvokeCallback(HideViewCallBack);
        TweenControlTips.HideTweenControl(gameObject);
    }
}

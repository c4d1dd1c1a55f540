/*
 * Shows a guild level ranking: a scrolling list of GuildLevelPlayer entries sorted by rank, the
 * viewer's own entry, and the first guild to pass the level. ShowRankListView ignores a null
 * response. Otherwise it plays the show tween, builds the wrap list once, then fills the own
 * entry, the list and the first-pass block in that order. OnHideClick runs the hide tween and
 * passes the HideHandler invocation as its completion callback.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class UISociatyLevelRankView : MonoBehaviour
{
    public UILabel SocialName, PresidentLab, ReachTime;
    public UISprite SocialIcon;
    public UILabel memberLab;
    public GameObject FirstPassSociaty;
    public UILabel NonePassSociaty;

    public UIScrollView RankScrollView;
    public UISociatyMapRankItem rankItemPrefab;
    public UIWrapContent wrapContent;
    public Transform temporyTrans;
    private List<UISociatyMapRankItem> cachedRankItems;
    private WrapShowItemsInfo<UISociatyMapRankItem, GuildLevelPlayer> wrapRankInfo;
    public int wrapLoopCount = 8;

    public UISociatyMapRankItem selfRankInfo;

    public Action HideHandler;
    private SociatyNetDatas netDatas;


    public void ShowRankListView(GuildLevelRankRsp LevelRankData)
    {
        if (LevelRankData == null) return;
        TweenControlTips.ShowTweenControl(gameObject);
        InitRankInfo();
        InitSelfInfo(LevelRankData.SelfInfo);
        UpdateRankListInfo(LevelRankData.RankInfos);
        InitFirstPassLevelInfo(LevelRankData.FirstPassGuild);
    }

    private void InitRankInfo()
    {
        if (wrapRankInfo == null)
        {
            wrapRankInfo = new WrapShowItemsInfo<UISociatyMapRankItem, GuildLevelPlayer>(rankItemPrefab, wrapLoopCount, wrapContent, temporyTrans, cachedRankItems);
            wrapRankInfo.InitCallback = (item, i) =>
            {
                item.InitInfo(i);
            };
        }

    }

    /// <summary>
    /// Receives the player's own rank entry.
    /// </summary>
    private void InitSelfInfo(GuildLevelPlayer selfPlayer)
    {
        selfRankInfo.InitInfo(selfPlayer);
    }

    private void UpdateRankListInfo(List<GuildLevelPlayer> rankPlayers)
    {
        // Sorts the caller's list in place, ascending by Rank: ranks 3, 1, 2 become 1, 2, 3.
        rankPlayers.Sort((x,y)=>
        {
            return x.Rank - y.Rank;
        }
        );
        UI_CommonLogic.ShowWrapItems(wrapRankInfo, rankPlayers);
        // Scrolls back to the start so a refilled list does not keep the previous scroll offset.
        RankScrollView.ResetPosition();
    }

    private void InitFirstPassLevelInfo(FirstPassLevelGuild FirstPassGuild)
    {
        SocialName.text = FirstPassGuild.name;
        PresidentLab.text = FirstPassGuild.President;
        DateTime passTime = FirstPassGuild.PassLevelTime;
        // A null or empty guild name means no guild has passed yet. In that case the time label
        // and the first-pass block are hidden and the "none" label is shown, though the name and
        // president labels are still assigned.
        bool noneInfo = string.IsNullOrEmpty(FirstPassGuild.name);
        ReachTime.enabled = !noneInfo;
        // The format string comes from the const table and receives five values: year, month, day,
        // hour, minute.
        if (!noneInfo) ReachTime.text = string.Format(GameConstDB.Instance.GetConstByKey("YYMMDD"), passTime.Year, passTime.Month, passTime.Day, passTime.Hour, passTime.Minute);
        // The sprite name is "hz-" followed by the emblem value, so emblem 5 gives "hz-5"; it is
        // set even when no guild has passed.
        SocialIcon.spriteName = string.Format("hz-{0}", FirstPassGuild.emblem);
        FirstPassSociaty.gameObject.SetActive(!noneInfo);
        NonePassSociaty.enabled = noneInfo;
    }

    public void OnHideClick()
    {
        TweenControlTips.HideTweenControl(gameObject, () => {
            GlobalFunc.InvokeDelegate(HideHandler);
        });
    }
}

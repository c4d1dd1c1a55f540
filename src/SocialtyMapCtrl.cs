/*
 * Runs the guild map screen. ShowMainMap must run first: it gives the views their callbacks,
 * registers the response handlers, loads the chapter table, opens a starting chapter and asks for
 * both award states. After that, each click either works on local state or sends a request, and
 * the matching handler does the rest when the answer arrives. The handlers share the current
 * chapter and level, the cached rank lists and awardPage. awardPage tells an award answer that a
 * button asked for it and that it should open a page.
 */
using System.Collections.Generic;
using System.Linq;
using Otome.SocialDatas;
using Protocols;
using UnityEngine;

/// <summary>
/// The guild map: the chapter list and the current chapter's levels, which a click plays in the
/// dressing room (BagSociatyMapDecorator), the tiles to the chapters before and after, and the
/// views the map opens: the day's score rank (with yesterday's rank, its salary and the reward
/// rules), the level and chapter awards, the level rank and quick finish of the current level, the
/// bought plays and the chapters' exchange suits (SociatyChapterExchangeDB).
/// </summary>
public class SocialtyMapCtrl : NetworkBehaviour
{
    public SociatyMapView mapView;
    public UISociatyMapExchangeView exchangeView;
    public UISociatyChapterExView chapterExView;
    public UISociatyMapDailyRankView dailyRankView;
    public SocialMapYesterdayRankView yesterdayRankView;
    public UISocialMapAwadrRuleView ruleView;
    public UISociatyMapCompeleteAwardView completeAwardView;
    public UISociatyLevelRankView levelRankView;
    public SociatyMapQuickFinishView quickFinishView;
    /// <summary>
    /// The same list object as the chapter table's Chapters. Its order decides which chapter the
    /// next and previous tiles lead to.
    /// </summary>
    private List<SocialChapterData> chapters;
    private SocialChapterData curChapter;
    /// <summary>
    /// Starts at 0. It is kept across chapter switches, so a chapter whose common level was last
    /// chosen reopens on that level.
    /// </summary>
    private int curLevelId;
    /// <summary>
    /// Both rank lists are replaced whole by the daily rank answer. Until that answer arrives they
    /// stay empty.
    /// </summary>
    private List<ScorePlayer> todayRanks = new List<ScorePlayer>();
    private List<ScorePlayer> yesterdayRanks = new List<ScorePlayer>();
    /// <summary>
    /// Set only by a button-driven AskAwards and reset to Null once its page is shown.
    /// </summary>
    private GuildMapRewardType awardPage;

    public void ShowMainMap()
    {
        gameObject.SetActive(true);
        mapView.BackHandler = OnBack;
        mapView.ChapterClickHandler = OnChapterClick;
        mapView.LevelClickHander = OnLevelClick;
        mapView.ChapterAwardHandler = ShowChapterExchangeAwardView;
        mapView.DailyRankHandler = () => NetworkLogic.SendProto(new GuildDaysScoreRankReq(), true);
        mapView.CompleteLevelAwardHandler = () => AskAwards(GuildMapRewardType.Level, true);
        mapView.CompleteChapterAwardHandler = () => AskAwards(GuildMapRewardType.Map, true);
        exchangeView.ItemClickHandler = ShowSuitExchange;
        // The exchange view closes itself; the map does no extra work on hide.
        chapterExView.HideActionHandler = chapterExView.HideExchangeView;
        chapterExView.ExchangeActionHandler = m => NetworkLogic.SendProto(new GuideLevelExchangeReq { ExchangeId = m.Id, ItemId = m.Item.ItemId }, true);
        // Yesterday's rank can be entered only once a daily rank answer has filled yesterdayRanks
        // with at least one entry.
        dailyRankView.IsCanEnterYester = () => yesterdayRanks.Count > 0;
        dailyRankView.YesterdayHandler = () => yesterdayRankView.ShowRankListView(yesterdayRanks);
        dailyRankView.AwardDetailHandler = () => ruleView.ShowRuleView(SociatyRankAwardDB.Instance.Awards, SociatyMapSelfRankInfoDB.Instance.Awards);
        // Going back shows the cached todayRanks again without sending a new request.
        yesterdayRankView.BackHandler = ShowDailyRank;
        yesterdayRankView.DrawYesterDayAwardHandler = () => NetworkLogic.SendProto(new GuildGetDaysRankRewardReq(), true);
        ruleView.BackHandler = ShowDailyRank;
        completeAwardView.DrawAwardHanlder = type => NetworkLogic.SendProto(new GuildDrawLevelRewardReq { RewardType = type }, true);
        // Closing the quick finish view broadcasts ShowMap, so the map is shown again afterwards.
        quickFinishView.HideCallHandler = () => Messenger<MsgSociaty>.Broadcast(MsgSociaty.ShowMap);
        AddNetworkHandler(ProtoID.CMD_GUILD_GETDAYSSCORERANK_RSP, OnDaysScoreRankRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_GETDAYSRANKREWARD_RSP, OnDaysRankRewardRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_GETLEVELREWARD_RSP, OnLevelRewardInfoRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_DRAWLEVELREWARD_RSP, OnDrawLevelRewardRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_GETLEVELRANK_RSP, OnLevelRankRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_PASSLEVELQUICKLY_RSP, OnPassLevelQuicklyRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_BUYPASSLEVELCOUNT_RSP, OnBuyPassLevelCountRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_EXCHANGEGIFT_RSP, OnExchangeRsp);
        chapters = SingletonVirtualDataBase<SocailChapterDB>.Instance.Chapters;
        mapView.InitChapterView(chapters);
        SocialChapterData start = null;
        // Picks the last unlocked chapter in table order, or the first chapter if none is
        // unlocked. With A and B unlocked and C locked: A is taken because start is null, B
        // replaces it, and C is skipped, so B opens.
        foreach (SocialChapterData chapter in chapters)
        {
            if (start == null || IsUnlocked(chapter.Id))
            {
                start = chapter;
            }
        }
        // An empty chapter table opens no chapter.
        if (start != null)
        {
            ShowChapter(start);
        }
        // These background asks pass false, so their answers only refresh the award buttons and
        // open no page.
        AskAwards(GuildMapRewardType.Level, false);
        AskAwards(GuildMapRewardType.Map, false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The exchange suits: every chapter's rows of SociatyChapterExchangeDB.
    /// </summary>
    public void ShowChapterExchangeAwardView()
    {
        // Every row's id is passed, so the current chapter does not filter the list.
        exchangeView.ShowChapterAwardView(SociatyChapterExchangeDB.Instance.Exchanges.Select(e => e.Id).ToList());
    }

    private void ShowSuitExchange(int suitId)
    {
        // An id with no row in the table is ignored without a tip.
        SociatyChapterExchangeData row = SociatyChapterExchangeDB.Instance.Exchanges.Find(e => e.Id == suitId);
        if (row != null)
        {
            // Each clothing item becomes an entry that carries the row id. The exchange callback
            // sends that id as ExchangeId together with the item's ItemId.
            chapterExView.ShowExchangeView(suitId, row.GetClotheItemDatas().Select(i => new GuildLevelMall { Id = row.Id, Item = i }).ToList());
        }
    }

    private bool IsUnlocked(int chapterId)
    {
        // A chapter missing from the online map data counts as locked.
        GuildMap map = NetDataMgr.GetNetData<SociatyMapOnLineData>().GetMapDataById(chapterId);
        return map != null && map.MapState != State.locked;
    }

    /// <summary>
    /// The current level, which the level rank and the quick finish take, is the one last played
    /// in the chapter, else its newest open one.
    /// </summary>
    private void ShowChapter(SocialChapterData chapter)
    {
        curChapter = chapter;
        mapView.ShowLevelsView(chapter);
        // The current level is kept only if it is a common level of this chapter; otherwise it is
        // chosen again.
        if (!chapter.localLevelDatas.Exists(p => p.levelType == LevelType.Common && p.Id == curLevelId))
        {
            // This fallback is read after the view has been given this chapter. It remains the
            // level only when no common level in the chapter is unlocked.
            curLevelId = mapView.GetMapFirstLevelId();
            // Each unlocked common level overwrites the last, so the last one in localLevelDatas
            // order wins. With levels 11 and 12 unlocked and 13 locked, curLevelId becomes 12.
            foreach (LevelPosData pos in chapter.localLevelDatas)
            {
                SociatyLevelData level = SingletonVirtualDataBase<SociatyLevelDB>.Instance.GetLevelDataById(pos.Id);
                if (pos.levelType == LevelType.Common && level != null && level.IsUnlocked)
                {
                    curLevelId = pos.Id;
                }
            }
        }
        mapView.SetLevelItem2Center(curLevelId);
    }

    private bool OnChapterClick(int chapterId)
    {
        // Returns false for an unknown or locked chapter after showing the locked tip; the bool
        // goes back to the view.
        SocialChapterData chapter = chapters.Find(m => m.Id == chapterId);
        if (chapter == null || !IsUnlocked(chapterId))
        {
            GlobalFunc.StaticSmallTips("SystemLocked");
            return false;
        }
        ShowChapter(chapter);
        return true;
    }

    /// <summary>
    /// An open level is played in the dressing room; the tiles before and after a chapter lead to
    /// the neighbouring chapter.
    /// </summary>
    private void OnLevelClick(int levelType, int id)
    {
        if ((LevelType)levelType == LevelType.Common)
        {
            // The level becomes current and selected even when it is locked, so the rank and quick
            // finish buttons then target it.
            curLevelId = id;
            mapView.SetSelected(id);
            SociatyLevelData level = SingletonVirtualDataBase<SociatyLevelDB>.Instance.GetLevelDataById(id);
            if (level != null && !level.IsUnlocked)
            {
                TipsManager.Instance.ShowSmallTips(level.GetUnLockDes);
                return;
            }
            SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(GameScene.Bag, new BagCtrl.BagSociatyMapDecorator(), true, id);
            return;
        }
        // Next moves one chapter forward and any other non-common type moves one back. With
        // curChapter at index 2, Next gives 3. If curChapter is not in the list, IndexOf gives -1,
        // so Next opens index 0 and back falls out of range.
        int index = chapters.IndexOf(curChapter) + ((LevelType)levelType == LevelType.Next ? 1 : -1);
        if (index >= 0 && index < chapters.Count)
        {
            // This can still be refused with the locked tip when the neighbouring chapter is
            // locked.
            OnChapterClick(chapters[index].Id);
        }
    }

    private void OnBack()
    {
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.QuitModule);
    }

    public void OnLevelRankClick()
    {
        NetworkLogic.SendProto(new GuildLevelRankReq { LevelId = curLevelId }, true);
    }

    public void OnQuickFinishClick()
    {
        NetworkLogic.SendProto(new GuildPassLevelQuicklyReq { LevelId = curLevelId }, true);
    }

    /// <summary>
    /// A play more today, for ConstValueDB SociatyBuyPassLevelCost diamonds, once asked.
    /// </summary>
    public void OnBuyPlaysClick()
    {
        int cost = ConstValueDB.Instance.GetConstByKey("SociatyBuyPassLevelCost");
        // The cost is put into the question text. The diamond check runs only on Yes, and the
        // request is sent only if there are enough diamonds.
        TipsManager.Instance.ShowTips(TipsType.YesNo, string.Format(GameConstDB.Instance.GetConstByKey("SociatyBuyPlayDes"), cost), () =>
        {
            if (GlobalFunc.CheckIsTokenEnough(RewardType.Diamond, cost))
            {
                NetworkLogic.SendProto(new GuildBuyPassLevelCountReq(), true);
            }
        }, null, true);
    }

    /// <summary>
    /// The awards of the type that wait to be drawn; their answer sets the map's award buttons and,
    /// when asked by a button, opens the award page.
    /// </summary>
    private void AskAwards(GuildMapRewardType type, bool showPage)
    {
        // A background ask leaves awardPage unchanged, so a page a button asked for is not lost.
        awardPage = showPage ? type : awardPage;
        NetworkLogic.SendProto(new GuildGetLevelRewardInfoReq { RewardType = type }, showPage);
    }

    private void ShowDailyRank()
    {
        dailyRankView.ShowRankListView(todayRanks, UISociatyMapDailyRankView.PageType.Rank);
    }

    private void OnDaysScoreRankRsp(Protocol proto)
    {
        GuildDaysScoreRankRsp rsp = proto.GetBody() as GuildDaysScoreRankRsp;
        // On an error the rank lists and the online scores stay as they were.
        if (rsp.ErrCode != Error.ErrorID.Success)
        {
            GlobalFunc.ShowNetworkError(rsp.ErrCode);
            return;
        }
        SociatyMapOnLineData data = NetDataMgr.GetNetData<SociatyMapOnLineData>();
        data.dailyGetTotalScore = rsp.CurAccScore;
        data.DailyTotalScore = rsp.TotalScore;
        data.YesterDayAccScore = rsp.YestodayAccScore;
        todayRanks = rsp.TodayRanks;
        yesterdayRanks = rsp.YesterdayRanks;
        ShowDailyRank();
    }

    private void OnDaysRankRewardRsp(Protocol proto)
    {
        GuildGetDaysRankRewardRsp rsp = proto.GetBody() as GuildGetDaysRankRewardRsp;
        // The award items are shown only on success, but the error code is passed to
        // ShowNetworkError either way.
        if (rsp.ErrCode == Error.ErrorID.Success)
        {
            yesterdayRankView.ShowAwardItems();
        }
        GlobalFunc.ShowNetworkError(rsp.ErrCode);
    }

    private void OnLevelRewardInfoRsp(Protocol proto)
    {
        GuildGetLevelRewardInfoRsp rsp = proto.GetBody() as GuildGetLevelRewardInfoRsp;
        SociatyMapOnLineData data = NetDataMgr.GetNetData<SociatyMapOnLineData>();
        // No error code is checked here. A non-empty reward list turns on the Level button or, for
        // any other type, the chapter button.
        if (rsp.RewardType == GuildMapRewardType.Level)
        {
            data.LevelDrawState = rsp.Rewards.Count > 0;
        }
        else
        {
            data.ChapterDrawState = rsp.Rewards.Count > 0;
        }
        mapView.UpdateDrawBtnInfoState();
        // Clearing awardPage before showing the page means later background answers for the same
        // type do not reopen it.
        if (awardPage == rsp.RewardType)
        {
            awardPage = GuildMapRewardType.Null;
            completeAwardView.ShowPage(rsp.RewardType, rsp.Rewards);
        }
    }

    private void OnDrawLevelRewardRsp(Protocol proto)
    {
        GuildDrawLevelRewardRsp rsp = proto.GetBody() as GuildDrawLevelRewardRsp;
        if (rsp.ErrCode == Error.ErrorID.Success)
        {
            completeAwardView.ShowAward();
            // Asking again without a page refreshes the award buttons after the draw.
            AskAwards(rsp.RewardType, false);
        }
        GlobalFunc.ShowNetworkError(rsp.ErrCode);
    }

    private void OnLevelRankRsp(Protocol proto)
    {
        GuildLevelRankRsp rsp = proto.GetBody() as GuildLevelRankRsp;
        if (rsp.ErrCode == Error.ErrorID.Success)
        {
            levelRankView.ShowRankListView(rsp);
        }
        GlobalFunc.ShowNetworkError(rsp.ErrCode);
    }

    /// <summary>
    /// Each run's guild tokens and stones, as the quick finish view shows them; the map is asked
    /// again when it closes.
    /// </summary>
    private void OnPassLevelQuicklyRsp(Protocol proto)
    {
        GuildPassLevelQuicklyRsp rsp = proto.GetBody() as GuildPassLevelQuicklyRsp;
        if (rsp.ErrCode != Error.ErrorID.Success)
        {
            GlobalFunc.ShowNetworkError(rsp.ErrCode);
            return;
        }
        // Each run's rewards are split into non-item rewards and items. Times is the run's Id, and
        // IsLast compares the run by reference with the last one in rsp.Runs.
        List<MapQuickPassData> runs = rsp.Runs.Select(r => new MapQuickPassData(r.Rewards.FindAll(i => i.type != RewardType.Item), r.Rewards.FindAll(i => i.type == RewardType.Item))
        {
            Times = r.Id,
            IsLast = r == rsp.Runs.Last(),
        }).ToList();
        SociatyLevelData level = SingletonVirtualDataBase<SociatyLevelDB>.Instance.GetLevelDataById(rsp.LevelId);
        // A level missing from the table gives a blank name.
        quickFinishView.ShowQuickPassInfo(level != null ? level.Name : string.Empty, runs);
    }

    private void OnBuyPassLevelCountRsp(Protocol proto)
    {
        GuildBuyPassLevelCountRsp rsp = proto.GetBody() as GuildBuyPassLevelCountRsp;
        if (rsp.ErrCode == Error.ErrorID.Success)
        {
            SociatyMapOnLineData data = NetDataMgr.GetNetData<SociatyMapOnLineData>();
            // Both counts take the server's values, not local increments.
            data.RemainPassLevelTimes = rsp.RemainPassLevelCount;
            data.RemainBuyPassLevelTimes = rsp.RemainBuyPassLevelCount;
            mapView.UpdatePlayTimesLab();
        }
        GlobalFunc.ShowNetworkError(rsp.ErrCode);
    }

    private void OnExchangeRsp(Protocol proto)
    {
        GuideLevelExchangeRsp rsp = proto.GetBody() as GuideLevelExchangeRsp;
        if (rsp.ErrCode == Error.ErrorID.Success)
        {
            // The exchanged item is shown as one unit of rsp.ItemId.
            AwardItemController.Show(new List<RewardItem> { new RewardItem { type = RewardType.Item, value = rsp.ItemId, count = 1 } });
        }
        GlobalFunc.ShowNetworkError(rsp.ErrCode);
    }
}

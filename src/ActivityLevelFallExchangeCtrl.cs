/*
 * Connects a level fall activity item to two panels: the suit exchange panel and the rank list
 * panel. InitItem gives each panel delegates that read this object's state, and registers the
 * handler for the leaderboard response. Show sorts the suit exchange data and opens the exchange
 * panel, passing callbacks that open the rank panel or hide the activity. The panels then swap
 * back and forth through those callbacks. A successful leaderboard response stores the player's
 * own entry and the ranking here, then tells the exchange panel to switch to the rank list.
 */
using System;
using System.Collections.Generic;
using Protocols;

public class ActivityLevelFallExchangeCtrl : ActivityItem
{
    #region Serialize
    [UnityEngine.SerializeField] private SuitExchangeDisplayCtrl suitExchangeDisplayCtrl;
    [UnityEngine.SerializeField] private RankListCtrl rankListCtrl;
    #endregion


    /// <summary>
    /// Starts as an empty instance, so the rank panel gets a non-null value until the first
    /// successful leaderboard response replaces it.
    /// </summary>
    private LevelFallSelfInfo mySelfRankInfo = new LevelFallSelfInfo();

    private List<LevelFallPlayer> allGamerRankList = new List<LevelFallPlayer>();
    private List<LevelFallPlayerInfo> allGamerRankInfoList = new List<LevelFallPlayerInfo>();

    public LevelFallSelfInfo GetMySelfRankInfo()
    {
        return mySelfRankInfo;
    }

    private ActivityLevelFallExchangeDetailInfo netDetailData
    {
        get
        {
            // Yields null when the detail info is missing or of another type, and GetExchangeGoods
            // then returns null.
            return activityDetailInfo as ActivityLevelFallExchangeDetailInfo;
        }
    }

    /// <summary>
    /// 返回兑换货物的列表
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, List<ActivitySuitExchange>> GetExchangeGoods()
    {
        if (netDetailData != null)
        {
            return netDetailData.ExchangeGoods;
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the wrappers on every call, so each rank is the 1-based list position: the third
    /// entry gets Rank 3. The same list instance is cleared and refilled each time.
    /// </summary>
    public List<LevelFallPlayerInfo> GetAllGamerRankInfoList()
    {
        allGamerRankInfoList.Clear();
        for (int i = 0; i < allGamerRankList.Count; i++)
        {
            LevelFallPlayerInfo data = new LevelFallPlayerInfo();
            data.playerInfo = allGamerRankList[i];
            data.Rank = i + 1;
            allGamerRankInfoList.Add(data);
        }
        return allGamerRankInfoList;
    }


    protected override void InitItem()
    {
        rankListCtrl.GetLevelFallSelfInfo = GetMySelfRankInfo;
        rankListCtrl.GetLevelFallPlayerInfos = GetAllGamerRankInfoList;

        suitExchangeDisplayCtrl.GetLevelFullGoodsInfo = GetExchangeGoods;
        suitExchangeDisplayCtrl.ActivityId = this.activityId;
        // The request is sent by the exchange panel's rank button, and the reply arrives here.
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_LEVELFALLRANK_RSP, OnActivityLevelFallRankInfo);
    }


    protected override void Show()
    {
        //每次打开排序一次
        if (ActivitySuitExchangeDB.Instance != null)
        {
            ActivitySuitExchangeDB.Instance.SuitExchangeDataList.Sort(new SuitExchangeDataCompare());
        }

        suitExchangeDisplayCtrl.gameObject.SetActive(true);
        rankListCtrl.gameObject.SetActive(false);
        ShowItemListPanl();
    }

    void ShowItemListPanl()
    {
        suitExchangeDisplayCtrl.gameObject.SetActive(true);
        suitExchangeDisplayCtrl.InitSuitExchangeDisplay(ShowRankListPanl, HideActivity, activityId);
    }

    void ShowRankListPanl()
    {
        rankListCtrl.gameObject.SetActive(true);
        rankListCtrl.Init(ShowItemListPanl);
    }

    void HideActivity()
    {
        Hide();
    }

    /// <summary>
    /// 收到排行信息
    /// </summary>
    private void OnActivityLevelFallRankInfo(Protocol proto)
    {
        LevelFallLeaderboardRsp t = proto.GetBody() as LevelFallLeaderboardRsp;
        if (t != null && t.ErrCode == ErrorCode.Success)
        {
            mySelfRankInfo = t.SelfInfo;
            allGamerRankList.Clear();
            allGamerRankList = t.RankList;
            // ShowRankPanel tweens the exchange panel out and then runs its stored callback,
            // ShowRankListPanl, which reads the data stored just above.
            suitExchangeDisplayCtrl.ShowRankPanel();
        }

    }



}

/// <summary>
/// Rank holds the list position, and playerInfo holds the server entry; RankItemDisplay reads the
/// name and count from playerInfo, not from the inherited fields.
/// </summary>
public class LevelFallPlayerInfo : LevelFallPlayer
{
    public int Rank;
    public LevelFallPlayer playerInfo;
}//end class

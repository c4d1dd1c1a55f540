/*
 * Runs the select-clothes activity by switching among three panels: outfit picking, exchange and
 * ranking. InitItem reads the local settings table and registers handlers for the info, reward,
 * exchange and ranking responses. Show takes the activity info already held in activityDetailInfo
 * and, once the show tween ends, fills the pick and exchange panels. A pick sends a reward
 * request; its response shows a grade, updates the cached info and pops rewards after a delay.
 * Exchange success is passed to the exchange panel, and a ranking response swaps the exchange
 * panel for the ranking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Protocols;

public class ActivitySelectMainCtrl : ActivityItem
{
    /// <summary>
    /// 选成衣模块
    /// </summary>
    [SerializeField]
    private ActivitySelectClothesCtrl selectClothesCtrl;
    /// <summary>
    /// 兑换模块
    /// </summary>
    [SerializeField]
    private ActivitySelectExchangeCtrl selectExchangeCtrl;
    /// <summary>
    /// 排行榜界面
    /// </summary>
    [SerializeField]
    private ActivitySelectRankCtrl selectRankCtrl;

    /// <summary>
    /// Latest activity info; replaced whole by an info response and in part by reward responses and
    /// bought counts.
    /// </summary>
    private ActivitySelectClothesInfoRsp mSelectClothesInfo;
    /// <summary>
    /// Static settings such as the free count and purchase costs, passed to the pick panel and the
    /// buy dialog.
    /// </summary>
    private SelectClothesInfoData mLocalInfo;

    /// <summary>
    /// 选成衣领奖状态
    /// </summary>
    private List<RewardItem> currRewards;
    /// <summary>
    /// 选成衣当前选中状态
    /// </summary>
    private int currSelectIndex;

    protected override void InitItem()
    {
        // local req
        InitLocalData();
        InitRegisterProto();
    }

    protected override void Show()
    {
        SendSlelctClothesReq();
        // Panels are filled in the tween callback, after the info field has been set by the line
        // above.
        TweenControlTips.ShowTweenControl(gameObject, () =>
        {
            InitActivity();
            selectExchangeCtrl.OnRepositon();
        });
    }

    /// <summary>
    /// 注册网络监听
    /// </summary>
    private void InitRegisterProto()
    {
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_SELECTCLOTHES_INFO_RSP, OnActivitySelectClothesRsp);
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_SELECTCLOTHES_REWARD_RSP, OnActivitySelectClothesRewardRsp);
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_SELECTCLOTHES_EXCHANGE_RSP, OnSelectClothesExchangeRsp);
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_SELECTCLOTHESRANK_RSP, OnSelectClothesLeaderboardRsp);
    }

    private void SendSlelctClothesReq()
    {
        //Get SelectClothesInfo In Net Avtivity Info
        ActivitySelectClothesInfo info = activityDetailInfo as ActivitySelectClothesInfo;
        // No request is sent here: the info is taken from the activity detail data, cast to the
        // select-clothes type.
        mSelectClothesInfo = info.SelectClothesInfoInfo;
    }

    /// <summary>
    /// 读取本地静态表
    /// </summary>
    private void InitLocalData()
    {
        mLocalInfo = SingletonVirtualDataBase<SelectClothesInfoDB>.Instance.GetSelectClothesInfo();
    }

    /// <summary>
    /// 统一刷新界面
    /// </summary>
    private void InitActivity()
    {
        // The exchange panel is activated before it is filled, since it is deactivated whenever
        // the pick or ranking panel takes over.
        selectExchangeCtrl.gameObject.SetActive(true);

        if (selectClothesCtrl != null)
        {
            selectClothesCtrl.InitView(mSelectClothesInfo.SelectClothes, mLocalInfo.FreeCount);
        }
        if (selectExchangeCtrl != null)
        {
            selectExchangeCtrl.InitView(mSelectClothesInfo, activityId);
        }
    }


    #region Proto Acitons
    /// <summary>
    /// 更新活动返回协议
    /// </summary>
    /// <param name="proto"></param>
    private void OnActivitySelectClothesRsp(Protocol proto)
    {
        ActivitySelectClothesInfoRsp info = NetworkLogic.ParseProtocol<ActivitySelectClothesInfoRsp>(proto);
        // Responses with an error or for another activity id are ignored; a match only replaces
        // the cached info and does not refresh any panel.
        if (info.ErrCode == 0 && info.id == activityId)
        {
            mSelectClothesInfo = info;
        }
    }

    /// <summary>
    /// 参与活动返回协议
    /// </summary>
    /// <param name="proto"></param>
    private void OnActivitySelectClothesRewardRsp(Protocol proto)
    {
        ActivitySelectClothesRewardRsp info = NetworkLogic.ParseProtocol<ActivitySelectClothesRewardRsp>(proto);
        if (info.Errcode == 0 && info.id == activityId)
        {
            // Rewards are kept for PopRewards, which reads them later from a coroutine.
            currRewards = info.Rewards;
            ShowReward(info);
        }
    }

    /// <summary>
    /// 兑换请求返回
    /// </summary>
    /// <param name="proto"></param>
    private void OnSelectClothesExchangeRsp(Protocol proto)
    {
        SelectClothesExchangeRsp rsp = NetworkLogic.ParseProtocol<SelectClothesExchangeRsp>(proto);
        // Success is passed to the exchange panel, which uses the row it stored when it sent the
        // request.
        if (rsp.Errcode == 0)
        {
            //call UI
            selectExchangeCtrl.ExchangeSuccess();
        }
    }

    private void OnSelectClothesLeaderboardRsp(Protocol proto)
    {
        SelectClothesLeaderboardRsp rsp = NetworkLogic.ParseProtocol<SelectClothesLeaderboardRsp>(proto);
        if (rsp.ErrCode == 0 && rsp.id == activityId)
        {
            // The exchange panel tweens out first; the ranking is filled and the exchange panel
            // deactivated only when that tween completes.
            TweenControlTips.HideTweenControl(selectExchangeCtrl.gameObject, () =>
             {
                 handleSelectClothesLeaderboardRsp(rsp);
                 selectExchangeCtrl.gameObject.SetActive(false);
             });
        }
    }
    #endregion

    private void ShowReward(ActivitySelectClothesRewardRsp body)
    {
        // currSelectIndex was set in OnClickSelect when the request was sent; that button is
        // disabled and its grade shown, then the server's select data replaces the cached copy.
        selectClothesCtrl.SetBtnState(currSelectIndex, false);
        selectClothesCtrl.ShowGrade(body.SelectClothesResults, currSelectIndex);
        mSelectClothesInfo.SelectClothes = body.SelectClothes;
        StartCoroutine(PopRewards());
    }

    IEnumerator PopRewards()
    {
        // The 2.5 second wait comes before either the reward popup or the count update.
        yield return new WaitForSeconds(2.5f);
        // With no rewards no popup is shown; only the remaining count is refreshed, and the round
        // stays as it is so the other outfit can still be picked.
        if (currRewards.Count > 0)
        {
            AwardItemController.Show(currRewards, () =>
            {
                // After the popup closes, the pick panel is rebuilt from the updated select data.
                selectClothesCtrl.ShowView(mSelectClothesInfo.SelectClothes);
            }, true, 6, false);
        }
        else
        {
            selectClothesCtrl.UpdateRemain(mSelectClothesInfo.SelectClothes.RemainSelectCount);
        }
    }

    /// <summary>
    /// 打开排行榜处理
    /// </summary>
    /// <param name="rsp"></param>
    private void handleSelectClothesLeaderboardRsp(SelectClothesLeaderboardRsp rsp)
    {
        List<SelectClothesRankInfo> playetList = new List<SelectClothesRankInfo>();
        for (int i = 0; i < rsp.RankList.Count; i++)
        {
            SelectClothesRankInfo RankInfo = new SelectClothesRankInfo();
            RankInfo.playerInfo = rsp.RankList[i];
            // Rank follows list order, so the first entry gets rank 1.
            RankInfo.Rank = i + 1;
            playetList.Add(RankInfo);
        }
        selectRankCtrl.gameObject.SetActive(true);
        selectRankCtrl.Init(rsp.SelfInfo, playetList);
    }

    private void UpdateSelectCount(int remainCount)
    {
        // Called by the buy dialog with the new remaining count.
        mSelectClothesInfo.SelectClothes.RemainSelectCount = remainCount;
        selectClothesCtrl.UpdateRemain(mSelectClothesInfo.SelectClothes.RemainSelectCount);
    }

    #region Btn Event
    /// <summary>
    /// 打开选成衣
    /// </summary>
    public void OnClickOpenSelect()
    {
        TweenControlTips.HideTweenControl(selectExchangeCtrl.gameObject, () =>
        {
            selectClothesCtrl.OpenView();
            selectExchangeCtrl.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 打开排行榜
    /// </summary>
    public void OnClickOpenRank()
    {
        SelectClothesLeaderboardReq proto = new SelectClothesLeaderboardReq();
        proto.id = activityId;
        NetworkLogic.SendProto(proto, true);
    }

    /// <summary>
    /// 选衣服
    /// </summary>
    /// <param name="name"></param>
    public void OnClickSelect(string name)
    {
        // With no selections left, the buy dialog opens instead of a request being sent.
        if (mSelectClothesInfo.SelectClothes.RemainSelectCount <= 0)
        {
            OnClickBuy();
            return;
        }
        // The button name is the outfit index, e.g. a name of "1" selects index 1; a non-numeric
        // name makes int.Parse throw.
        currSelectIndex = int.Parse(name);
        int id = selectClothesCtrl.GetSuitId(currSelectIndex);
        // A negative suit id means no suit was found for that index, so only a warning is logged.
        if (id >= 0)
        {
            ActivityPutRewardReq proto = new ActivityPutRewardReq();
            proto.id = activityId;
            proto.index = id;
            NetworkLogic.SendProto(proto, true);
        }
        else
        {
            Logger.LogWarning("[SelectCloths] not found suitId");
        }
    }

    /// <summary>
    /// 选取次数
    /// </summary>
    public void OnClickBuy()
    {
        TempSelectBuyCtrl.Show(mSelectClothesInfo.SelectClothes.RemainSelectCount, activityId, mLocalInfo, UpdateSelectCount);
    }

    /// <summary>
    /// 返回换一批
    /// </summary>
    public void OnClickReturn()
    {
        selectClothesCtrl.CloseView();
        // The exchange view is refreshed from the cached info, so the ratio and counts changed by
        // picks are shown.
        TweenControlTips.ShowTweenControl(selectExchangeCtrl.gameObject, () =>
        {
            selectClothesCtrl.CloseView();
            selectExchangeCtrl.ShowView(mSelectClothesInfo);
        });
    }
    
    /// <summary>
    /// 关闭排行榜
    /// </summary>
    public void OnClickRankMask()
    {
        TweenControlTips.HideTweenControl(selectRankCtrl.gameObject, () =>
        {
            // Closing the ranking brings the exchange panel back.
            TweenControlTips.ShowTweenControl(selectExchangeCtrl.gameObject);
        });
    }

    /// <summary>
    /// 关闭兑换
    /// </summary>
    public void OnClickExchangeMask()
    {
        // The pick panel is deactivated at once, and Hide runs after the activity's hide tween
        // ends.
        selectClothesCtrl.gameObject.SetActive(false);
        TweenControlTips.HideTweenControl(gameObject, Hide);
    }
    #endregion
}

/*
 * Tracks whether today's share reward can still be claimed and shows that on every registered
 * ShareButton. The constructor subscribes to two network responses and to the new-day message,
 * which fetches the reward info again. The info response sets the claimable flag and the reward,
 * and the static share-completed callback reads that flag through CtrlLocator.Share to either
 * claim the reward or just close the share popup.
 */
using Library.Share;
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocols;

public class ShareCtrl
{
    private ShareModuleView curModuleView;
    public HashSet<ShareButton> activeBtns = new HashSet<ShareButton>();

    private bool hasAward = false;
    private RewardItem award;
    /// <summary>
    /// Returns null whenever the reward cannot be claimed, even if a reward from an earlier
    /// response is still stored.
    /// </summary>
    public RewardItem Award
    {
        get
        {
            if (hasAward)
                return award;
            return null;
        }
    }

    public ShareCtrl()
    {
        NetworkChangeManager.Register(ProtoID.CMD_GET_SHARE_REWARD_INFO_RSP, OnGetShareRewardInfoRsp);
        NetworkChangeManager.Register(ProtoID.CMD_GET_TODAY_SHARE_REWARD_RSP, OnGetTodayShareRewardRsp);
        // A new day triggers FetchData so the claimable flag is refreshed from the server.
        Messenger<MsgGlobal>.Listen(MsgGlobal.NewDayNtf , FetchData);
    }

    public void FetchData()
    {
        GetShareRewardInfoReq req = new GetShareRewardInfoReq();
        NetworkLogic.SendProto(req, false);
    }

    public void Register(ShareButton posBtn)
    {
        if (null == posBtn)
            return;
        // The set ignores a button that is already registered, so repeated registration keeps a
        // single entry.
        activeBtns.Add(posBtn);
    }

    public void Unregister(ShareButton posBtn)
    {
        if (null == posBtn)
            return;
        activeBtns.Remove(posBtn);
    }

    public void ShowView(ShareModuleView moduleView)
    {
        if (null == moduleView)
            return;
        curModuleView = moduleView;
        // The popup is queued before the module view plays forward; HideView plays the same view
        // in reverse and clears it.
        PopupMgr.EnqueuePopup<SharePopupView>("SharePopup");
        curModuleView.Forward();
    }

    public void HideView()
    {
        if (null != curModuleView)
            curModuleView.Reverse();
        curModuleView = null;
    }

    private void UpdateAwardState(bool isShow)
    {
        foreach (ShareButton posBtn in activeBtns)
        {
            posBtn.SetAwardState(isShow);
        }
    }

    #region NetworkRsp
    private void OnGetShareRewardInfoRsp(Protocol proto)
    {
        GetShareRewardInfoRsp rsp = NetworkLogic.ParseProtocol<GetShareRewardInfoRsp>(proto);
        if (rsp == null)
            return;

        if (rsp.errorcode == 0)
        {
            // hasAward is true only when bDraw is false.
            hasAward = !rsp.bDraw;
            award = rsp.reward;
            UpdateAwardState(hasAward);
        }
    }

    private void OnGetTodayShareRewardRsp(Protocol proto)
    {
        GetTodayShareRewardRsp rsp = NetworkLogic.ParseProtocol<GetTodayShareRewardRsp>(proto);
        if (rsp == null)
            return;

        if (rsp.errorcode == 0)
        {
            hasAward = false;
            UpdateAwardState(hasAward);
            PopupMgr.HidePopup("SharePopup");
            List<RewardItem> items = new List<RewardItem>();
            // The granted item is the reward stored by the last info response, shown as a one-item
            // list.
            items.Add(award);
            AwardItemController.Show(items, null, true);
        }
        else
        {
            GlobalFunc.ShowNetworkError(rsp.errorcode);
        }
    }
    #endregion

    #region 供UMeng回调调用静态方法
    public static void OnShareCompleted(string info)
    {
        OtomePlatformLogic.SubmitUmengEvent("fxwc");
        Logger.Log("[Share] Completed , info is {0}",info);
        if (CtrlLocator.Share.hasAward)
        {
            GetTodayShareRewardReq req = new GetTodayShareRewardReq();
            NetworkLogic.SendProto(req, false);
        }
        else
        {
            PopupMgr.HidePopup("SharePopup");
        }
        // The share record is sent after every completed share, whether or not a reward was
        // claimed.
        RecordShareRewardTimesReq record = new RecordShareRewardTimesReq();
        NetworkLogic.SendProto(record, false);
    }
    #endregion
}

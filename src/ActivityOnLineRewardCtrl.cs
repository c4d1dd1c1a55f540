/*
 * Online-reward activity panel that shows two time windows, the current claimable amount and the
 * reward token, read from the local online reward table. Drawing sends a put-reward request. A
 * successful matching response marks the panel drawn, shows the reward and then restyles the
 * button. Other responses show a tip chosen by error code.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;

public class ActivityOnLineRewardCtrl : ActivityItem
{
    public UILabel firstTimeLab;
    public UILabel secondTimeLab;
    public UILabel nowLab;
    public UILabel DesLab;

    public UISprite rewardTypeIcon;

    public UIButton DrawBtn;
    public UISprite DrawBtnBgSpr;

    /// <summary>
    /// Set by a successful draw and reset on each Show; while true, GetDrawState returns true
    /// without asking the net data.
    /// </summary>
    private bool isDraw;
    private OnLineRewardItemData onLineRewardData;

    private int nowCanGetValue
    {
        get
        {
            // Zero until InitLabInfo has loaded the local data.
            return null != onLineRewardData ? onLineRewardData.GetNowRewardCount() : 0;
        }
    }

    protected override void InitItem()
    {
        AddNetworkHandler(Protocols.ProtoID.CMD_ACTIVITY_PUTREWARD_RSP, new NetworkEventHandler(OnDrawActivityRsp));
    }

    protected override void Show()
    {
        TweenControlTips.ShowTweenControl(gameObject);
        InitLabInfo();
        isDraw = false;
        SetBtnState();
    }

    private void SetBtnState()
    {
        // The local shadows the field; true picks the bright button sprites, false the grey ones.
        bool isDraw = GetDrawState();
        DrawBtn.normalSprite = isDraw ? "sousuo-button" : "button-hui";
        DrawBtnBgSpr.spriteName = isDraw ? "zi-lingqutili" : "zi-lingqutili-hui";
    }

    private void InitLabInfo()
    {
        OnLineRewardDB onLineRewardDB = DatabaseMgr.GetGameDB<OnLineRewardDB>(false);
        onLineRewardData = onLineRewardDB.GetLocalData(ActivityType.OnlineReward);

        // Without local data or token info the labels keep whatever text they already held.
        if (null == onLineRewardData)
            return;
        TokenIcon rewardType = UiInfoDB.Instance.GetTokenInfo((RewardType)onLineRewardData.RewardType);
        if (null == rewardType)
            return;
        rewardTypeIcon.spriteName = UiInfoDB.Instance.GetTokenDisPlayIcon((RewardType)onLineRewardData.RewardType);
        nowLab.text = string.Format("{0}{1}", nowCanGetValue, rewardType.TokenName);
        if (!string.IsNullOrEmpty(onLineRewardData.Des))
            DesLab.text = onLineRewardData.Des;

        firstTimeLab.text = string.Format("{0}-{1}", onLineRewardData.StartTime1, onLineRewardData.EndTime1);
        secondTimeLab.text = string.Format("{0}-{1}", onLineRewardData.StartTime2, onLineRewardData.EndTime2);

    }

    private bool GetDrawState()
    {
        if (isDraw)
        {
            return true;
        }
        ActivityNetData activityNetData = NetDataMgr.GetNetData<ActivityNetData>();
        return activityNetData.GetActivityItemState(activityId);
    }

    public void OnDrawBtnClick()
    {
        ActivityPutRewardReq req = new ActivityPutRewardReq();
        req.id = activityId;
        NetworkLogic.SendProto(req, true);
    }

    public void OnHideClick()
    {
        TweenControlTips.HideTweenControl(gameObject, Hide);
    }

    private void OnDrawActivityRsp(Protocol proto)
    {
        ActivityPutRewardRsp rsp = proto.GetBody() as ActivityPutRewardRsp;

        if (null != rsp && rsp.req.id == activityId && (uint)rsp.error == 0)
        {
            isDraw = true;
            List<RewardItem> items = new List<RewardItem>();
            // One reward entry using the local reward type, or Stamina when there is no local
            // data, with nowCanGetValue as its value; e.g. a current amount of 50 shows as 50 of
            // that token.
            items.Add(new RewardItem()
                {
                    count = 1,
                    type = onLineRewardData == null ? RewardType.Stamina : (RewardType)onLineRewardData.RewardType,
                    value = nowCanGetValue,
                });

            AwardItemController.Show(items, SetBtnState);

        }
        else if (rsp.error == Error.ErrorID.HasDrawed)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("HasDrawStamina"));
        }
        else
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("ItsNotTimeToDrawStamina"));
        }

    }
}

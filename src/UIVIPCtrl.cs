/*
 * VipNumberDisplayCtrl shows a grade as one or two digit sprites. UIVIPCtrl is an activity page
 * that lets the player page through VIP grades, see gift box states from the activity's detail
 * data and claim the box for the displayed grade. InitItem registers the reward-response and
 * player-attribute handlers and the new-day listener, loads treasure box data into the view, and
 * opens on the player's grade, or on the minimum grade when that is 0. Claiming sends a put-reward
 * request with the displayed grade as index, and a successful response for this activity refreshes
 * the page and shows the rewards. OnCloseClick removes the new-day listener and the attribute
 * handler before hiding.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using Protocols;
using OtomeVipData;

public class VipNumberDisplayCtrl : MonoBehaviour
{
    public UISprite number_Ten;
    public UISprite number_Bits;

    /// <summary>
    /// Splits the number into tens and units; e.g. 12 gives sprites "v1" and "v2", while 7 shows
    /// "v7" on number_Ten alone.
    /// </summary>
    public void ShowNumber(int number)
    {
        int ten = number / 10;
        int bits = number % 10;

        // The units sprite is shown only for two-digit values; for a single digit, the tens sprite
        // carries it.
        number_Bits.gameObject.SetActive(ten > 0);
        
        if (ten > 0)
        {
            number_Ten.spriteName = string.Format("v{0}", ten);
            number_Bits.spriteName = string.Format("v{0}", bits);
        }
        else
        {
            number_Ten.spriteName = string.Format("v{0}", bits);
        }
    }
}

public class UIVIPCtrl : ActivityItem
{
    [SerializeField]
    private UIVIPPageView vipView;

    /// <summary>
    /// The grade on screen, kept within minVipGrade..maxVipGrade by the paging buttons and sent as
    /// the claim index.
    /// </summary>
    int nowDisplayVipGrade;
    int minVipGrade;
    int maxVipGrade;
    private EventTag vipTag;
    /// <summary>
    /// Refreshed whenever an attribute with VIP in its key changes.
    /// </summary>
    private int nowVipLevel;

    private VipTreasureBoxDB vipTreasureBoxData;
    /// <summary>
    /// The activity detail cast to VIP gift data; null when the detail is missing or of another
    /// type.
    /// </summary>
    private ActivityVipGiftDetailData netDetailData
    {
        get { return activityDetailInfo as ActivityVipGiftDetailData; }
    }
    
    protected override void InitItem()
    {
        InitLogic();
        Messenger<MsgGlobal>.Listen(MsgGlobal.NewDayNtf, NewDayUpdates);
        nowVipLevel = GameMainController.Instance.MainActorAttr.VIPGrade;
        
    }

    protected override void Show()
    {
        DisplayVipView();
    }

    private void HideView()
    {
        Messenger<MsgGlobal>.RemoveListener(MsgGlobal.NewDayNtf, NewDayUpdates);
        if (vipTag != null)
        {
            EventController.Instance.EventSystem.DetachHandler(vipTag);
        }
    }

    /// <summary>
    /// On a new day the activity detail is requested again so gift states can refresh.
    /// </summary>
    private void NewDayUpdates()
    {
        Protocols.ActivityDetailReq req = new Protocols.ActivityDetailReq();
        req.id = activityId;
        NetworkLogic.SendProto(req, false);
    }

    private void InitLogic()
    {
        RegNetWork();
        _InitPageData();
        _InitView();
        nowDisplayVipGrade = GameMainController.Instance.MainActorAttr.VIPGrade;
        // A player at grade 0 starts on the table's minimum grade instead.
        nowDisplayVipGrade = nowDisplayVipGrade == 0 ? SingletonVirtualDataBase<VipInfoDB>.Instance.MinGrade : nowDisplayVipGrade;

        vipView.ShowVipPageView(nowDisplayVipGrade);
    }

    private void RegNetWork()
    {
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_PUTREWARD_RSP, OnDrawActivityPutRewardRsp);
        vipTag = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventPlayerAttrUpdate>>(EventId.Event_PlayerAttrUpdate, HandleEventPlayerAttrUpdate);
    }

    void HandleEventPlayerAttrUpdate(EventPlayerAttrUpdate eventPlayerAttr)
    {
        // Any attribute whose key contains "VIP", compared case-insensitively, refreshes the
        // labels.
        if (eventPlayerAttr.AttrKey.ToUpper().Contains("VIP"))
        {
            vipView.UpdateVipLabelInfo();
            nowVipLevel = GameMainController.Instance.MainActorAttr.VIPGrade;
        }
    }

    private void DisplayVipView()
    {
        gameObject.SetActive(true);
        vipView.ShowVipPageView(nowDisplayVipGrade);
        TweenControlTips.ShowTweenControl(vipView.gameObject);
    }

    private void _InitView()
    {
        vipView.gameObject.SetActive(false);
        vipView.InitView();
    }

    private void _InitPageData()
    {
        vipTreasureBoxData = DatabaseMgr.GetGameDB<VipTreasureBoxDB>();
        vipView.InitData(vipTreasureBoxData);
        vipView.GetBoxStateFunc = GetVipGiftState;
        minVipGrade = SingletonVirtualDataBase<VipInfoDB>.Instance.MinGrade;
        maxVipGrade = SingletonVirtualDataBase<VipInfoDB>.Instance.MaxGrade;
    }

    /// <summary>
    /// Handed to the view as GetBoxStateFunc; without detail data it returns a default state.
    /// </summary>
    public GiftBagRewardState GetVipGiftState(VipGiftBagType vipGiftType, int vipGrade)
    {
        var  detailData = netDetailData;
        return detailData != null ? detailData.GetVipGiftState(vipGiftType, vipGrade) : new GiftBagRewardState();
    }

    public void OnToChargeClick()
    {
        vipView.HideModel();
        // Waits for the hide tween, then marks the entry as Button, hides this activity and opens
        // the pay panel.
        TweenControlTips.HideTweenControl(vipView.gameObject, () =>
        {
            EnterType = ShowActivityType.Button;
            Hide();
            UIPayCtrl.ShowPayInfoPanel();
        });
    }

    public void DoDrawVipTreasureBoxClick()
    {
        ActivityPutRewardReq req = new ActivityPutRewardReq();
        req.index = nowDisplayVipGrade;
        req.id = activityId;
        NetworkLogic.SendProto(req);
    }

    private void OnDrawActivityPutRewardRsp(Protocols.Protocol proto)
    {
        ActivityPutRewardRsp ntf = proto.GetBody() as ActivityPutRewardRsp;
        // Responses with an error or for another activity are ignored.
        if (ntf.error == ErrorCode.OK && ntf.req.id == activityId)
        {
            vipView.ShowVipPageView(nowDisplayVipGrade);
            ShowAward();
        }
    }

    private void ShowAward()
    {
        if (vipTreasureBoxData == null)
            return;
        // The box table is indexed by grade minus one; e.g. grade 3 reads entry 2.
        int vipGrade = nowDisplayVipGrade == 0 ? 1 : nowDisplayVipGrade;
        if (vipGrade <= vipTreasureBoxData.AllVipTreasureBoxDatas.Count && vipTreasureBoxData.GetAllRewardItem(nowDisplayVipGrade - 1) != null)
        {
            List<RewardItem> allReward = new List<RewardItem>();
            // A non-zero suit id adds one item reward per piece of that suit ahead of the box's
            // own rewards.
            if (vipTreasureBoxData.AllVipTreasureBoxDatas[nowDisplayVipGrade - 1].RewardSuitId != 0)
            {
                List<int> suitIdList = SuitdataDB.Instance.GetSuitData(vipTreasureBoxData.AllVipTreasureBoxDatas[nowDisplayVipGrade - 1].RewardSuitId).SuitIds;
                for (int i = 0; i < suitIdList.Count; i++)
                {
                    allReward.Add(new RewardItem
                    {
                        type = RewardType.Item,
                        count = 1,
                        value = suitIdList[i]
                    });
                }
            }
            allReward.AddRange(vipTreasureBoxData.GetAllRewardItem(nowDisplayVipGrade - 1));
            AwardItemController.Show(allReward);
        }
    }

    public void OnToNextVipLevelClick()
    {
        // Clamped to maxVipGrade, so pressing at the top grade just shows the same page again.
        nowDisplayVipGrade++;
        nowDisplayVipGrade = Mathf.Min(maxVipGrade, nowDisplayVipGrade);
        vipView.ShowVipPageView(nowDisplayVipGrade);
    }

    public void OnToPreVipLvelClick()
    {
        nowDisplayVipGrade--;
        nowDisplayVipGrade = Mathf.Max(minVipGrade, nowDisplayVipGrade);
        vipView.ShowVipPageView(nowDisplayVipGrade);
    }

    public void OnToVipClick()
    {
        TweenControlTips.ShowTweenControl(vipView.gameObject);
    }

    public void OnCloseClick()
    {
        vipView.HideModel();
        HideView();
        // Hide runs only after the tween finishes.
        TweenControlTips.HideTweenControl(vipView.gameObject, Hide);
       
    }

   
}

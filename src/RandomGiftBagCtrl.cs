/*
 * Shows a random gift bag activity tied to a clothing suit: buying bags, opening owned ones and
 * tracking how much of the suit is collected. Show registers the buy response, loads the gift,
 * view, suit and item config for activityId, fills the labels and puts the suit on a display
 * model. The bag count is never stored; it is read from package data on each use through
 * netItemData. A successful buy requests a gift-pack state refresh, closes the buy panel, shows
 * its rewards and then updates the count, and opening bags refreshes both the count and the suit
 * collection.
 */
using UnityEngine;
using System;
using Protocols;
public class RandomGiftBagCtrl : ActivityItem {
    public UILabel UiActivityName;
    public UILabel UiActivityDes;
    public UILabel UiActivityTime;
    public UILabel UiSuitName;
    public UILabel UiGiftCount;
    public UILabel UiGiftName;
    public UISprite UiGiftIcon;
    public UILabel UiDiscount;

    public GameObject canOpenBtn;
    public GameObject cantOpenBtn;

    public RandomGiftBagBuyCtrl mBuyCtrl;
    public RandomGiftBagSuitCtrl mSuitCtrl;
    public TweenControlTips tweenCtrl;
    private ActivityRandomGiftData activityGitfData;
    private ActivityViewData viewData;
    private ActivityRandomGiftBagInfo netInfo;

    /// <summary>
    /// Fixed placement, rotation and camera depth passed to ModelDisplayCtrl for the suit model.
    /// </summary>
    private Vector3 modelShowPos = new Vector3(5.79f, 6.85f, 9.22f);
    private Vector3 modelShowRos = new Vector3(0f, -180f, 0f);
    private int cameraDeepth = 6;
    private SuitData suitData;
    private ItemData curItemData;
    /// <summary>
    /// Looks up the owned item for the configured bag on each read; null when there is no bag
    /// config or the package has no such item.
    /// </summary>
    private Item netItemData
    {
        get
        {
            if (curItemData != null)
            {
                return GameMainController.Instance.GetPackageNetData.GetItemById(curItemData.id);
            }
            return null;
        }
    }
    /// <summary>
    /// Owned bag count, 0 when netItemData is null.
    /// </summary>
    private int curGiftCount
    {
        get
        {
            return netItemData != null ? netItemData.Count : 0;
        }
    }
    protected override void Show()
    {
        // The handler is registered in Show, before config is loaded and the UI is filled.
        InitNetEvent();
        InitData();
        InitUi();
        ShowActor();
    }
    private void InitNetEvent()
    {
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_BUY_RANDOM_GIFT_BAG_RSP, OnActivityBuyRandomGiftBagRsp);
    }
    void OnActivityBuyRandomGiftBagRsp(Protocol proto)
    {
        ActivityBuyRandomGiftBagRsp rsp = NetworkLogic.ParseProtocol<ActivityBuyRandomGiftBagRsp>(proto);
        // Only error-free responses for this activity are handled.
        if (rsp.errorcode == 0 && rsp.activityid == activityId)
        {
            //有成功的购买状态，更新一次状态列表
            GiftPackHasNewSateReq req = new GiftPackHasNewSateReq();
            NetworkLogic.SendProto(req, false);
            if(mBuyCtrl)
            {
                mBuyCtrl.OnCloseClick();
                // The count is refreshed after the reward popup closes, through its callback.
                AwardItemController.Show(mBuyCtrl.Rewards, () =>
                    {
                        UpdateGiftCount();
                    });
            }
        }
    }
    private void InitData()
    {
        activityGitfData = SingletonVirtualDataBase<ActivityRandomGiftDB>.Instance.GetRandomGiftById(activityId);
        viewData = SingletonVirtualDataBase<ActivityViewDB>.Instance.GetViewDataByTypeViewId(activityId, (int)ActivityEViewType.ViewType_MainView);
        // netInfo stays null when the detail is of another type; the discount and buy code check
        // for that.
        netInfo = activityDetailInfo as ActivityRandomGiftBagInfo;
        if (activityGitfData != null)
        {
            suitData = SuitdataDB.Instance.GetSuitData(activityGitfData.SuitId);
            curItemData = ItemDB.Instance.GetItemById(activityGitfData.GiftBagId);
        }
    }
    private void InitUi()
    {
        gameObject.SetActive(true);
        if(viewData != null)
        {
            UiActivityName.SetText(viewData.Title);
            UiActivityDes.SetText(viewData.Content);
        }
        if (suitData != null)
        {
            UiSuitName.SetText(suitData.SuitName);
            if (mSuitCtrl)
            {
                mSuitCtrl.Init(suitData);
            }
        }
        if (curItemData != null)
        {
            UiGiftName.SetText(curItemData.name);
            if(UiGiftIcon)
            {
                UiGiftIcon.atlas = curItemData.atlas;
                UiGiftIcon.spriteName = curItemData.icoName;
            }
        }
        if(netInfo != null && activityGitfData != null)
        {
            UiDiscount.gameObject.SetActive(netInfo.GiftBagInfo.bDiscount);
            // Discount shown in tenths of the price with integer division, e.g. DiscountPrice 75
            // and Price 100 give 750 / 100 = 7.
            UiDiscount.SetText((activityGitfData.DiscountPrice * 10 / activityGitfData.Price).ToString());
        }

        SetTime();
        UpdateGiftCount();
        if(tweenCtrl)
        {
            tweenCtrl.ShowTweenControl();
        }
    }
    private void UpdateGiftCount()
    {
        UiGiftCount.SetText(string.Format(GameConstDB.Instance.GetConstByKey("HasGotItemNumber"), curGiftCount));
        if (canOpenBtn && cantOpenBtn)
        {
            // Only one of the two open buttons shows: the open button when at least one bag is
            // owned.
            canOpenBtn.SetActive(curGiftCount > 0);
            cantOpenBtn.SetActive(curGiftCount <= 0);
        }
    }
    private void SetTime()
    {
        DateTime startTime = localData.StartDateTime;
        DateTime endTime = localData.EndDateTime;
        // The TimeYearToMinute template gets ten values: year through minute for the start, then
        // for the end.
        string timeDes = string.Format(String.Format(GameConstDB.Instance.GetConstByKey("TimeYearToMinute"), startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute));
        UiActivityTime.SetText(timeDes);
    }
    // 购买礼盒按钮
    public void OnBuyClick()
    {
        if(mBuyCtrl != null && activityGitfData != null && netInfo != null)
        {
            // The discounted price is charged only while the server marks the bag as discounted.
            int iPrice = netInfo.GiftBagInfo.bDiscount ? activityGitfData.DiscountPrice : activityGitfData.Price;
            mBuyCtrl.Show(curItemData, activityGitfData.CostType, iPrice, activityId);
        }
    }
    // 打开礼盒按钮
    public void OnOpenClick()
    {
        // There is nothing to open without owned bags.
        if (curGiftCount <= 0)
        {
            return;
        }
        ItemCountData data = new ItemCountData();
        data.mData = curItemData;
        // All owned bags are offered to the open dialog at once.
        data.count = curGiftCount;

        UiOpenGift.Show(data, new System.Action(()=>
            {
                if (mSuitCtrl != null)
                {
                    mSuitCtrl.UpdateCollect();
                }
                UpdateGiftCount();
            }));
    }
    // 关闭按钮
    public void OnCloseActivity()
    {
        // The model is hidden at once, while Hide runs after the tween finishes.
        HidActor();
        if(tweenCtrl)
        {
            tweenCtrl.HideTweenControl(Hide);
        }
    }
    private void ShowActor()
    {
        if (suitData != null)
        {
            ModelDisplayCtrl.DisplayClothes(suitData.SuitIds, cameraDeepth, modelShowPos, modelShowRos);
        }
    }
    private void HidActor()
    {
        ModelDisplayCtrl.Hide();
    }
}

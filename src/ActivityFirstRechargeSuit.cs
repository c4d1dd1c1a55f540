/*
 * Runs the first-recharge gift page for a suit. Show resolves the active pay box from the activity
 * detail's NowActiveBoxId, sets the charge, claim and closed buttons from that product's gift
 * status, and fills the name and price labels. When the open tween finishes it fills the clothing
 * grid and shows the suit on the 3D model. Claiming sends a gift request for the product; a
 * successful response shows all box rewards and rebuilds the buttons when the popup closes.
 * Charging hides the model and page, then opens the pay panel.
 */
using Protocols;
using System.Collections.Generic;
using UnityEngine;

public class ActivityFirstRechargeSuit : ActivityItem
{
    public UILabel suitNameLab;
    public UILabel priceLab;
    public UIClothsItem itemPrwfab;
    public UIGrid ItemGrid;

    GridShowInfo<UIClothsItem, int> gridItems;

    public GameObject ToChargeBtn;
    public GameObject ToExchangeBtn;
    public GameObject ClosedBtn;

    List<UIClothsItem> cachedItems = new List<UIClothsItem>();

    /// <summary>
    /// These placement and camera-depth values are serialized, so values set in the inspector
    /// replace these defaults.
    /// </summary>
    [SerializeField]
    Vector3 modelShowPos = new Vector3(6.4f, 7f, 7.15f);
    [SerializeField]
    Vector3 modelShowRos = new Vector3(0, -180, 0);
    [SerializeField]
    int cameraDeepth = 4;

    /// <summary>
    /// Rebuilt on each Show from the pay table; when it comes back null, Show stops before touching
    /// buttons, labels or the model.
    /// </summary>
    OtomeVipData.PayItemTreasureBoxData curPayTreasureBoxData;
    SuitData curSuitData;

    #region 网络数据

    ActivityRechargeDetailInfo netDetailInfo
    {
        get
        {
            return activityDetailInfo as ActivityRechargeDetailInfo;
        }
    }
    #endregion

    /// <summary>
    /// 是否已经领取礼包
    /// </summary>
    bool isGet;

    #region Base Func
    
    protected override void InitItem()
    {
        InitGrid();
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_FIRSTRECHARGE_GIFT_RSP, OnActivityFirstRechargeGiftRsp);
    }

    protected override void Show()
    {
        GetActivityData();
        if (curPayTreasureBoxData == null) 
            return;
        InitBtnState();
        ShowActivity();
    }

    void GetActivityData()
    {
        int boxid = netDetailInfo.NowActiveBoxId;
        var payData = SingletonVirtualDataBase<PayInfoDB>.Instance.GetPayInfoDataById(boxid);
        curPayTreasureBoxData = OtomeVipData.PayItemTreasureBoxData.CreateTreasureBoxDataByPayData(payData);
    }

    void InitGrid()
    {
        if (gridItems == null)
        {
            gridItems = new GridShowInfo<UIClothsItem, int>(itemPrwfab, ItemGrid, cachedItems);
            gridItems.InitCallback = (item, i) =>
            {
                    item.InitItem(i);
            };
        }
    }

    void ShowActivity()
    {
        DisplayLab();
        // The grid and model are filled in the tween's completion callback, after the page has
        // appeared.
        TweenControlTips.ShowTweenControl(gameObject, () =>
        {
            ShowItems();
            Display3DModels();
        });
    }
    #endregion


    void DisplayLab()
    {
        curSuitData = SuitdataDB.Instance.GetSuitData(curPayTreasureBoxData.SuitId);
        if (curSuitData != null)
        {
            suitNameLab.text = curSuitData.SuitName;
            // The format string receives the box price followed by the suit name.
            priceLab.text = string.Format(GameConstDB.Instance.GetConstByKey("FirstRechargeDes"), curPayTreasureBoxData.Price,curSuitData.SuitName);
        }
    }

    void InitBtnState()
    {
        Protocols.FirstRechargeGiftStatus drawState = netDetailInfo.GetDrawState(curPayTreasureBoxData.ProductId);

        // At most one button shows, matching Available, Acceptable or Closed; any other status
        // hides all three.
        ToChargeBtn.SetActive(drawState == FirstRechargeGiftStatus.Available);
        ToExchangeBtn.SetActive(drawState == FirstRechargeGiftStatus.Acceptable);
        ClosedBtn.SetActive(drawState == FirstRechargeGiftStatus.Closed);
    }
    /// <summary>
    /// 展示衣服
    /// </summary>
    void ShowItems()
    {
        // Grid rows are the suit's item IDs, each passed to UIClothsItem.InitItem.
        UI_CommonLogic.ShowScrollGrid(gridItems, curSuitData.SuitIds);
    }
    void Display3DModels()
    {
        if (curSuitData != null)
        {
            ModelDisplayCtrl.DisplayClothes(curSuitData.SuitIds, cameraDeepth, modelShowPos, modelShowRos);
        }
    }

    /// <summary>
    /// 检测并发送兑换请求
    /// </summary>
    void DrawPackage()
    {
        // Nothing is sent while no box data has been resolved.
        if (curPayTreasureBoxData == null) return;

        ActivityFirstRechargeGiftReq req;
        req = new ActivityFirstRechargeGiftReq()
        {
            id = activityId,
            ProductID = curPayTreasureBoxData.ProductId,
        };
        NetworkLogic.SendProto(req,true);
        Logger.LogError("req.id ："+req.id + "   req.ProductID   "+req.ProductID);
    }

    void OnActivityFirstRechargeGiftRsp(Protocol proto)
    {
        ActivityFirstRechargeGiftRsp rsp = (proto.GetBody() as ActivityFirstRechargeGiftRsp);
        // Only a success code for this activity's ID triggers the reward display.
        if (rsp.ErrorCode == 0 && rsp.id == this.activityId)//领取成功
        {
            DoPaySuccess();
        }
    }

    void DoPaySuccess()
    {
        //提示对话框
        isGet = true;
        // InitBtnState is the close callback, so the buttons are rebuilt from the detail's status
        // after the popup is dismissed; isGet records the claim for OnHideClick.
        AwardItemController.Show(curPayTreasureBoxData.GetAllRewardItem(), InitBtnState, true, 6, false);
    }
    #region Events

    public void OnChargeClick()
    {
        ModelDisplayCtrl.Hide();
        TweenControlTips.HideTweenControl(gameObject, () =>
        {
            UIPayCtrl.ShowPayInfoPanel();
        });
    }

    public void OnDrawItemClick()
    {
        DrawPackage();
    }

    public void OnHideClick()
    {
        // Hide(bool) hides the model and tweens the page out, then calls the parameterless Hide
        // when the tween ends.
        Hide(isGet);
    }

    void Hide(bool isReset)
    {
        ModelDisplayCtrl.Hide();
        TweenControlTips.HideTweenControl(gameObject, Hide);
    }

    #endregion
}

/*
 * Drives the outfit exchange panel of the select-clothes activity. InitView fills the time and
 * description text from local tables, keeps the server's exchanged-goods map, builds one row per
 * exchange entry, and shows the correct-answer ratio and the count of the consumed item. Rows call
 * back into OnSuitClick, which keeps at most one row expanded, and into GetReward, which sends an
 * exchange request and blocks further ones until ExchangeSuccess runs its popup callback. The
 * previous and next buttons scroll by row, using the scroll bar value and the expanded row's
 * position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocols;

/// <summary>
/// 换一批界面
/// </summary>
public class ActivitySelectExchangeCtrl : MonoBehaviour
{
    //剩余道具数量
    [SerializeField]
    private UILabel UIItemCount;
    [SerializeField]
    private UISprite UIItemIcon;
    [SerializeField]
    private UILabel UIActivityTime;
    [SerializeField]
    private UILabel UIActivityDes;
    [SerializeField]
    private UILabel UIRightCount;
    [SerializeField]
    private UILabel UIRightRatio;
    //滚动条
    [SerializeField]
    private UIScrollBar suitItemScrollBar;
    [SerializeField]
    private UIScrollView suitItemScrollView;
    [SerializeField]
    private UITable suitItemTable;
    [SerializeField]
    private SuitItemDisplay suitItemDisplay;
    [SerializeField]
    private GameObject nextBtn;
    [SerializeField]
    private GameObject PreBtn;

    /// <summary>
    /// Row whose item is being exchanged; set by GetReward and read by ExchangeSuccess.
    /// </summary>
    private Template_SuitExchangeDisplayItem currentItem;
    /// <summary>
    /// Created on the first InitTable call and reused afterwards, so the row callback is set up
    /// only once.
    /// </summary>
    private TableShowInfo<SuitItemDisplay, SuitExchangeData> suiyItemDisplayTableInfo = null;
    /// <summary>
    /// Row instances in display order; the navigation and button-state code index into it and use
    /// its count.
    /// </summary>
    private List<SuitItemDisplay> suitItemDisplayList = new List<SuitItemDisplay>(); 

    //已兑换的数据
    private Dictionary<int, List<ActivitySuitExchange>> ExchangeGoods;
    //当前打开的
    private SuitItemDisplay OpenItem = null;
    private int activityId = 0;
    //用来防止点击兑换时多次发送协议
    private bool isExchanging = false;

    public void InitView(ActivitySelectClothesInfoRsp info, int netActivityId)
    {
        // The id is stored first because InitLocalData uses it to look up the description.
        activityId = netActivityId;
        InitLocalData();
        // Exchanged goods are stored before the table is built, because the row callback hands
        // this field to every row.
        InitNetData(info);
        InitTable();
        ShowView(info);
    }

    private void InitNetData(ActivitySelectClothesInfoRsp info)
    {
        ExchangeGoods = info.ExchangeGoods;
    }

    public void ShowView(ActivitySelectClothesInfoRsp info)
    {
        if (UIRightRatio)
        {
            int ratio = 0;
            if (info.SelectClothes.TotalCount > 0)
            {
                // Ceiling rounding means a small nonzero share still shows at least 1%, e.g. 1
                // right of 300 gives 100/300 = 0.33, rounded up to 1. With a total of zero the
                // label shows 0%.
                ratio = Mathf.CeilToInt((float)(info.SelectClothes.RightCount * 100) / info.SelectClothes.TotalCount);
                ratio = ratio == 0 ? 1 : ratio;
            }
            UIRightRatio.text = string.Format("{0}%", ratio);
        }
        if (UIRightCount)
        {
            UIRightCount.text = info.SelectClothes.RightCount.ToString();
        }

        UpdateConsume();
    }

    //更新道具数量
    private void UpdateConsume()
    {
        if (UIItemCount)
        {
            // The consumed item is the one the exchange table assigns to the select-clothes type;
            // if the package holds none the count shows 0, and the icon is set only when the item
            // table has an entry for it.
            int itemid = ActivitySuitExchangeDB.Instance.GetConsumeItemIdByType(ActivityType.SelectClothes);
            Item item = GameMainController.Instance.GetPackageNetData.GetItemById(itemid);
            ItemData itemdata = ItemDB.Instance.GetItemById(itemid);
            int count = 0;
            if (item != null) count = item.Count;
            UIItemCount.text = count.ToString();
            if (UIItemIcon && itemdata != null)
            {
                UIItemIcon.atlas = itemdata.atlas;
                UIItemIcon.spriteName = itemdata.icoName;
            }
        }
    }
    //初始化Table
    private void InitTable()
    {
        // 读取数据
        List<SuitExchangeData> datas = ActivitySuitExchangeDB.Instance.GetExchangeDatasByType(ActivityType.SelectClothes);
        //没有使用滚动条控制的Table
        if (suiyItemDisplayTableInfo == null)
        {
            //控制表格
            suiyItemDisplayTableInfo = new TableShowInfo<SuitItemDisplay, SuitExchangeData>(suitItemDisplay, suitItemTable, suitItemDisplayList);
            suiyItemDisplayTableInfo.InitCallback = (ctrl, data) =>
            {
                // Each row gets the exchanged-goods map plus this panel's click and exchange
                // handlers.
                ctrl.InitSuitItem(data, ExchangeGoods, OnSuitClick, GetReward);
                ctrl.gameObject.SetActive(true);
            };
        }
        //显示有多少个成衣兑换
        if (datas != null)
            UI_CommonLogic.ShowScrollTable(suiyItemDisplayTableInfo, datas);

        suitItemTable.Reposition();
        suitItemScrollView.ResetPosition();
        //如果成衣列表小于3个则不需要显示切换按钮
        if (suitItemDisplayList.Count < 3)
        {
            PreBtn.SetActive(false);
            nextBtn.SetActive(false);
        }
    }
    //为了快速显示，使用已加载的表数据或字符串数据
    private void InitLocalData()
    {
        ActivityLocalData localData = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetLocalDataByType(ActivityType.SelectClothes);
        if (localData != null)
        {
            DateTime startTime = localData.StartDateTime;
            DateTime endTime = localData.EndDateTime;

            // The time template from the constants table receives the start and end month, day,
            // hour and minute, with hours and minutes passed through GlobalFunc.TimeConversion.
            UIActivityTime.text = string.Format(GameConstDB.Instance.GetConstByKey("TimeInterval"),
               startTime.Month, startTime.Day,
               GlobalFunc.TimeConversion(startTime.Hour), GlobalFunc.TimeConversion(startTime.Minute),
               endTime.Month, endTime.Day,
               GlobalFunc.TimeConversion(endTime.Hour), GlobalFunc.TimeConversion(endTime.Minute)
               );
        }

        ActivityViewData viewData = SingletonVirtualDataBase<ActivityViewDB>.Instance.GetViewDataByTypeViewId(activityId, ActivityViewType.Description);
        if(viewData != null)
        {
            UIActivityDes.text = viewData.Content;
        }
    }
    /// <summary>
    /// 兑换成功
    /// </summary>
    public void ExchangeSuccess()
    {
        // The popup shows a single unit of the exchanged item, matching the count of 1 sent in
        // GetReward.
        List<RewardItem> RewardList = new List<RewardItem>();
        RewardItem newItem = new RewardItem();
        newItem.type = RewardType.Item;
        newItem.value = currentItem.GetItemId;
        newItem.count = 1;
        RewardList.Add(newItem);
        AwardItemController.Show(RewardList, () =>
        {
            
            // The row is refreshed, the item count reread and the lock released only after the
            // popup callback runs, so further exchanges wait until then.
            currentItem.UpdateDisplayPanel();
            UpdateConsume();
            //恢复可兑换状态
            isExchanging = false;
        }, true, 6, false);
    }
    //领取道具
    private void GetReward(Template_SuitExchangeDisplayItem item)
    {
        // Ignores clicks while an earlier request is still waiting for its success popup.
        if (isExchanging) return;
        currentItem = item;
        SelectClothesExchangeReq proto = new SelectClothesExchangeReq();
        proto.SuitId = item.SuitId;
        proto.ItemId = currentItem.GetItemId;
        proto.Count = 1;
        proto.id = activityId;
        NetworkLogic.SendProto(proto, false);
        //禁止点击兑换按钮，等有了回馈再执行下一次兑换
        isExchanging = true;
    }
    //点击成衣
    private void OnSuitClick(SuitItemDisplay item)
    {
        //如果当前没有打开项
        if (OpenItem == null)
        {
            OpenItem = item;
            item.PlayForward();
        }
        //选中当前已打开的
        else if (OpenItem == item)
        {
            OpenItem = null;
            item.PlayReserve();
        }
        //选中其他项
        else
        {
            // Another row is open: it collapses before the clicked row expands, so at most one row
            // is expanded at a time.
            OpenItem.PlayReserve();
            item.PlayForward();
            OpenItem = item;
        }
    }

    //点击下一个
    public void OnNextSuitButtonClick()
    {
        int openId = -1;//表示关闭状态
        int activeId;

        if (suitItemDisplayList.Count > 1)
        {
            // The scroll bar value maps to a row index by truncation: with 5 rows and a value of
            // 0.6, 0.6 × 4 = 2.4 gives row 2.
            activeId = (int)(suitItemScrollBar.value * (suitItemDisplayList.Count - 1));
        }
        else
        {
            activeId = (int)(suitItemScrollBar.value * (suitItemDisplayList.Count));
        }

        //循环找到已打开的物体位置
        for (int i = 0; i < suitItemDisplayList.Count; i++)
        {
            if (OpenItem == suitItemDisplayList[i])
            {
                openId = i;
            }
        }

        //未展开状态
        if (activeId == openId)
        {
            if (activeId + 1 < suitItemDisplayList.Count && suitItemDisplayList[activeId + 1].MoveAction != null)
            {
                suitItemDisplayList[activeId + 1].MoveAction.MoveToBegain();
            }
            else
            {
                suitItemScrollBar.value = 1;
            }
        }
        //展开状态
        else
        {
            if (activeId + 2 < suitItemDisplayList.Count && suitItemDisplayList[activeId + 2].MoveAction != null)
            {
                suitItemDisplayList[activeId + 2].MoveAction.MoveToBegain();
            }
            else
            {
                suitItemScrollBar.value = 1;
            }
        }
    }
    //点击上一个
    public void OnPreSuitButtonClick()
    {
        // Count + 1 marks that no row is expanded, since the loop below assigns only indexes
        // inside the list.
        int openId = suitItemDisplayList.Count + 1;//表示关闭状态
        int activeId;

        if (suitItemDisplayList.Count > 1)
        {
            activeId = (int)(suitItemScrollBar.value * (suitItemDisplayList.Count - 1));
        }
        else
        {
            activeId = (int)(suitItemScrollBar.value * (suitItemDisplayList.Count));
        }


        //循环找到已打开的物体位置
        for (int i = 0; i < suitItemDisplayList.Count; i++)
        {
            if (OpenItem == suitItemDisplayList[i])
            {
                openId = i;
            }
        }

        //未展开状态
        if (activeId + 1 == openId)
        {
            if (activeId - 1 >= 0 && suitItemDisplayList[activeId - 1].MoveAction != null)
            {
                suitItemDisplayList[activeId - 1].MoveAction.MoveToBegain();
            }
            else
            {
                suitItemScrollBar.value = 0;
            }
        }
        //展开状态
        else
        {
            if (activeId - 2 >= 0 && suitItemDisplayList[activeId - 2].MoveAction != null)
            {
                suitItemDisplayList[activeId - 2].MoveAction.MoveToBegain();
            }
            else
            {
                suitItemScrollBar.value = 0;
            }
        }
    }

    public void OnRepositon()
    {
        suitItemTable.Reposition();
        suitItemScrollView.ResetPosition();
        // After the reset, the scroll bar value is nudged by 0.001; the main panel calls this once
        // its show tween finishes.
        suitItemScrollBar.value += 0.001f;
    }
    //根据滚动条位置决定切换按钮显示状态
    public void SetButtonState()
    {
        // Each row takes 1/Count of the bar, e.g. 0.2 for 5 rows: the previous button hides below
        // 0.2 and the next button hides above 0.8. With no rows the float division gives infinity,
        // but the count check then hides both buttons.
        float oneStep = 1 / (float)suitItemDisplayList.Count;

        if (suitItemDisplayList.Count < 3)
        {
            PreBtn.SetActive(false);
            nextBtn.SetActive(false);
        }
        else
        {
            if (suitItemScrollBar.value < oneStep)
            {
                PreBtn.SetActive(false);
            }
            else
            {
                PreBtn.SetActive(true);
            }
            if (suitItemScrollBar.value + oneStep > 1)
            {
                nextBtn.SetActive(false);
            }
            else
            {
                nextBtn.SetActive(true);
            }
        }
    }
}

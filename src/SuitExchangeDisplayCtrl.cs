/*
 * Drives the level fall exchange panel: the description, the count of the collected consumable,
 * and a table of suit exchange rows that expand one at a time. The rank button sends a leaderboard
 * request; its response reaches the activity controller, which calls ShowRankPanel to tween this
 * panel out and run the callback that opens the rank list. Claiming a row sends a reward request
 * and remembers the row. A matching success then requests fresh activity details, shows an award
 * popup, and refreshes the row and the count. The previous and next buttons estimate the visible
 * row from the scrollbar and spring a neighbouring row into view.
 */
using System.Collections.Generic;
using System;
using Protocols;
using UnityEngine;

public class SuitExchangeDisplayCtrl : NetworkBehaviour
{

    #region Serialize
    public UILabel collectionItem;
    [SerializeField]
    private UILabel PanelDes;
    [SerializeField]
    private UILabel CollectionItemsNumLab;
    [SerializeField]
    private UIScrollBar suitItemScrollBar;
    [SerializeField]
    private UIScrollView suitItemScrollView;
    [SerializeField]
    private UITable suitItemTable;
    [SerializeField]
    private SuitItemDisplay suitItemDisplay;
    #endregion


    private List<SuitItemDisplay> suitItemDisplayList = new List<SuitItemDisplay>();
    /// <summary>
    /// Built on the first InitTable and reused, with suitItemDisplayList as its pool of rows.
    /// </summary>
    private TableShowInfo<SuitItemDisplay,SuitExchangeData> suiyItemDisplayTableInfo;

    /// <summary>
    /// Set by InitSuitExchangeDisplay and run by ShowRankPanel once the panel has tweened out.
    /// </summary>
    private Action action;

    /// <summary>
    /// Passed as the tween-out callback when the close button is clicked.
    /// </summary>
    private Action hideActivity;

    public Func<Dictionary<int, List<ActivitySuitExchange>>> GetLevelFullGoodsInfo;

    /// <summary>
    /// The currently expanded row, or null. OnSuitClick keeps at most one row open, and the
    /// navigation buttons use its index.
    /// </summary>
    private SuitItemDisplay OpenItem;

    /// <summary>
    /// Set by GetReward; a reward response is acted on only when it echoes this item's id.
    /// </summary>
    private Template_SuitExchangeDisplayItem CurrentItem;

    [SerializeField]
    private GameObject nextBtn;

    [SerializeField]
    private GameObject PreBtn;

    [SerializeField]
    private UISprite toolsIcon;

    public int ActivityId;

    public override void OnEnableEx()
    {
        base.OnEnableEx();
        // Registered on each enable, after the base class has run.
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_PUTREWARD_RSP, OnActivityPutReward);
    }


    public void InitSuitExchangeDisplay(Action action,Action hideActivity,int activityId)
    {
        this.action = action;
        this.hideActivity = hideActivity;
        // View id 1 of this activity supplies the panel description.
        ActivityViewData viewData = SingletonVirtualDataBase<ActivityViewDB>.Instance.GetViewDataByTypeViewId(activityId, 1);
        if (viewData != null)
        {
            PanelDes.text = viewData.Content;
        }
        InitCollectionNum();
        InitTable();
        // OnRepositon runs once the tween-in finishes, so the layout is measured at its final
        // state.
        TweenControlTips.ShowTweenControl(this.gameObject,OnRepositon);
    }

    void OnRepositon()
    {
        suitItemTable.Reposition();
        suitItemScrollView.ResetPosition();
        suitItemScrollBar.value += 0.001f;
    }

    void InitTable()
    {
        // Without the goods delegate the table is not built, because every row's init callback
        // calls it.
        if (GetLevelFullGoodsInfo == null) return;


        List<SuitExchangeData> tableInfoList = ActivitySuitExchangeDB.Instance.GetExchangeDatasByType(ActivityType.LevelFallExchange);

        // The header icon and label come from the consume item of the first entry.
        if (tableInfoList.Count > 0 && toolsIcon)
        {
            ItemData data = ItemDB.Instance.GetItemById(tableInfoList[0].ConsumeItemId);
            if (data != null)
            {
                if(collectionItem)
                {
                    // Uses the configured prefix when it exists and otherwise a built-in literal,
                    // followed by the item name and a colon.
                    collectionItem.text = (GameConstDB.Instance.GetConstByKey("LevelFallTool") == null ? "已收集" : GameConstDB.Instance.GetConstByKey("LevelFallTool")) + data.name + ":";
                }
                UIAtlas atlas = AtlasHolder.GetAtlas(data.atlasName);
                if (atlas != null)
                {
                    toolsIcon.atlas = atlas;
                    toolsIcon.spriteName = data.icoName;
                }
                else
                {
                    Logger.LogError("[LevelFall] Load atlas failed the name is " + data.atlasName);
                }
            }
        }

        if (suiyItemDisplayTableInfo == null)
        {
            suiyItemDisplayTableInfo = new TableShowInfo<SuitItemDisplay, SuitExchangeData>(suitItemDisplay, suitItemTable, suitItemDisplayList);
            suiyItemDisplayTableInfo.InitCallback = delegate(SuitItemDisplay ctrl, SuitExchangeData data)
            {
                // Each row gets the current goods dictionary, OnSuitClick to toggle its expansion,
                // and GetReward to claim it.
                ctrl.InitSuitItem(data, GetLevelFullGoodsInfo(), OnSuitClick,GetReward);
                ctrl.gameObject.SetActive(true);
            };
        }
        if (tableInfoList != null)
        {
            UI_CommonLogic.ShowScrollTable(suiyItemDisplayTableInfo, tableInfoList);
        }


        suitItemTable.Reposition();
        suitItemScrollView.ResetPosition();

        // With fewer than three rows, both navigation buttons are hidden; SetButtonState uses the
        // same threshold.
        if (suitItemDisplayList.Count < 3)
        {

            PreBtn.SetActive(false);
            nextBtn.SetActive(false);
        }
    }

    void InitCollectionNum()
    {
        if (ActivitySuitExchangeDB.Instance != null)
        {
            int consumeItemId = ActivitySuitExchangeDB.Instance.GetConsumeItemIdByType(ActivityType.LevelFallExchange);
            // The count comes from the player's package, and a missing item shows 0.
            Item item = GameMainController.Instance.GetPackageNetData.GetItemById(consumeItemId);
            int Num = 0;
            if (item != null)
            {
                Num = item.Count;
            }
            if (CollectionItemsNumLab)
            {
                CollectionItemsNumLab.text = Num.ToString();
            }
        }
    }


    public void OnRankButtonClick()
    {
        NetworkLogic.SendProto(new LevelFallLeaderboardReq(),false);
    }


    public void ShowRankPanel()
    {
        TweenControlTips.HideTweenControl(this.gameObject, delegate
        {
            action();
            this.gameObject.SetActive(false);
        });
    }


    public void OnGoToPassLevelClick()
    {
        SceneManager.Instance.ShowScene(GameScene.Map);
    }



    public void OnHidePanlClick()
    {
        TweenControlTips.HideTweenControl(this.gameObject,hideActivity);
    }


    #region 滑动效果

    public void OnNextSuitButtonClick()
    {
        int OpenIndex = -1;
        int ITNum;
        if (suitItemDisplayList.Count > 1)
        {
            // Estimates the row at the scrollbar position by truncating value × (count−1). With 5
            // rows and a value of 0.6 this gives 2.4, so row 2. A single row uses the count
            // instead.
            ITNum = (int)(suitItemScrollBar.value * (suitItemDisplayList.Count - 1));
        }
        else
        {
            ITNum = (int) (suitItemScrollBar.value * suitItemDisplayList.Count);
        }
        for (int i = 0; i < suitItemDisplayList.Count; i++)
        {
            if (OpenItem == suitItemDisplayList[i])
            {
                OpenIndex = i;
            }
        }

        // If the estimated row is the open one, the next row is ITNum+1; otherwise the code jumps
        // to ITNum+2. With 5 rows, ITNum 2 and row 4 open, the test fails and row 4 is moved in.
        // When there is no such row or it has no MoveAction, the scrollbar jumps to the end.
        if (ITNum == OpenIndex)
        {
            if (ITNum + 1 < suitItemDisplayList.Count && suitItemDisplayList[ITNum + 1].MoveAction != null)
            {
                suitItemDisplayList[ITNum + 1].MoveAction.MoveToBegain();
            }
            else
            {
                suitItemScrollBar.value = 1f;
            }
        }
        else
        {
            if (ITNum + 2 < suitItemDisplayList.Count && suitItemDisplayList[ITNum + 2].MoveAction != null)
            {
                suitItemDisplayList[ITNum + 2].MoveAction.MoveToBegain();
            }
            else
            {
                suitItemScrollBar.value = 1f;
            }
        }
    }

    public void OnPreSuitButtonClick()
    {
        // Starts past the last index, so that when nothing is open the check below usually fails
        // and the code steps back two rows.
        int OpenIndex = suitItemDisplayList.Count + 1;
        int ITNum;
        if (suitItemDisplayList.Count > 1)
        {
            ITNum = (int)(suitItemScrollBar.value * (suitItemDisplayList.Count - 1));
        }
        else
        {
            ITNum = (int)(suitItemScrollBar.value * suitItemDisplayList.Count);
        }
        for (int i = 0; i < suitItemDisplayList.Count; i++)
        {
            if (OpenItem == suitItemDisplayList[i])
            {
                OpenIndex = i;
            }
        }

        // Mirrors the next button: if the row after the estimate is open, it steps back one row,
        // otherwise two. When the target is below 0 or has no MoveAction, the scrollbar jumps to
        // the start.
        if (ITNum + 1 == OpenIndex)
        {
            if (ITNum - 1 >= 0 && suitItemDisplayList[ITNum - 1].MoveAction != null)
            {
                suitItemDisplayList[ITNum - 1].MoveAction.MoveToBegain();
            }
            else
            {
                suitItemScrollBar.value = 0f;
            }
        }
        else
        {
            if (ITNum - 2 >= 0 && suitItemDisplayList[ITNum - 2].MoveAction != null)
            {
                suitItemDisplayList[ITNum - 2].MoveAction.MoveToBegain();
            }
            else
            {
                suitItemScrollBar.value = 0f;
            }
        }
    }

    void OnSuitClick(SuitItemDisplay item)
    {
        // Opens the row when none is open, closes it if it was already open, and otherwise closes
        // the old row before opening the clicked one.
        if (OpenItem == null)
        {
            OpenItem = item;
            item.PlayForward();
        }
        else if (OpenItem == item)
        {
            OpenItem = null;
            item.PlayReserve();
        }
        else
        {
            OpenItem.PlayReserve();
            item.PlayForward();
            OpenItem = item;
        }
    }
    #endregion

    void GetReward(Template_SuitExchangeDisplayItem item)
    {
        CurrentItem = item;
        var req = new ActivityPutRewardReq();
        req.id = ActivityId;
        // The request's index carries the template's item id, and the response echoes it back for
        // matching.
        req.index = CurrentItem.GetItemId;
        NetworkLogic.SendProto(req,false);
        
    }

    void OnActivityPutReward(Protocol proto)
    {
        ActivityPutRewardRsp t = proto.GetBody() as ActivityPutRewardRsp;
        if (t != null && t.error == ErrorCode.Success)
        {
            if (t.req.index == CurrentItem.GetItemId)
            {
                // Requests fresh activity details so the exchange state reflects the claim.
                var req = new ActivityDetailReq();
                req.id = ActivityId;
                NetworkLogic.SendProto(req,false);
                List<RewardItem> toolRewardItems = new List<RewardItem>();
                var toolRewardItem = new RewardItem();
                toolRewardItem.type = RewardType.Item;
                // The popup shows one unit of the claimed item id.
                toolRewardItem.value = t.req.index;
                toolRewardItem.count = 1;
                toolRewardItems.Add(toolRewardItem);
                AwardItemController.Show(toolRewardItems, delegate
                {
                    // Runs after the popup closes: the claimed row is redrawn and the collected
                    // count is read from the package again.
                    CurrentItem.UpdateDisplayPanel();
                    InitCollectionNum();
                }, true,6,false);
            }
            
        }
    }

    public void SetButtonState()
    {
        // The scrollbar fraction per row: 4 rows give 0.25, so the previous button hides below
        // 0.25 and the next button hides above 0.75. With zero rows the value is infinity, but the
        // count check below then hides both buttons.
        float one = 1.0f/suitItemDisplayList.Count;
        if (suitItemDisplayList.Count < 3)
        {
            PreBtn.SetActive(false);
            nextBtn.SetActive(false);
        }
        else
        {
            if(suitItemScrollBar.value < one)
            {
                PreBtn.SetActive(false);
            }
            else
            {
                PreBtn.SetActive(true);
            }
            if(suitItemScrollBar.value + one > 1f)
            {
                nextBtn.SetActive(false);
            }
            else
            {
                nextBtn.SetActive(true);
            }
        }
    }

}//end class

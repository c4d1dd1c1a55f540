/*
 * Shows one entry of a quick-pass result list: a times title, experience and gold labels, and a
 * scrolling grid of reward items. It then plays a chain of scale tweens for that entry.
 * InitQuickPlayData stores the data and fills the labels and grid. PlayAnim later resets the
 * tweens, links them so that each one's finish starts the next, and starts the title tween. The
 * chain ends by calling PlayFinishedHandler, either directly or, for the entry flagged as last,
 * after the extra finishedAnim tween. cachedItems is shared with the grid helper and is the list
 * that BagItemUpdate forwards to.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// 临时用于地图的快捷通关显示获得的通关奖励物品信息项
/// </summary>
public class ScenarioQuickFinishedItem : MonoBehaviour
{
    public UILabel timesLab;//次数标题
    public UILabel expsLab;//经验标签
    public UILabel goldLab;//金币标签
    [SerializeField]
    private UIGrid getItemGrid;
    [SerializeField]
    private UIScrollView getItemScrollView;

    [SerializeField]
    private UI_MapItem getItemPrefab;//物品预设
    /// <summary>
    /// Created on the first InitPage and reused after that, so repeated InitQuickPlayData calls
    /// refill the same grid and the same cachedItems list.
    /// </summary>
    private GridShowInfo<UI_MapItem, MapAwardItemData> getItemGridInfo;

    //------------动画Tween信息-------------------------
    public TweenScale titleTweenAnim;//标题的动画
    public TweenScale tokenTweenAnim;//金币经验标签的动画
    public TweenScale itemsTweenAnim;//物品显示动画状态
    public TweenScale finishedAnim;//结束动画
    //--------------------------------------------------

    private List<UI_MapItem> cachedItems = new List<UI_MapItem>();

    private LevelQuickPlayData curPassData;//当前的数据

    public LevelQuickPlayData InitData
    {
        get
        {
            return curPassData;
        }
    }


    /// <summary>
    /// Both flags are set during InitQuickPlayData and read by SetFinishedAnimAction to choose
    /// which tweens join the chain.
    /// </summary>
    private bool isHaveToken;//是否有金币经验
    private bool isHaveItem;//是否有物品

    /// <summary>
    /// 初始化次数标题
    /// </summary>
    /// <param name="titleFormat"></param>
    public void InitTimesTitleLab(string titleFormat)
    {
        timesLab.text = titleFormat;
    }

    public System.Action PlayFinishedHandler;//播放该项完结之后出发的回调

    private bool isLastFactor;//是否是最后一个数据

    /// <summary>
    /// 初始化快捷显示数据
    /// </summary>
    public void InitQuickPlayData(LevelQuickPlayData passData)
    {
        gameObject.SetActive(true);
        curPassData = passData;
        // The last-entry flag must be known before InitFinishedAnim runs below.
        isLastFactor = passData != null ? passData.IsLast : false;
        List<MapAwardItemData> awardItems = passData.AwardList;
        // InitPage must run before GenRewardItems, which hands getItemGridInfo to the grid helper.
        InitPage();
        InitFinishedAnim();
        GenTokensInfo(passData.ExpValue, passData.TokenValue);
        GenRewardItems(awardItems);
    }

    /// <summary>
    /// 初始化界面上的网格布局信息
    /// </summary>
    private void InitPage()
    {
        if (getItemGridInfo == null)
        {
            getItemGridInfo = new GridShowInfo<UI_MapItem, MapAwardItemData>(getItemPrefab, getItemGrid, cachedItems);
            getItemGridInfo.ScrollView = getItemScrollView;
            getItemGridInfo.InitCallback = (ctrl, data) =>
            {
                ctrl.InitItemInfo(data);
            };
        }
    }

    /// <summary>
    /// 物品更新时通知该项
    /// </summary>
    public void BagItemUpdate(EventBagItemUpdateInfo info)
    {
        for (int i = 0; i < cachedItems.Count; i++)
        {
            cachedItems[i].OnBagItemUpdate(info);
        }
    }

    /// <summary>
    /// 初始化结束动画的委托
    /// </summary>
    private void InitFinishedAnim()
    {
        // For the last entry the finish tween gets ContinuePlay as its callback, so the chain
        // reaches PlayFinishedHandler only after finishedAnim completes. Its value is also set to
        // the tween's end value, while other entries reset it to the start.
        if (isLastFactor)
        {
            finishedAnim.SetOnFinished(ContinuePlay);
            finishedAnim.value = finishedAnim.to;
        }
        else
        {
            finishedAnim.ResetToBeginning();
        }

    }

    /// <summary>
    /// 设置物品和金币经验
    /// </summary>
    private void GenTokensInfo(int expValue, int goldValue)
    {
        isHaveToken = expValue != 0 || goldValue != 0;
        isHaveToken = false;
        expsLab.text = expValue.ToString();
        goldLab.text = goldValue.ToString();
    }

    /// <summary>
    /// 显示物品
    /// </summary>
    /// <param name="items"></param>
    private void GenRewardItems(List<MapAwardItemData> items)
    {
        isHaveItem = items != null && items.Count > 0;
        isHaveItem = true;
        UI_CommonLogic.ShowScrollGrid<UI_MapItem, MapAwardItemData>(getItemGridInfo, items);//显示物品预设
    }

    /// <summary>
    /// 播放该项的动画
    /// </summary>
    public void PlayAnim()
    {
        gameObject.SetActive(true);
        // Resetting first lets the same entry replay from the start when PlayAnim is called again.
        RevertPlayAnim();
        SetFinishedAnimAction();//设置动画之间的委托调用
        PlayNormalAnim();//播放默认动画
    }

    /// <summary>
    /// 将该项的动画状态，时间等恢复
    /// </summary>
    private void RevertPlayAnim()
    {
        titleTweenAnim.ResetToBeginning();
        tokenTweenAnim.ResetToBeginning();
        itemsTweenAnim.ResetToBeginning();
        finishedAnim.ResetToBeginning();
    }

    /// <summary>
    /// 设置动画之间的回调
    /// </summary>
    private void SetFinishedAnimAction()
    {
        // Each branch links the tweens in the order title, gold/experience, items, and skips any
        // part whose flag is false. The final link is ContinuePlay, or finishedAnim.PlayForward
        // for the last entry. Example: with gold but no items on an entry that is not last, the
        // chain is title, then token tween, then ContinuePlay.
        if (isHaveToken)//有奖励
        {
            titleTweenAnim.SetOnFinished(tokenTweenAnim.PlayForward);
            if (isHaveItem)//有物品
            {
                tokenTweenAnim.SetOnFinished(itemsTweenAnim.PlayForward);
                if (!isLastFactor)
                {
                    itemsTweenAnim.SetOnFinished(ContinuePlay);
                }
                else
                {
                    itemsTweenAnim.SetOnFinished(finishedAnim.PlayForward);
                }
            }
            else
            {
                if (!isLastFactor)
                {
                    tokenTweenAnim.SetOnFinished(ContinuePlay);
                }
                else
                {
                    tokenTweenAnim.SetOnFinished(finishedAnim.PlayForward);
                }
            }
        }
        else
        {
            if (isHaveItem)//无经验金币
            {
                titleTweenAnim.SetOnFinished(itemsTweenAnim.PlayForward);
                if (!isLastFactor)
                {
                    itemsTweenAnim.SetOnFinished(ContinuePlay);
                }
                else
                {
                    itemsTweenAnim.SetOnFinished(finishedAnim.PlayForward);
                }
            }
            else
            {
                if (!isLastFactor)
                {
                    titleTweenAnim.SetOnFinished(ContinuePlay);
                }
                else
                {
                    titleTweenAnim.SetOnFinished(finishedAnim.PlayForward);
                }
            }
        }


    }

    /// <summary>
    /// 播放正常动画
    /// </summary>
    private void PlayNormalAnim()
    {
        // Only the first tween is started here; the rest follow from the callbacks set in
        // SetFinishedAnimAction, so that method must run first.
        titleTweenAnim.PlayForward();
    }

    private void ContinuePlay()
    {
        // Hands control back to the owner, which assigns this handler so it can move on to the
        // next entry.
        GlobalFunc.InvokeCallback(PlayFinishedHandler);
    }

}

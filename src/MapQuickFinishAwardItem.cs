/*
 * Shows one quick-pass result: a grid of token rewards and a scrollable grid of item rewards, each
 * reused through a GridShowInfo. It then plays scale tweens in a chain (title, then tokens, then
 * items, skipping empty sections) and raises PlayFinishedHandler at the end. InitQuickPlayData
 * must run before PlayAnim, because the token, item and last-entry flags it sets decide how the
 * chain is linked. For the last entry, a finished tween is added at the end and raises the handler
 * when it completes.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class MapQuickFinishAwardItem : MonoBehaviour
{
    public UILabel timesLab;
    public UIGrid rewadGrid;
    public UISociatyAwardItem itemPrefab;
    private GridShowInfo<UISociatyAwardItem, RewardItem> awardGridShowInfo;
    private List<UISociatyAwardItem> cachedAwardItems;

    [SerializeField]
    private UIGrid getItemGrid;
    [SerializeField]
    private UIScrollView getItemScrollView;
    [SerializeField]
    private UI_CommonDisplayItem getItemPrefab;
    private GridShowInfo<UI_CommonDisplayItem, RewardItem> getItemGridInfo;
    private List<UI_CommonDisplayItem> cachedItems = new List<UI_CommonDisplayItem>();

    public TweenScale titleTweenAnim;
    public TweenScale tokenTweenAnim;
    public TweenScale itemsTweenAnim;
    public TweenScale finishedAnim;
    private MapQuickPassData curPassData;
    private bool isHaveToken;
    private bool isHaveItem;

    public System.Action PlayFinishedHandler;
    private bool isLastFactor;

    public MapQuickPassData InitData
    {
        get
        {
            return curPassData;
        }
    }

    public void InitTimesTitleLab(string titleFormat)
    {
        timesLab.text = titleFormat;
    }

    public void InitQuickPlayData(MapQuickPassData passData)
    {
        gameObject.SetActive(true);
        curPassData = passData;
        isLastFactor = passData.IsLast;
        
        // Both lists are read before the grids are set up, then passed on once the grids exist.
        var tokensRewardArray = passData.GetTokens;
        var itemsRewardArray = passData.GetItems;
        
        InitAwardGrid();
        InitPage();
        InitFinishedAnim();

        GenTokensInfo(tokensRewardArray);
        GenRewardItems(itemsRewardArray);
    }

    /// <summary>
    /// The grid helper is created once and kept across calls, so later data reuses the same grid
    /// and item cache.
    /// </summary>
    private void InitAwardGrid()
    {
        if (awardGridShowInfo == null)
        {
            awardGridShowInfo = new GridShowInfo<UISociatyAwardItem, RewardItem>(itemPrefab, rewadGrid, cachedAwardItems);
            awardGridShowInfo.InitCallback = (item, info) => item.InitInfo(info);
        }
    }

    private void InitPage()
    {
        if (getItemGridInfo == null)
        {
            getItemGridInfo = new GridShowInfo<UI_CommonDisplayItem, RewardItem>(getItemPrefab, getItemGrid, cachedItems);
            getItemGridInfo.ScrollView = getItemScrollView;
            getItemGridInfo.InitCallback = (ctrl, data) => ctrl.InitItem(data);
        }
    }

    private void InitFinishedAnim()
    {
        // For the last entry, the finished tween is given the handler and jumped to its end value;
        // PlayAnim later rewinds it and plays it as the final link.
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

    private void GenTokensInfo(List<RewardItem> rewardDatas)
    {
        // Sets the flag that decides whether the token tween joins the chain; a null or empty list
        // counts as no tokens.
        isHaveToken = rewardDatas != null && rewardDatas.Count > 0;
        UI_CommonLogic.ShowScrollGrid(awardGridShowInfo, rewardDatas);
    }

    private void GenRewardItems(List<RewardItem> items)
    {
        isHaveItem = items != null && items.Count > 0;
        UI_CommonLogic.ShowScrollGrid(getItemGridInfo, items);
    }

    public void PlayAnim()
    {
        gameObject.SetActive(true);
        // All four tweens go back to their start before the links are set, so replaying begins
        // from the title again.
        RevertPlayAnim();
        SetFinishedAnimAction();
        PlayNormalAnim();
    }

    private void RevertPlayAnim()
    {
        titleTweenAnim.ResetToBeginning();
        tokenTweenAnim.ResetToBeginning();
        itemsTweenAnim.ResetToBeginning();
        finishedAnim.ResetToBeginning();
    }

    /// <summary>
    /// Each tween's finish callback starts the next section that has content. After the last
    /// section comes the handler, or the finished tween for the last entry. Example: tokens
    /// present, no items, last entry gives title, then token, then finished, then the handler.
    /// </summary>
    private void SetFinishedAnimAction()
    {
        if (isHaveToken)
        {
            titleTweenAnim.SetOnFinished(tokenTweenAnim.PlayForward);
            if (isHaveItem)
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
            else if (!isLastFactor)
            {
                tokenTweenAnim.SetOnFinished(ContinuePlay);
            }
            else
            {
                tokenTweenAnim.SetOnFinished(finishedAnim.PlayForward);
            }
        }
        else if (isHaveItem)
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
        else if (!isLastFactor)
        {
            titleTweenAnim.SetOnFinished(ContinuePlay);
        }
        else
        {
            titleTweenAnim.SetOnFinished(finishedAnim.PlayForward);
        }
    }

    private void PlayNormalAnim()
    {
        // Only the title is started here; the links set above drive the rest.
        titleTweenAnim.PlayForward();
    }

    private void ContinuePlay()
    {
        // GlobalFunc.InvokeCallback is passed the handler, so a caller that never assigned one is
        // still called this way.
        GlobalFunc.InvokeCallback(PlayFinishedHandler);
    }
}

/*
 * Shows a scrolling list of suit ids for exchange, along with the player's three token counts.
 * ShowChapterAwardView plays the show tween, builds the wrap list once, refreshes the token labels
 * from the main actor's attributes and fills the list. Each item receives ItemClickHandler when it
 * is filled. Hiding runs the tween and then the given callback, which OnHideClick passes as null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UISociatyMapExchangeView : MonoBehaviour
{
    public UILabel DesLab;
    public UILabel FistTypeToken, SecondTypeToken, ThirdTypeToken;
    public UIScrollView scrollView;
    public UIWrapContent wrapContent;
    public Transform nullTransform;
    public int loopCount;
    private WrapShowItemsInfo<UISociatyMapChapterAwardItem, int> wrapGrids;
    public UISociatyMapChapterAwardItem itemPrefab;
    private List<UISociatyMapChapterAwardItem> cachedItems = new List<UISociatyMapChapterAwardItem>();
    public Action<int> ItemClickHandler;

    private void Init()
    {
        if (wrapGrids == null)
        {
            wrapGrids = new WrapShowItemsInfo<UISociatyMapChapterAwardItem,int>(itemPrefab, loopCount, wrapContent, nullTransform,cachedItems);
            wrapGrids.InitCallback = (item, data) =>
            {
                // ItemClickHandler is read when each item is filled, so it needs to be assigned
                // before ShowChapterAwardView.
                item.InitInfo(data);
                item.RegClickAction(ItemClickHandler);
            };
        }
    }

    private void UpdateTokenInfo()
    {
        PlayerAttribute attr = GameMainController.Instance.MainActorAttr;
        FistTypeToken.text = attr.SunStone.ToString();
        SecondTypeToken.text = attr.MoonStone.ToString();
        ThirdTypeToken.text = attr.StarStone.ToString();
    }


    public void ShowChapterAwardView(List<int> suits)
    {
        ReshowPage();
        Init();
        UpdateTokenInfo();
        UI_CommonLogic.ShowWrapItems(wrapGrids, suits, false);
        // Returns the scroll to its start after refilling.
        scrollView.ResetPosition();
    }

    public void ReshowPage()
    {
        TweenControlTips.ShowTweenControl(gameObject);
    }

    public void HideMapExchangeView(Action callback)
    {
        TweenControlTips.HideTweenControl(gameObject, () =>
        {
           GlobalFunc.InvokeDelegate(callback);
        });
    }


    public void OnHideClick()
    {
        HideMapExchangeView(null);
    }
}

/*
 * Reveals quick-finish reward entries one at a time. ShowQuickPassInfo fills a grid with one item
 * per MapQuickPassData, hides those items, and animates the item whose Times equals nowPlayIndex.
 * Each item reports back through PlayAnim, which springs the panel up one cell and, when the
 * spring finishes, animates the next index. The first OnHideClick switches to fast mode, so the
 * next PlayAnim jumps over all remaining cells, shows every item and marks playback ended. Only
 * after that does a click hide the view and call HideCallHandler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
///<  工会任务一键完成效果界面
public class SociatyMapQuickFinishView : MonoBehaviour 
{
    public UILabel levelNameLab;
    public UIGrid loopGrid;
    public UIScrollView ScrollView;
    private List<MapQuickFinishAwardItem> cachedItems = new List<MapQuickFinishAwardItem>();
    public MapQuickFinishAwardItem itemPrefab;
    private GridShowInfo<MapQuickFinishAwardItem, MapQuickPassData> quickPassGridInfo; 

    public float moveStrength = 8f;
    public float speedStrength = 25f;
    public UIPanel movePanel;
    private bool isPlayEnd;
    private bool isRunSpeed;
    public System.Action HideCallHandler;
    private int nowPlayIndex;
    private int totalCount;

    public void ShowQuickPassInfo(string titleName, List<MapQuickPassData> passResult)
    {
        TweenControlTips.ShowTweenControl(gameObject, () =>
        {
            SpringPanel.Begin(movePanel.gameObject, Vector3.zero, 80f);
        });
        
        // Times values run from 1 upward, so totalCount sits one past the last index; for example,
        // 3 entries give totalCount 4 and play indices 1 to 3.
        totalCount = passResult.Count + 1;
        nowPlayIndex = 1;
        levelNameLab.text = titleName;
        InitGrid();
        ShowGrid(passResult);
        Revert();
        SetDisplayItemState(false);
        PlayItemAnimByIndex();
    }

    /// <summary>
    /// wrap content initialize
    /// </summary>
    public void InitGrid()
    {
        if (quickPassGridInfo == null)
        {
            quickPassGridInfo = new GridShowInfo<MapQuickFinishAwardItem, MapQuickPassData>(itemPrefab, loopGrid, ScrollView,null);
            quickPassGridInfo.CachedItemCtrls = cachedItems;
            // Each item's finish callback is set to PlayAnim, which chains the playback from one
            // item to the next.
            quickPassGridInfo.InitCallback = (item, data) =>
            {
                item.InitQuickPlayData(data);
                item.InitTimesTitleLab(string.Format(GameConstDB.Instance.GetConstByKey("QuickPassTemTimes"),GlobalFunc.GetChinesNumber(data.Times)));
                item.PlayFinishedHandler = PlayAnim;
            };
        }
    }

    private void ShowGrid(List<MapQuickPassData> passResult)
    {
        UI_CommonLogic.ShowScrollGrid(quickPassGridInfo, passResult);
    }
    /// <summary>
    /// 恢复动画播放标记
    /// </summary>
    private void Revert()
    {
        isPlayEnd = false;
        isRunSpeed = false;
    } 

    /// <summary>
    /// 根据播放动画是否有特殊显示
    /// </summary>
    /// <param name="isshow"></param>
    private void SetDisplayItemState(bool isshow)
    {
        foreach (var item in cachedItems)
        {
            // Only items with Times below totalCount are toggled; with 3 entries that means Times
            // 1 to 3.
            if(item.InitData.Times<totalCount)
            item.gameObject.SetActive(isshow);
        }
    }

    private void PlayItemAnimByIndex()
    {
        // Matches the item by its Times value rather than its list position, then moves the index
        // on for the next PlayAnim.
        var target = cachedItems.Find(m => m.InitData.Times == nowPlayIndex);
        if(target!= null)
        target.PlayAnim();
        nowPlayIndex ++;
    }
    private void PlayAnim()
    {
        // Once every index has played, playback is marked finished without any further panel
        // movement.
        if (nowPlayIndex >= totalCount)
        {
            PlayFinished();
            return;
        }
        // Normal mode moves one cell; fast mode moves all remaining cells at once, e.g. totalCount
        // 6, nowPlayIndex 3 and cellHeight 100 give 300.
        float movedelta = !isRunSpeed ? loopGrid.cellHeight : (totalCount - nowPlayIndex) * loopGrid.cellHeight;
        float stength = !isRunSpeed ? moveStrength : speedStrength;
        Vector3 movepos = new Vector3(0, movedelta + movePanel.transform.localPosition.y, 0);
        var sp= SpringPanel.Begin(movePanel.gameObject, movepos, stength);
        // In normal mode the spring's finish starts the next item; in fast mode every item is
        // shown at once and the finish ends playback.
        if (!isRunSpeed)
        {
            sp.onFinished = PlayItemAnimByIndex;
        }
        else
        {
            SetDisplayItemState(true);
            sp.onFinished = PlayFinished;
        }
    }

    private void PlayFinished()
    {
        isPlayEnd = true;
    }
    public void OnHideClick()
    {
        // The first click only requests fast mode; while isPlayEnd is false it returns, so hiding
        // needs another click after playback ends.
        if (!isRunSpeed)
        {
            isRunSpeed = true;
        }
      
        if(isPlayEnd == false)
            return;

        TweenControlTips.HideTweenControl(gameObject, () =>
        {
            GlobalFunc.InvokeCallback(HideCallHandler);
        });
    }
}

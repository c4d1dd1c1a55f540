/*
 * Lists the items of one suit in a grid and shows how many of them the player owns. Init fills the
 * grid from the suit's items, then UpdateCollect writes the owned/total label and asks each item
 * in temporyItems to refresh its own count; the gift bag panel calls UpdateCollect again after
 * bags are opened.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocols;
public class RandomGiftBagSuitCtrl : MonoBehaviour
{
    public UILabel UiCollect;
    private SuitData mSuitData;
    public RandomGiftBagSuitItem itemPrefab;
    public UIGrid itemGrid;

    GridShowInfo<RandomGiftBagSuitItem, ItemData> ItemInfo;
    List<RandomGiftBagSuitItem> temporyItems = new List<RandomGiftBagSuitItem>();
    #region AS_方法

    public void Init(SuitData suitData)
    {
        if(suitData == null)
        {
            return;
        }
        mSuitData = suitData;
        // The prefab serves only as a template and stays hidden.
        itemPrefab.gameObject.SetActive(false);
        ItemInfo = new GridShowInfo<RandomGiftBagSuitItem, ItemData>(itemPrefab, itemGrid,temporyItems);
        ItemInfo.InitCallback = (ctrl, data) =>
            {
                ctrl.Show(data);
            };
        UI_CommonLogic.ShowScrollGrid<RandomGiftBagSuitItem, ItemData>(ItemInfo, suitData.SuitItems);
        itemGrid.Reposition();
        UpdateCollect();
    }

    /// <summary> 更新套装收集 </summary>
    public void UpdateCollect()
    {
        if (UiCollect != null && mSuitData != null)
        {
            UiCollect.SetText(string.Format(
                GameConstDB.Instance.GetConstByKey("GiftSuitCollect"),
                GetSuitCollectPix(), mSuitData.SuitItems.Count));
        }
        if(temporyItems != null)
        {
            for (int i = 0; i < temporyItems.Count; i++)
			{
                temporyItems[i].UpdateCount();
			}
        }
    }
    /// <summary> 获取套装的收集数 </summary>
    private int GetSuitCollectPix()
    {
        if(mSuitData == null)
        {
            return 0;
        }
        int iColloect = 0;
        // Counts the suit items the player owns, e.g. 3 owned out of 5 passes 3 and 5 to the
        // GiftSuitCollect label.
        for (int i = 0; i < mSuitData.SuitItems.Count; i++)
        {
            if (GlobalFunc.OwnItem(mSuitData.SuitItems[i].id))
            {
                iColloect++;
            }
        }
        return iColloect;
    }
    #endregion
}

/*
 * Holds a package entry's title, item grid, item prefab and button. Clicking the button passes 0
 * to the stored callback when one is set, and a grid helper pairs the prefab, the grid and the
 * cached item list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIChargePackageItem : MonoBehaviour
{
    //标题label
    public UILabel titleLabel;
    //道具grid
    public UIGrid itemGrid;
    //道具prefab
    public UI_CommonDisplayItem itemprefab;
    //购买按钮
    public UIButton drawBtn;

    private List<UI_CommonDisplayItem> cachedItems = new List<UI_CommonDisplayItem>();
    private GridShowInfo<UI_CommonDisplayItem, DisplayItemInfo> itemShowInfo;
    
    //进行充值的回调
    private Action<int> clickHander;

    private void _InitGridInfo()
    {
        itemShowInfo = new GridShowInfo<UI_CommonDisplayItem, DisplayItemInfo>(itemprefab, itemGrid, cachedItems);
        itemShowInfo.InitCallback = (ctrl, data) =>
        {
        };
    }

    public void DisplayItem()
    {
        
    }

    public void OnDrawClick()
    {
        if (clickHander != null)
        {
            clickHander(0);
        }
    }
}

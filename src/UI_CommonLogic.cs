using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a data list through a list info: one control per entry (made from the template when the
/// cached ones run out, the rest hidden), each bound by the info's InitCallback, then laid out. The
/// cells of the list shown before leave it (disabled) and those of the new one enter it (enabled), as
/// the cells expect (a mall cell drops the selection when disabled).
/// </summary>
public static class UI_CommonLogic
{
    public static void ShowScrollGrid<TCtrl, TData>(GridShowInfo<TCtrl, TData> info, IList<TData> datas) where TCtrl : MonoBehaviour
    {
        ShowItems(info, info.LayoutGrid.transform, datas);
        info.LayoutGrid.Reposition();
        if (null != info.ScrollView)
        {
            info.ScrollView.ResetPosition();
        }
    }

    public static void ShowScrollTable<TCtrl, TData>(TableShowInfo<TCtrl, TData> info, IList<TData> datas) where TCtrl : MonoBehaviour
    {
        ShowItems(info, info.LayoutTable.transform, datas);
        info.Reposition();
        if (null != info.ScrollView)
        {
            info.ScrollView.ResetPosition();
        }
    }

    public static void ShowBasicListItem<TCtrl, TData>(BasicShowInfo<TCtrl, TData> info, IList<TData> datas) where TCtrl : MonoBehaviour
    {
        ShowItems(info, info.ItemPrefab.transform.parent, datas);
    }

    /// <summary>
    /// isVertical: the wrap runs down (real indexes 0, -1, -2...) rather than right.
    /// isResetPosition: the info's scroll view goes back to the list start.
    /// </summary>
    public static void ShowWrapItems<TCtrl, TData>(WrapShowItemsInfo<TCtrl, TData> info, IList<TData> datas, bool isVertical = true, bool isResetPosition = false) where TCtrl : MonoBehaviour
    {
        info.CurDatas = datas;
        Transform wrapTrans = info.WrapItem.transform;
        int count = Mathf.Min(info.WrapLoopCount, datas.Count);
        info.HideCachedItems(false);
        for (int i = 0; i < count; i++)
        {
            info.GetItemCtrl(i, wrapTrans);
        }
        for (int i = count; i < info.CachedItemCtrls.Count; i++)
        {
            info.CachedItemCtrls[i].transform.parent = info.TemporyTrans;
            info.CachedItemCtrls[i].gameObject.SetActive(false);
        }
        info.WrapItem.minIndex = isVertical ? 1 - datas.Count : 0;
        info.WrapItem.maxIndex = isVertical ? 0 : datas.Count - 1;
        info.WrapItem.onInitializeItem = (go, wrapIndex, realIndex) =>
        {
            int index = Mathf.Abs(realIndex);
            TCtrl ctrl = go.GetComponent<TCtrl>();
            if (null != ctrl && index < info.CurDatas.Count)
            {
                info.Bind(ctrl, info.CurDatas[index]);
            }
        };
        info.WrapItem.SortBasedOnScrollMovement();
        if (isResetPosition && null != info.ScrollView)
        {
            info.ScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// The first Level sprites show ShowSpriteName; the others HideSpriteName, or are hidden when
    /// IsOverfloowHide.
    /// </summary>
    public static void TwoStateSprites(SpriteShowInfo info)
    {
        for (int i = 0; null != info.Sprites && i < info.Sprites.Length; i++)
        {
            UISprite sprite = info.Sprites[i];
            if (null == sprite)
            {
                continue;
            }
            bool isShow = i < info.Level;
            sprite.gameObject.SetActive(isShow || !info.IsOverfloowHide);
            sprite.spriteName = isShow ? info.ShowSpriteName : info.HideSpriteName;
            if (info.MakePixelPerfect)
            {
                sprite.MakePixelPerfect();
            }
        }
    }

    static void ShowItems<TCtrl, TData>(ListShowInfo<TCtrl, TData> info, Transform parent, IList<TData> datas) where TCtrl : MonoBehaviour
    {
        info.HideCachedItems(false);
        for (int i = 0; i < datas.Count; i++)
        {
            info.Bind(info.GetItemCtrl(i, parent), datas[i]);
        }
    }
}

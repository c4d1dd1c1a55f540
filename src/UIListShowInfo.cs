using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list shown from a template: the item controls made so far (reused on the next show) and the
/// callback that binds one control to one data entry. UI_CommonLogic shows the lists.
/// </summary>
[Serializable]
public class ListShowInfo<TCtrl, TData> where TCtrl : MonoBehaviour
{
    public TCtrl ItemPrefab;
    public Action<TCtrl, TData> InitCallback;
    IList<TCtrl> cachedItemCtrls;

    public ListShowInfo(TCtrl itemPrefab, IList<TCtrl> cachedItemCtrls)
    {
        ItemPrefab = itemPrefab;
        CachedItemCtrls = cachedItemCtrls;
    }

    public IList<TCtrl> CachedItemCtrls
    {
        get { return cachedItemCtrls; }
        set { cachedItemCtrls = value ?? new List<TCtrl>(); }
    }

    /// <summary>
    /// The index-th control, made from the template under parent when there are not enough yet.
    /// </summary>
    public TCtrl GetItemCtrl(int index, Transform parent)
    {
        while (CachedItemCtrls.Count <= index)
        {
            GameObject go = NGUITools.AddChild(parent.gameObject, ItemPrefab.gameObject);
            go.name = ItemPrefab.name + "_" + CachedItemCtrls.Count;
            CachedItemCtrls.Add(go.GetComponent<TCtrl>());
        }
        TCtrl ctrl = CachedItemCtrls[index];
        if (ctrl.transform.parent != parent)
        {
            ctrl.transform.parent = parent;
        }
        ctrl.gameObject.SetActive(true);
        return ctrl;
    }

    public void HideCachedItems(bool isDestroy)
    {
        HideCachedItems(0, isDestroy);
    }

    public void HideCachedItems(int fromIndex, bool isDestroy)
    {
        for (int i = CachedItemCtrls.Count - 1; i >= fromIndex; i--)
        {
            if (isDestroy)
            {
                UnityEngine.Object.Destroy(CachedItemCtrls[i].gameObject);
                CachedItemCtrls.RemoveAt(i);
            }
            else
            {
                CachedItemCtrls[i].gameObject.SetActive(false);
            }
        }
    }

    public void Bind(TCtrl ctrl, TData data)
    {
        if (null != InitCallback)
        {
            InitCallback(ctrl, data);
        }
    }
}

/// <summary>
/// One control per entry under a UIGrid.
/// </summary>
[Serializable]
public class GridShowInfo<TCtrl, TData> : ListShowInfo<TCtrl, TData> where TCtrl : MonoBehaviour
{
    public UIGrid LayoutGrid;
    public UIScrollView ScrollView;

    public GridShowInfo(TCtrl itemPrefab, UIGrid layoutGrid, IList<TCtrl> cachedItemCtrls = null)
        : base(itemPrefab, cachedItemCtrls)
    {
        LayoutGrid = layoutGrid;
    }

    public GridShowInfo(TCtrl itemPrefab, UIGrid layoutGrid, UIScrollView scrollView, IList<TCtrl> cachedItemCtrls = null)
        : this(itemPrefab, layoutGrid, cachedItemCtrls)
    {
        ScrollView = scrollView;
    }
}

/// <summary>
/// One control per entry under a UITable (rows of different heights).
/// </summary>
[Serializable]
public class TableShowInfo<TCtrl, TData> : ListShowInfo<TCtrl, TData> where TCtrl : MonoBehaviour
{
    public UITable LayoutTable;
    public UIScrollView ScrollView;

    public TableShowInfo(TCtrl itemPrefab, UITable layoutTable, IList<TCtrl> cachedItemCtrls)
        : base(itemPrefab, cachedItemCtrls)
    {
        LayoutTable = layoutTable;
    }

    public TableShowInfo(TCtrl itemPrefab, UITable layoutTable, UIScrollView scrollView, IList<TCtrl> cachedItemCtrls = null)
        : this(itemPrefab, layoutTable, cachedItemCtrls)
    {
        ScrollView = scrollView;
    }

    public void Reposition()
    {
        LayoutTable.Reposition();
    }
}

/// <summary>
/// Controls placed by the bind callback itself, beside the template.
/// </summary>
[Serializable]
public class BasicShowInfo<TCtrl, TData> : ListShowInfo<TCtrl, TData> where TCtrl : MonoBehaviour
{
    public BasicShowInfo(TCtrl itemPrefab, IList<TCtrl> cachedItemCtrls)
        : base(itemPrefab, cachedItemCtrls)
    {
    }
}

/// <summary>
/// A long list on WrapLoopCount recycled rows of a UIWrapContent; rows beyond the data wait under
/// the temporary parent, out of the wrap.
/// </summary>
[Serializable]
public class WrapShowItemsInfo<TCtrl, TData> : ListShowInfo<TCtrl, TData> where TCtrl : MonoBehaviour
{
    public int WrapLoopCount;
    public UIWrapContent WrapItem;
    public Transform TemporyTrans;
    public UIScrollView ScrollView;
    public IList<TData> CurDatas = new List<TData>();

    public WrapShowItemsInfo(TCtrl itemPrefab, int wrapLoopCount, UIWrapContent wrapItem, Transform temporyTrans, IList<TCtrl> cachedItemCtrls)
        : base(itemPrefab, cachedItemCtrls)
    {
        WrapLoopCount = wrapLoopCount;
        WrapItem = wrapItem;
        TemporyTrans = temporyTrans;
    }
}

/// <summary>
/// A long list on LoopCount recycled cells of a UIWrapGrid.
/// </summary>
[Serializable]
public class UIWrapGridInfo<TCtrl, TData> where TCtrl : MonoBehaviour
{
    public TCtrl ItemPrefab;
    public UIWrapGrid LayoutGrid;
    public int LoopCount;
    public UIScrollView ScrollView;
    public Action<TCtrl, TData> InitCallback;
    List<TCtrl> cachedItemCtrls;

    public UIWrapGridInfo(TCtrl itemPrefab, UIWrapGrid layoutGrid, int loopCount, List<TCtrl> cachedItemCtrls = null)
    {
        ItemPrefab = itemPrefab;
        LayoutGrid = layoutGrid;
        LoopCount = loopCount;
        CachedItemCtrls = cachedItemCtrls;
        InitDatas = new List<TData>();
    }

    public List<TCtrl> CachedItemCtrls
    {
        get { return cachedItemCtrls; }
        set { cachedItemCtrls = value ?? new List<TCtrl>(); }
    }

    public List<TData> InitDatas { get; private set; }

    /// <summary>
    /// Shows the data from the cell at startIndex; showCount is how many cells the view shows. The
    /// cells of the data shown before are disabled, those of the new data enabled.
    /// </summary>
    public void ShowGrid(List<TData> datas, uint startIndex = 0, int showCount = 0)
    {
        InitDatas = datas ?? new List<TData>();
        Transform parent = LayoutGrid.transform;
        int count = Mathf.Min(LoopCount, InitDatas.Count);
        CachedItemCtrls.ForEach(c => c.gameObject.SetActive(false));
        for (int i = 0; i < count; i++)
        {
            if (i >= CachedItemCtrls.Count)
            {
                GameObject go = NGUITools.AddChild(parent.gameObject, ItemPrefab.gameObject);
                go.name = ItemPrefab.name + "_" + i;
                CachedItemCtrls.Add(go.GetComponent<TCtrl>());
            }
            CachedItemCtrls[i].gameObject.SetActive(true);
        }
        LayoutGrid.MinValidRealIdx = 0;
        LayoutGrid.MaxValidRealIdx = InitDatas.Count - 1;
        LayoutGrid.onInitItem = (index, realIdx) =>
        {
            if (index < CachedItemCtrls.Count && realIdx >= 0 && realIdx < InitDatas.Count && null != InitCallback)
            {
                InitCallback(CachedItemCtrls[index], InitDatas[realIdx]);
            }
        };
        LayoutGrid.Reposition();
        LayoutGrid.WrapContent();
        if (startIndex > 0)
        {
            TopAt(startIndex, showCount);
        }
    }

    /// <summary>
    /// Scrolls so that the cell at index is the first shown, as far as showCount cells still fill
    /// the view.
    /// </summary>
    public void TopAt(uint index, int showCount)
    {
        int maxTop = Mathf.Max(0, InitDatas.Count - showCount);
        if (null == ScrollView || maxTop == 0)
        {
            return;
        }
        float amount = Mathf.Min((int)index, maxTop) / (float)maxTop;
        if (ScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            ScrollView.SetDragAmount(amount, 0f, true);
        }
        else
        {
            ScrollView.SetDragAmount(0f, amount, true);
        }
        LayoutGrid.WrapContent();
    }
}

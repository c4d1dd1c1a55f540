/*
 * A scrollable NGUI grid that recycles a fixed set of child transforms and maps each one to a data
 * index. Reposition collects the children and lays them out. Init routes the panel's clip-move
 * event to WrapContent. As the view scrolls, WrapContent shifts any child that has drifted too far
 * from the panel center by one full block length. GetRealIdx turns the new position into an index,
 * and UpdateItem passes that index to onInitItem. CenterOnCell reverses this mapping through
 * GetCellPos. Init has to run first, since it sets mTrans, mScroll and the scroll axis.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 支持循环的Grid
/// </summary>
public class UIWrapGrid : UIGrid
{
    /// <summary>
    /// 可以为负数，负数的下标需要保证数组有效即可。
    /// </summary>
    public int MaxValidRealIdx = 0;

    /// <summary>
    /// 目前不支持再小于此下标，主要是为了配合居中功能。
    /// </summary>
    public int MinValidRealIdx = 0;

    /// <summary>
    /// 此脚本是处理居中逻辑的，可以手动调用CenterOnCell方法。
    /// </summary>
    public UIShowTarget ShowTargetCtrl = null;

    /// <summary>
    /// OnInit
    /// </summary>
    public Action<int,int> onInitItem;

    Transform mTrans;
    UIScrollView mScroll;
    bool mHorizontal = false;
    
    /// <summary>
    /// The recycled children, in the order WrapContent walks them; the list position is the index
    /// passed to onInitItem.
    /// </summary>
    List<Transform> mChildren = new List<Transform>();

    protected override void Init()
    {
        base.Init();
        // Cell sizes are floored to whole units (100.7 becomes 100), so GetCellPos and GetRealIdx
        // use the same spacing.
        cellWidth = Mathf.Floor(cellWidth);
        cellHeight = Mathf.Floor(cellHeight);

        mTrans = transform;
        if (null != mPanel)
        {
            // Plain assignment replaces any earlier onClipMove handler, so every clip move of the
            // panel runs WrapContent.
            mPanel.onClipMove = new UIPanel.OnClippingMoved(OnMove);
            mScroll = mPanel.GetComponent<UIScrollView>();
        }

        if(mScroll != null)
        {
            // With no scroll view, mHorizontal stays false and wrapping runs along the y axis.
            mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
        }
    }

    /// <summary>
    /// Wrap the content.
    /// </summary>
    public void WrapContent()
    {
        float cellSize = mHorizontal ? cellWidth : cellHeight;
        int index = mHorizontal ? 0 : 1; // 0x/1y
        int pecLineCount = maxPerLine > 0 ? maxPerLine : 1;
        Vector3[] corners = GetPanelCorners();
        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);

        float extents = mHorizontal ? corners[0][index] - corners[1][index] : corners[0][index] - corners[2][index];
        // 这个参数“0.5f”不能直接改为”1f“，否则目前不能返回单格
        float min = Mathf.Max(Mathf.Abs(extents * 0.5f), (mChildren.Count % pecLineCount != 0 ? mChildren.Count / pecLineCount + 1 : mChildren.Count / pecLineCount) * 0.5f * cellSize);
        bool wrap = true;
        float sizeW = min * 2;

        for (int i = 0, imax = mChildren.Count; i < imax; i++)
        {
            child = mChildren[i];
            Vector3 localPos = child.localPosition;
            float diff = localPos[index] - center[index];
            Vector3 offset = child.localPosition;
            int wrappedLines = 0;
            // A child more than min behind the center jumps forward one block; one more than min
            // ahead jumps back.
            if (diff < -min)
            {
                wrappedLines = 1;
            }
            else if (diff > min)
            {
                wrappedLines = -1;
            }

            offset[index] += sizeW * wrappedLines;
            int idx = GetRealIdx(offset);
            // The move is applied only if the new index lies within [MinValidRealIdx,
            // MaxValidRealIdx]. Otherwise the child stays put and wrap turns false, so the scroll
            // view goes back to restricting within the panel.
            if (idx >= MinValidRealIdx && idx <= MaxValidRealIdx)
            {
                child.localPosition = offset;
                UpdateItem(child, i, idx);
            }
            else
            {
                wrap = false;
            }
        }

        // 不再使用复用的方案需要关闭这个
        mScroll.restrictWithinPanel = !wrap;
    }
    /// <summary>
    /// Shared working variable for the WrapContent loop.
    /// </summary>
    private Transform child;

    /// <summary>
    /// 添加child
    /// </summary>
    public void AppendChild(Transform child)
    {
        if (null == child)
        {
            return;
        }

        // A duplicate child is ignored, so no transform appears twice in mChildren.
        if (mChildren.Contains(child))
        {
            return;
        }

        child.parent = this.transform;
        mChildren.Add(child);
    }

    /// <summary>
    /// 获取指定真实Idx转换成世界坐标
    /// </summary>
    public Vector3 GetCellPos(int realIdx)
    {
        // For example, realIdx 7 with maxPerLine 3 gives x=1, y=2. A non-horizontal arrangement
        // swaps these to x=2, y=1, filling columns first.
        int x = maxPerLine > 0 ? realIdx % maxPerLine : realIdx;
        int y = maxPerLine > 0 ? realIdx / maxPerLine : 0;

        if (arrangement != Arrangement.Horizontal)
        {
            var tmp = x;
            x = y;
            y = tmp;
        }

        Vector3 localPos = Vector3.zero;
        localPos.x = x * cellWidth;
        // Rows grow downward, hence the negative y.
        localPos.y = -y * cellHeight;

        localPos -= GetPivotOffset();

        return mTrans.TransformPoint(localPos);
    }


    /// <summary>
    /// 居中指定的真实Idx
    /// </summary>
    public void CenterOnCell(int realIdx)
    {
        if (null == ShowTargetCtrl)
        {
            Logger.LogWarning("ShowTargetCtrl is null.");
            return;
        }

        // The handler is set only once. After each centering move, it pulls the scroll view back
        // inside its bounds.
        if (ShowTargetCtrl.FinishHandler == null)
        {
            ShowTargetCtrl.FinishHandler = () =>
            {
                mScroll.RestrictWithinBounds(true);
            };
        }

        Vector3 pos = GetCellPos(realIdx);
        // The panel offset is computed in panel-local space, so the cell's world point is
        // converted first.
        Vector3 offset = ShowTargetCtrl.CalcPanelMoveOffset(mScroll.panel.transform.InverseTransformPoint(pos), true);
        ShowTargetCtrl.MovePanel(offset);
    }

    

    /// <summary>
    /// UIPanel.onClipMove对应的响应方法。
    /// </summary>
    protected virtual void OnMove(UIPanel panel)
    {
        WrapContent();
    }

    /// <summary>
    /// Immediately reposition all children.
    /// </summary>
    [ContextMenu("Sort Based on Scroll Movement")]
    public override void Reposition()
    {
        if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
        {
            Init();
        }

        if (!mInitDone) Init();

        // This rebuilds the list from all current transform children in hierarchy order.
        mChildren.Clear();
        for (int i = 0; i < mTrans.childCount; ++i) mChildren.Add(mTrans.GetChild(i));
        ResetPosition(mChildren);

        if(keepWithinPanel)
        {
            ConstrainWithinPanel();
        }

        if (onReposition != null)
        {
            onReposition();
        }

        if (null != mScroll) mScroll.ResetPosition();
    }

    /// <summary>
    /// 获得Panel四个角的坐标点（相对于grid）
    /// </summary>
    Vector3[] GetPanelCorners()
    {
        if (null == mPanel)
        {
            return new Vector3[4];
        }
        // The panel's world corners are brought into grid-local space to match the children's
        // localPosition. With no panel, four zero vectors are returned.
        Vector3[] corners = mPanel.worldCorners;
        for (int i = 0; i < 4; ++i)
        {
            Vector3 v = corners[i];
            v = mTrans.InverseTransformPoint(v);
            corners[i] = v;
        }
        return corners;
    }

    /// <summary>
    /// 转换成真实的Idx，不判断真实Idx的有效性
    /// </summary>
    int GetRealIdx(Vector3 itemPos)
    {
        // This inverts GetCellPos. With 100-unit cells, a horizontal arrangement and maxPerLine 3,
        // a pivot-corrected position of (150,-250) gives indexX 1 and indexY 2, so index 7.
        Vector3 tmpPos = itemPos + GetPivotOffset();
        int indexX = Mathf.FloorToInt(tmpPos.x / cellWidth);
        int indexY = Mathf.FloorToInt(-tmpPos.y / cellHeight);
        if (arrangement == Arrangement.Horizontal)
        {
            return indexY * maxPerLine + indexX;
        }
        else
        {
            return indexX * maxPerLine + indexY;
        }
    }

    /// <summary>
    /// Gets the pivot offset.
    /// </summary>
    Vector3 GetPivotOffset()
    {
        Vector2 po = NGUIMath.GetPivotOffset(pivot);

        Vector3 v = new Vector3();
        // The grid size comes from MaxValidRealIdx and the child count, then is scaled by the
        // pivot fraction. For example, with MaxValidRealIdx 10, 6 children, 3 per line, 100-unit
        // cells and a center pivot, the offset is (150,-100).
        var count = Mathf.Min(MaxValidRealIdx, mTrans.childCount);
        if (arrangement == Arrangement.Horizontal)
        {
            var xCount = maxPerLine > 0 ? Mathf.Min(maxPerLine, MaxValidRealIdx) : MaxValidRealIdx;
            var yCount = maxPerLine > 0 ? ((count + maxPerLine - 1) / maxPerLine) : 1;
            v.x = Mathf.Lerp(0f, xCount * cellWidth, po.x);
            v.y = Mathf.Lerp(-yCount * cellHeight, 0f, po.y);
        }
        else
        {
            var xCount = maxPerLine > 0 ? ((count + maxPerLine - 1) / maxPerLine) : 1;
            var yCount = maxPerLine > 0 ? Mathf.Min(maxPerLine, MaxValidRealIdx) : MaxValidRealIdx;


            v.x = Mathf.Lerp(0f, xCount * cellWidth, po.x);
            v.y = Mathf.Lerp(-yCount * cellHeight, 0f, po.y);
        }
        return v;
    }

    protected virtual void UpdateItem(Transform item,int index,int realIdx)
    {
        if (onInitItem != null)
        {
            // The index is shifted so that MinValidRealIdx maps to 0; with a minimum of -2,
            // realIdx -2 becomes 0.
            onInitItem(index, realIdx - MinValidRealIdx);  //数组是从0开始
        }
    }
}

// Stands in for NGUI 3's layout and scrolling: UIWidgetContainer, UIGrid, UITable, UIScrollView, UIWrapContent, SpringPanel, UIProgressBar, UISlider, UIScrollBar, UITextList.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Containers lay out their children when they start, or on their next Update after repositionNow
/// is set, using the shared sort, child and constraint helpers of UIWidgetContainer. UIScrollView
/// moves its panel and shifts the clip offset back by the same amount. It keeps progress-bar scroll
/// bars in step both ways, through their onChange lists and UpdateScrollbars. SpringPanel eases a
/// panel toward a target in the same way. UIWrapContent reuses its children as rows whenever the
/// panel's clip moves.
/// </summary>
public class UIWidgetContainer : MonoBehaviour
{
    // Stable sort of the children by the given comparison (none keeps the sibling order).
    internal static List<Transform> Sorted(List<Transform> list, Comparison<Transform> cmp)
    {
        return cmp == null ? list : list.OrderBy(t => t, Comparer<Transform>.Create(cmp)).ToList();
    }

    internal static Comparison<Transform> SortBy(int sorting, Comparison<Transform> custom)
    {
        switch (sorting)
        {
            case 1: return (a, b) => string.CompareOrdinal(a.name, b.name);
            case 2: return (a, b) => a.localPosition.x.CompareTo(b.localPosition.x);
            case 3: return (a, b) => b.localPosition.y.CompareTo(a.localPosition.y);
            case 4: return custom;
        }
        return null;
    }

    internal static List<Transform> Children(Transform t, bool hideInactive)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform c = t.GetChild(i);
            if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
        }
        return list;
    }

    // Moves target so its widgets lie inside the panel's clip region.
    internal static void Constrain(UIPanel panel, Transform target)
    {
        if (panel == null) return;
        Transform pt = panel.cachedTransform;
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(pt, target);
        Vector3 offset = panel.CalculateConstrainOffset(b.min, b.max);
        if (offset.sqrMagnitude > 0f) target.position = pt.TransformPoint(pt.InverseTransformPoint(target.position) + offset);
        UIScrollView sv = panel.GetComponent<UIScrollView>();
        if (sv != null) sv.UpdateScrollbars();
    }
}

public class UIGrid : UIWidgetContainer
{
    public delegate void OnReposition();
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    protected bool mReposition;
    protected UIPanel mPanel;
    protected bool mInitDone;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    public List<Transform> GetChildList()
    {
        return Sorted(Children(transform, hideInactive), SortBy((int)sorting, onCustomSort));
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    public void AddChild(Transform trans)
    {
        if (trans == null) return;
        trans.parent = transform;
        ResetPosition(GetChildList());
    }

    protected virtual void Init()
    {
        mInitDone = true;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
    }

    protected virtual void Start()
    {
        if (!mInitDone) Init();
        Reposition();
        enabled = false;
    }

    protected virtual void Update()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    public virtual void Reposition()
    {
        if (!mInitDone) Init();
        mReposition = false;
        ResetPosition(GetChildList());
        if (keepWithinPanel) ConstrainWithinPanel();
        if (onReposition != null) onReposition();
    }

    public void ConstrainWithinPanel()
    {
        Constrain(mPanel, transform);
    }

    // Lays the list out in cells, maxPerLine to a line (0: one line), then shifts the block to the pivot.
    protected void ResetPosition(List<Transform> list)
    {
        int x = 0, y = 0, maxX = 0, maxY = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (maxPerLine > 0 && ++x >= maxPerLine) { x = 0; ++y; }
            else if (maxPerLine <= 0) ++x;
        }
        if (pivot == UIWidget.Pivot.TopLeft) return;
        Vector2 po = NGUIMath.GetPivotOffset(pivot);
        int cols = arrangement == Arrangement.Horizontal ? maxX : maxY;
        int rows = arrangement == Arrangement.Horizontal ? maxY : maxX;
        Vector3 shift = new Vector3(Mathf.Lerp(0f, cols * cellWidth, po.x), Mathf.Lerp(-rows * cellHeight, 0f, po.y), 0f);
        foreach (Transform t in list) t.localPosition -= shift;
    }
}

public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public int columns;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    bool mReposition;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    protected virtual void Start() { Reposition(); enabled = false; }

    protected virtual void Update()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    // Rows of `columns` children (0: one row); each column as wide and each row as tall as its largest child.
    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> list = Sorted(Children(transform, hideInactive), SortBy((int)sorting, onCustomSort));
        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        Bounds[] bounds = new Bounds[list.Count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[(list.Count + cols - 1) / cols];
        for (int i = 0; i < list.Count; ++i)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i], !hideInactive);
            Vector3 s = Vector3.Scale(bounds[i].size, list[i].localScale);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], s.x + padding.x * 2f);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], s.y + padding.y * 2f);
        }
        float y = 0f;
        for (int row = 0, i = 0; i < list.Count; ++row)
        {
            float x = 0f;
            for (int c = 0; c < cols && i < list.Count; ++c, ++i)
            {
                Transform t = list[i];
                Vector3 sc = t.localScale;
                Bounds b = bounds[i];
                float top = direction == Direction.Down ? -y - padding.y - b.max.y * sc.y : y + padding.y - b.min.y * sc.y;
                t.localPosition = new Vector3(x + padding.x - b.min.x * sc.x, top, t.localPosition.z);
                x += colWidth[c];
            }
            y += rowHeight[row];
        }
        if (keepWithinPanel) Constrain(NGUITools.FindInParents<UIPanel>(gameObject), transform);
        if (onReposition != null) onReposition();
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public Movement movement = Movement.Horizontal;
    public bool restrictWithinPanel = true;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public Vector3 currentMomentum = Vector3.zero;
    public MonoBehaviour centerOnChild;

    UIPanel mPanel;
    bool mIgnoreCallbacks;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }
    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

    void Start()
    {
        if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, UpdatePosition);
        if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, UpdatePosition);
        UpdateScrollbars();
    }

    // Moves the content relative to the clip region (the panel moves, its clip offset moves back).
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
        UpdateScrollbars();
    }

    public void ResetPosition()
    {
        Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y, false);
        UpdateScrollbars();
    }

    // 0..1 per axis: 0 shows the left / top edge of the content, 1 the right / bottom edge.
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (panel == null) return;
        Bounds b = bounds;
        Vector4 cr = panel.finalClipRegion;
        Vector3 d = Vector3.zero;
        if (canMoveHorizontally) d.x = (cr.x - cr.z * 0.5f) - x * (b.size.x - cr.z) - b.min.x;
        if (canMoveVertically) d.y = (cr.y + cr.w * 0.5f) + y * (b.size.y - cr.w) - b.max.y;
        mIgnoreCallbacks = true;
        if (d.sqrMagnitude > 0f) MoveRelative(d);
        mIgnoreCallbacks = false;
        if (updateScrollbars) UpdateScrollbars();
    }

    public bool RestrictWithinBounds(bool instant)
    {
        if (panel == null) return false;
        Bounds b = bounds;
        Vector3 c = panel.CalculateConstrainOffset(b.min, b.max);
        if (!canMoveHorizontally) c.x = 0f;
        if (!canMoveVertically) c.y = 0f;
        if (c.sqrMagnitude < 0.1f) return false;
        if (instant) { MoveRelative(c); currentMomentum = Vector3.zero; }
        else SpringPanel.Begin(panel.gameObject, transform.localPosition + c, 13f);
        return true;
    }

    // Puts the scroll bars' values to where the content is.
    public void UpdateScrollbars()
    {
        if (panel == null || (horizontalScrollBar == null && verticalScrollBar == null)) return;
        Bounds b = bounds;
        Vector4 cr = panel.finalClipRegion;
        mIgnoreCallbacks = true;
        if (horizontalScrollBar != null)
            horizontalScrollBar.value = Amount((cr.x - cr.z * 0.5f) - b.min.x, b.size.x - cr.z);
        if (verticalScrollBar != null)
            verticalScrollBar.value = Amount(b.max.y - (cr.y + cr.w * 0.5f), b.size.y - cr.w);
        mIgnoreCallbacks = false;
    }

    static float Amount(float moved, float range) { return range > 0.001f ? Mathf.Clamp01(moved / range) : 0f; }

    // Moves the content to where the scroll bars say.
    public void UpdatePosition()
    {
        if (mIgnoreCallbacks || (horizontalScrollBar == null && verticalScrollBar == null)) return;
        SetDragAmount(horizontalScrollBar != null ? horizontalScrollBar.value : 0f, verticalScrollBar != null ? verticalScrollBar.value : 0f, false);
    }

    public void Press(bool pressed)
    {
        currentMomentum = Vector3.zero;
        if (!pressed && restrictWithinPanel) RestrictWithinBounds(false);
    }

    // Follows the current touch's movement along the axes the view moves on.
    public void Drag()
    {
        // The content moves by the touch's screen delta taken as local units and gains no
        // momentum, whereas NGUI's UIScrollView projects the touch onto the panel's plane and
        // builds momentum from the motion.
        if (UICamera.currentTouch == null) return;
        Vector2 delta = UICamera.currentTouch.delta;
        MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
    }

    /// <summary>
    /// The content moves at once by 50 units per unit of delta, whereas NGUI's UIScrollView adds
    /// delta times scrollWheelFactor to a pending scroll that it applies over the following frames.
    /// </summary>
    public void Scroll(float delta)
    {
        const float step = 50f;
        MoveRelative(new Vector3(canMoveHorizontally ? delta * step : 0f, canMoveVertically ? -delta * step : 0f, 0f));
    }
}

// Recycles its children as rows of a longer list: a row scrolled out on one side moves to the other side and is refilled.
public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public int minIndex;
    public int maxIndex;
    public OnInitializeItem onInitializeItem;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected UIScrollView mScroll;
    protected bool mHorizontal;
    protected List<Transform> mChildren = new List<Transform>();

    protected virtual void Start()
    {
        SortBasedOnScrollMovement();
        WrapContent();
        if (mPanel != null) mPanel.onClipMove = OnMove;
    }

    protected virtual void OnMove(UIPanel panel) { WrapContent(); }

    public void SortBasedOnScrollMovement()
    {
        if (!CacheScrollView()) return;
        mChildren = Children(mHorizontal ? (a, b) => a.localPosition.x.CompareTo(b.localPosition.x) : (Comparison<Transform>)((a, b) => b.localPosition.y.CompareTo(a.localPosition.y)));
        ResetChildPositions();
    }

    public void SortAlphabetically()
    {
        if (!CacheScrollView()) return;
        mChildren = Children((a, b) => string.CompareOrdinal(a.name, b.name));
        ResetChildPositions();
    }

    List<Transform> Children(Comparison<Transform> cmp)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < mTrans.childCount; ++i) list.Add(mTrans.GetChild(i));
        return UIWidgetContainer.Sorted(list, cmp);
    }

    protected bool CacheScrollView()
    {
        mTrans = transform;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
        if (mScroll == null) return false;
        mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
        return true;
    }

    void ResetChildPositions()
    {
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
            UpdateItem(t, i);
        }
    }

    public void WrapContent()
    {
        if (mScroll == null && !CacheScrollView()) return;
        int axis = mHorizontal ? 0 : 1;
        Vector3[] corners = mPanel.worldCorners;
        Vector3 center = mTrans.InverseTransformPoint(Vector3.Lerp(corners[0], corners[2], 0.5f));
        float extents = itemSize * mChildren.Count * 0.5f;
        bool bounded = minIndex != maxIndex;
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            Vector3 pos = t.localPosition;
            float distance = pos[axis] - center[axis];
            if (Mathf.Abs(distance) <= extents) continue;
            pos[axis] += distance < 0f ? extents * 2f : -extents * 2f;
            int realIndex = RealIndex(pos);
            if (bounded && (realIndex < minIndex || realIndex > maxIndex)) continue;
            t.localPosition = pos;
            UpdateItem(t, i);
        }
    }

    int RealIndex(Vector3 pos) { return Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize); }

    // realIndex counts from 0 along x for horizontal lists, and 0, -1, -2… down the y axis for vertical ones.
    protected virtual void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null) onInitializeItem(item.gameObject, index, RealIndex(item.localPosition));
    }
}

// Moves a panel to a target position with a spring, as a scroll view does when it snaps.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;
    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.unscaledDeltaTime);
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) { after = target; enabled = false; }
        t.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            co.x -= after.x - before.x;
            co.y -= after.y - before.y;
            panel.clipOffset = co;
        }
        UIScrollView sv = GetComponent<UIScrollView>();
        if (sv != null) sv.UpdateScrollbars();
        if (done && onFinished != null)
        {
            current = this;
            onFinished();
            current = null;
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected float mValue = 1f;

    /// <summary>
    /// Only the number and onChange are kept here, and no foreground widget or thumb is resized,
    /// whereas NGUI's UIProgressBar redraws those parts on every change.
    /// </summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            UIProgressBar prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }
}

/// <summary>
/// The body is empty, so there is no thumb dragging and no clicking on the bar, both of which
/// NGUI's UISlider handles.
/// </summary>
public class UISlider : UIProgressBar
{
}

/// <summary>
/// The body is empty, so there is no bar size and no drag handling, both of which NGUI's
/// UIScrollBar has.
/// </summary>
public class UIScrollBar : UIProgressBar
{
}

// Keeps the last lines added and shows them in its label.
public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    public int paragraphHistory = 100;
    readonly List<string> mParagraphs = new List<string>();

    /// <summary>
    /// Paragraphs are joined with newlines exactly as given, whereas NGUI's UITextList also wraps
    /// them to the label's width and lets the list be scrolled.
    /// </summary>
    public void Add(string text)
    {
        mParagraphs.Add(text);
        if (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
        if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
    }

    public void Clear()
    {
        mParagraphs.Clear();
        if (textLabel != null) textLabel.text = "";
    }
}

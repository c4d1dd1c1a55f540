/*
 * Forwards NGUI press, drag and scroll events on this object to a UIScrollView, and limits how far
 * content may be dragged past its bounds. The scroll view is the assigned one or else found upward
 * from this transform, and an auto-found one is found again after each release. OnDrag reads the
 * panel's constraint offset first. When that offset exceeds a limit, it pulls the content back
 * instead of dragging.
 */
using UnityEngine;

/// <summary>
/// 用于界面使用时的定制 limit=2每次拖动2个item
/// </summary>
public class UIDragScrollViewEx : MonoBehaviour
{
    /// <summary>
    /// The largest positive constraint offset allowed during a drag; 0 turns the check off. The
    /// inverse limit works the same way for negative offsets and is checked first.
    /// </summary>
    [SerializeField, Range(0.0f, float.PositiveInfinity)] 
    private float m_ForwardLimit;

    [SerializeField, Range(0.0f, float.PositiveInfinity)] 
    private float m_InverseLimit;

    /// <summary>
    /// Scroll view to affect when dragging.
    /// </summary>
    public UIScrollView scrollView;

    /// <summary>
    /// An older serialized field; OnEnable moves its value into scrollView.
    /// </summary>
    [SerializeField, HideInInspector]
    UIScrollView draggablePanel;
    
    Transform mTrans;
    UIScrollView mScroll;
    /// <summary>
    /// True when scrollView came from the parent lookup or matches it.
    /// </summary>
    bool mAutoFind;
    bool mStarted;

    /// <summary>
    /// 目前是否需要调整位置 Vector2.zero 表示不需要调整
    /// 数值大于零 表示向上或者向右拖 拖动panel 与 bounds之间的偏移
    /// 数值小于零 表示向下或者向左拖 拖动panel 与 bounds之间的偏移
    /// </summary>
    public Vector2 DragOffset
    {
        get
        {
            if (mScroll == null || mScroll.panel == null)
            {
                Logger.LogError("mScroll or mScroll.panel is null.");
                return Vector2.zero;
            }
            Bounds bounds = mScroll.bounds;
            // The offset that would move the content bounds back inside the panel's clip area;
            // zero when they already fit.
            Vector3 offset = mScroll.panel.CalculateConstrainOffset(bounds.min, bounds.max);
            return new Vector2(offset.x, offset.y);
        }
    }

    void OnEnable()
    {
        mTrans = transform;
        if (scrollView == null && draggablePanel != null) { scrollView = draggablePanel; draggablePanel = null; }
        if (mStarted && (mAutoFind || mScroll == null)) FindScrollView();
    }

    void Start()
    {
        mStarted = true;
        FindScrollView();
    }

    void FindScrollView()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(mTrans);

        if (scrollView == null)
        {
            scrollView = sv;
            mAutoFind = true;
        }
        else if (scrollView == sv)
        {
            mAutoFind = true;
        }
        mScroll = scrollView;
    }

    void OnPress(bool pressed)
    {
        if (mAutoFind && mScroll != scrollView)
        {
            mScroll = scrollView;
            mAutoFind = false;
        }

        if (scrollView && enabled && NGUITools.GetActive(gameObject))
        {
            scrollView.Press(pressed);

            // On release, an auto-found scroll view is looked up again from the parents.
            if (!pressed && mAutoFind)
            {
                scrollView = NGUITools.FindInParents<UIScrollView>(mTrans);
                mScroll = scrollView;
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        Vector2 offset = DragOffset;
        if(m_InverseLimit != 0)
        {
            if (offset.x < -m_InverseLimit || offset.y < -m_InverseLimit)
            {
                if (offset.x < -m_InverseLimit)
                {
                    // Moves back only the overshoot: e.g. limit 50 and offset −80 move by −30,
                    // leaving the offset at −50. The normal drag is skipped this frame.
                    mScroll.MoveRelative(new Vector2(offset.x + m_InverseLimit, 0f));
                }
                if (offset.y < -m_InverseLimit)
                {
                    mScroll.MoveRelative(new Vector2(0f, offset.y + m_InverseLimit));
                }
                return;
            }
        }
        if(m_ForwardLimit != 0)
        {
            if (offset.x > m_ForwardLimit || offset.y > m_ForwardLimit)
            {
                if (offset.x > m_ForwardLimit)
                {
                    mScroll.MoveRelative(new Vector2(offset.x - m_ForwardLimit, 0f));
                }
                if (offset.y > m_ForwardLimit)
                {
                    mScroll.MoveRelative(new Vector2(0f, offset.y - m_ForwardLimit));
                }
                return;
            }
        }
        
        // The drag limits move mScroll, while the drag itself goes to scrollView.
        if (scrollView && NGUITools.GetActive(this))
        {
            scrollView.Drag();
        }
    }

    void OnScroll(float delta)
    {
        if (scrollView && NGUITools.GetActive(this))
        {
            scrollView.Scroll(delta);
        }
    }
}

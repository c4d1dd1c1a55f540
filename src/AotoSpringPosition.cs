/*
 * Scrolls an NGUI scroll view with a SpringPanel animation so that this object lands near the
 * panel's centre, shifted 120 units left. MoveToBegain repositions the table, finds the scroll
 * view if none is assigned, and refreshes the scrollbars. ShowItems then converts the target
 * position into panel space. GetOffset measures how far that point is from the centre mark,
 * clamped to the content bounds, and MovePanel springs the panel by that amount. FinishHandler is
 * called when the spring finishes.
 */
using UnityEngine;

public class AotoSpringPosition : MonoBehaviour
{
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private float strength = 8f;

    [SerializeField]
    private UITable table;

    public SpringPanel.OnFinished FinishHandler;

    public void MoveToBegain()
    {
        table.Reposition();
        if (scrollView == null)
        {
            // Falls back to the nearest ancestor scroll view and caches it in the field for later
            // calls.
            scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (scrollView == null)
                return;
        }
        scrollView.UpdateScrollbars();

        if (scrollView.panel == null)
            return;

        Transform gridTrans = transform;
        if (gridTrans.childCount == 0)
            return;

        ShowItems(transform);
    }


    /// <summary>
    /// 求出目标点所需要的偏移量
    /// </summary>
    /// <param name="targetPosInPanel">要对齐的位置（要在panel坐标系里求出位置）</param>
    /// <returns></returns>
    public Vector3 GetOffset(Vector3 targetPosInPanel, bool canHasWhitespace = false)
    {
        if (null == scrollView || null == scrollView.panel)
            return Vector3.zero;

        Vector3[] corners = scrollView.panel.localCorners;  //左下 左上 右上 右下
        // corners[0] and corners[2] are opposite corners, so their mean is the centre. For
        // example, (-100,-50) and (100,50) give (0,0), which becomes (-120,0) after the shift
        // below.
        Vector3 constCenter = (corners[2] + corners[0]) * 0.5f;
        constCenter.x -= 120f;

        Vector3 offset = targetPosInPanel - constCenter;

        // Offset is dropped on any axis the scroll view cannot move along.
        if (!scrollView.canMoveHorizontally)
            offset.x = 0;
        if (!scrollView.canMoveVertically)
            offset.y = 0;
        offset.z = 0f;

        if (!canHasWhitespace)
        {
            // 如果超出边界 则取消偏移量
            Vector3 constOffset = NGUIUtils.PreCalculateConstrainOffset(scrollView, offset);
            // Subtracting the constraint offset removes the part of the move that would drag the
            // content past its edges.
            offset -= constOffset;
        }

        return offset;
    }

    /// <summary>
    /// 将某子节点显示到界面中
    /// </summary>
    public void ShowItems(Transform target)
    {
        if (null != target && null != scrollView && null != scrollView.panel)
        {
            Transform panelTransform = scrollView.panel.cachedTransform;

            // 求出target相对于panel的偏移量
            Vector3 posInPanel = panelTransform.InverseTransformPoint(target.position);
            Vector3 offset = GetOffset(posInPanel);

            // 移动panel
            MovePanel(offset);
        }
    }//end func

    /// <summary>
    /// 将panel按localOffset偏移移动
    /// </summary>
    /// <param name="localOffset"></param>
    public void MovePanel(Vector3 localOffset)
    {
        if (null == scrollView || null == scrollView.panel)
            return;

        Transform panelTransform = scrollView.panel.cachedTransform;

        // 通过UIPanel中的SpringPanel移动面板
        SpringPanel panel = SpringPanel.Begin(
            scrollView.panel.cachedGameObject,
            panelTransform.localPosition - localOffset,
            strength);

        // 注册回掉函数
        panel.onFinished = DoFinish;
    }//end func

    private void DoFinish()
    {
        if (FinishHandler != null)
        {
            FinishHandler.Invoke();
        }
    }
}//end class

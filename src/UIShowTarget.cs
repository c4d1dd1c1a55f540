/*
 * Scrolls the nearest parent UIScrollView so that ShowTarget sits at the centre of the panel's
 * clip area, either at once or with a SpringPanel. ReshowTarget finds the scroll view when it is
 * unset and runs from Start and from later enables. ShowUiElement converts the target into panel
 * space. CalcPanelMoveOffset measures how far it lies from the clip centre, and MovePanel applies
 * that offset. DoFinish releases the spring slider and calls FinishHandler once the move is
 * applied or the spring finishes.
 */
using UnityEngine;

public class UIShowTarget : MonoBehaviour
{
	public Transform ShowTarget;

	[SerializeField]
	private UIScrollView scrollView;

	[SerializeField]
	private SpringSlider springSlider;

    public bool IsInstant = true;

    public float SpringStrength = 8f;

    public SpringPanel.OnFinished FinishHandler;


    void Start()
    {
        ReshowTarget();
    }

	void OnEnable()
	{
		// With no scroll view found yet, enabling does nothing and Start performs the search.
		if (scrollView)
		{
			ReshowTarget();
		}
	}

	void OnDisable()
	{
		if (scrollView)
		{
			scrollView.centerOnChild = null;
		}
	}

	[ContextMenu("Execute")]
	public void ReshowTarget()
	{
		if (scrollView == null)
		{
			scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);

			if (scrollView == null)
			{
				Logger.LogWarning(GetType() + " requires " + typeof(UIScrollView) + " on a parent object in order to work", this);
				// With no scroll view the component switches itself off, so it does no further
				// work until it is re-enabled.
				enabled = false;
				return;
			}
		}

		if (scrollView.panel == null)
			return;

		Transform trans = transform;

		// Nothing scrolls when this object has no children, even if ShowTarget is set.
		if (trans.childCount == 0)
			return;

		ShowUiElement(ShowTarget);
	}

    /// <summary>
    /// 计算Panel需要滚动偏移的距离
    /// </summary>
    /// <param name="targetPosInPanel">需要滚动到指定位置(Panel空间坐标)</param>
    /// <param name="canHasWhitespace">是否允许出现空格</param>
    /// <returns></returns>
    public Vector3 CalcPanelMoveOffset(Vector3 targetPosInPanel, bool canHasWhitespace = false)
    {
        if (null == scrollView || scrollView.panel == null)
            return Vector3.zero;

        // Index 0 is bottom-left and index 2 is top-right, so their average is the clip centre.
        var localCorners = scrollView.panel.localCorners;
        Vector3 panelCenter = (localCorners[2] + localCorners[0]) * 0.5f;
        // Example: clip corners (-200,-100) and (200,100) give a centre of (0,0). A target at
        // (50,-300) then needs (50,-300), and a scroll view that moves only vertically reduces
        // this to (0,-300).
        Vector3 worldOffset = (targetPosInPanel - panelCenter);
        if (!scrollView.canMoveHorizontally)
        {
            worldOffset.x = 0;
        }
        if (!scrollView.canMoveVertically)
        {
            worldOffset.y = 0;
        }
        worldOffset.z = 0;

        // Unless blank space is allowed, the offset is reduced by what
        // NGUIUtils.PreCalculateConstrainOffset returns for it.
        if (!canHasWhitespace)
        {
            Vector3 constrainOffset = NGUIUtils.PreCalculateConstrainOffset(scrollView, worldOffset);
            worldOffset = worldOffset - constrainOffset;
        }

        return worldOffset;
    }

    /// <summary>
    /// 滚动panel使其在中心
    /// </summary>
    /// <param name="localOffset">相对父节点(自己)的位置</param>
    public void MovePanel(Vector3 localOffset)
    {
        if (null == scrollView || scrollView.panel == null)
            return;
        
        var panelTransfrom = scrollView.panel.cachedTransform;
        if (!IsInstant)
        {
            // On the spring path, DoFinish runs through onFinished when the spring completes.
            SpringPanel.Begin(scrollView.panel.cachedGameObject, panelTransfrom.localPosition - localOffset, SpringStrength).onFinished = DoFinish;
        }
        else
        {
            // Moving the panel by -offset while adding the offset to clipOffset keeps the clip
            // window in place on screen and scrolls the content. An offset of (0,-300) raises the
            // panel by 300 and lowers clipOffset.y by 300.
            panelTransfrom.localPosition = panelTransfrom.localPosition - localOffset;
            Vector4 clipOffset = scrollView.panel.clipOffset;
            clipOffset.x += localOffset.x;
            clipOffset.y += localOffset.y;
            scrollView.panel.clipOffset = clipOffset;
            DoFinish();
        }
    }

    /// <summary>
    /// 使目标处于中心位置
    /// </summary>
    /// <param name="target"></param>
    public void ShowUiElement(Transform target)
    {
        if (target != null && scrollView != null && scrollView.panel != null)
        {
            var timePanel = scrollView.panel.cachedTransform;
            var localWorldCenter = timePanel.InverseTransformPoint(target.position);
            var offsetDis = CalcPanelMoveOffset(localWorldCenter);
            MovePanel(offsetDis);
        }
    }
	
    /// <summary>
    /// 将目标显示在不超出区域的中心
    /// </summary>
    /// <param name="target"></param>
    public void ShowOutRegionElement(Transform target)
	{
        if (null == target || null == scrollView || null == scrollView.panel)
            return;
        
        // Targets already inside the clip region are left alone, so only targets out of view are
        // centred.
        if (NGUIUtils.IsInClipRegion(scrollView.panel, target, false))
        {
            return;
        }
        this.ShowUiElement(target);
    }

    private void DoFinish()
    {
        if (null != springSlider)
        {
            springSlider.Press(false);
        }

        if (this.FinishHandler != null)
        {
            this.FinishHandler();
        }
    }

}

/*
 * Visibility and constraint checks for NGUI widgets against a panel's final clip region, whose x,y
 * is the centre and z,w the size; widget bounds are measured in the panel's space.
 */
using UnityEngine;

public static class NGUIUtils
{
	/// <summary>
	/// check if the element is in the clip region
	/// </summary>
	/// <param name="panel">scroll view's panel</param>
	/// <param name="element">the element, what you want to check.</param>
	/// <param name="considerInactive"> whether considered inactive element .</param>
	public static bool IsInClipRegion(UIPanel panel, Transform element, bool considerInactive = false)
	{
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(panel.transform, element, considerInactive);

		Vector2 min = new Vector2(bounds.min.x, bounds.min.y);
		Vector2 max = new Vector2(bounds.max.x, bounds.max.y);

		Vector4 clip = panel.finalClipRegion;

		float hw = clip.z * 0.5f;
		float hh = clip.w * 0.5f;

		Vector2 viewMin = new Vector2(clip.x - hw, clip.y - hh);
		Vector2 viewMax = new Vector2(clip.x + hw, clip.y + hh);

		// Containment is strict, so touching an edge counts as outside. E.g. clip (0,0,200,100)
		// gives a view of x −100..100 and y −50..50, and an element at x 10..90, y −40..40 passes.
		return viewMin.x < min.x && viewMin.y < min.y && viewMax.x > max.x && viewMax.y > max.y;
	}

	public static bool IsElementShow(UIPanel panel, Transform element, bool considerInactive = false)
	{
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(panel.transform, element, considerInactive);
		Vector4 clip = panel.finalClipRegion;
		// Any overlap counts. The panel box has zero depth at z 0, so the element bounds' z range
		// must reach 0 as well.
		Bounds panelBouns = new Bounds(new Vector3(clip.x, clip.y), new Vector3(clip.z, clip.w));
		return panelBouns.Intersects(bounds);
	}

    //预估计算panel偏移量  返回偏移量 panel偏移后restrain才正确
    public static Vector3 PreCalculateConstrainOffset(UIScrollView scrollView, Vector3 panelLocalOffset)
    {
        UIPanel panel = scrollView.panel;
        Bounds bounds = scrollView.bounds;
        Vector4 clip = panel.finalClipRegion;
        // Moves the clip centre by the proposed panel offset before measuring, so the check runs
        // against where the view would be after the panel moves.
        clip.x += panelLocalOffset.x;
        clip.y += panelLocalOffset.y;

        Vector2 min = new Vector2(bounds.min.x, bounds.min.y);
        Vector2 max = new Vector2(bounds.max.x, bounds.max.y);

        float hw = clip.z * 0.5f;
        float hh = clip.w * 0.5f;

        Vector2 viewMin = new Vector2(clip.x - hw, clip.y - hh);
        Vector2 viewMax = new Vector2(clip.x + hw, clip.y + hh);

        // With soft-border padding on a soft-clipped panel, the usable view shrinks by the
        // softness on each side.
        if (panel.softBorderPadding && panel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            viewMin.x += panel.clipSoftness.x;
            viewMin.y += panel.clipSoftness.y;
            viewMax.x -= panel.clipSoftness.x;
            viewMax.y -= panel.clipSoftness.y;
        }
        return NGUIMath.ConstrainRect(min, max, viewMin, viewMax);
    }
}

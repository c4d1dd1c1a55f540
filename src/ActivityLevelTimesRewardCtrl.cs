/*
 * Shows the activity's configured text in a scrollable popup, and switches its background sprite
 * to the "ActivityVer" atlas when that atlas loads. Show runs the open tween, and only when the
 * tween ends is the table laid out and the view scrolled back to the top.
 */
using System;
using UnityEngine;

public class ActivityLevelTimesRewardCtrl : ActivityItem
{
	public UISprite bgsprite;

	[SerializeField]
	private UILabel content;

	[SerializeField]
	private UIScrollBar scrollbar;

	[SerializeField]
	private UIScrollView scrollview;

	[SerializeField]
	private UITable table;

	protected override void InitItem()
	{
		ActivityViewData viewDataByTypeViewId = SingletonVirtualDataBase<ActivityViewDB>.Instance.GetViewDataByTypeViewId(base.activityId, 1);
		if (viewDataByTypeViewId != null)
		{
			string text = viewDataByTypeViewId.Content;
			// The stored text holds literal backslash-n pairs, and these become real line breaks.
			text = text.Replace("\\n", "\n");
			content.supportEncoding = true;
			content.text = text;
			UIAtlas atlas = AtlasHolder.GetAtlas("ActivityVer");
			if (atlas != null)
			{
				bgsprite.atlas = atlas;
				bgsprite.spriteName = "tanchuang";
			}
		}
	}

	protected override void Show()
	{
		TweenControlTips.ShowTweenControl(base.gameObject, Repositon);
	}

	private void Repositon()
	{
		table.Reposition();
		scrollview.ResetPosition();
		scrollbar.value = 0f;
	}

	public void OnHideClick()
	{
		TweenControlTips.HideTweenControl(base.gameObject, Hide);
	}
}

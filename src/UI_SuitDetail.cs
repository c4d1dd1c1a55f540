/*
 * Opens a scrollable grid of a suit's items. Both show methods create the grid helper on first use
 * and activate the panel. They then install a callback that turns each ItemData into an SItemData
 * for a UI_GameItem cell and scales the cell, fill the grid and play the scale-in tween on
 * m_ScaleObject. OnClickBlock plays the tween out and deactivates the panel only once the tween
 * finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_SuitDetail : MonoBehaviour
{
	[SerializeField]
	private UIGrid m_LayoutGrid;
	[SerializeField]
	private UIScrollView m_ScrollView;
	[SerializeField]
	private GameObject m_ScaleObject;
	[SerializeField]
	private UI_GameItem m_ItemPrefab;
	[SerializeField]
	private Vector3 m_ItemScale = new Vector3(0.85f, 0.85f, 0.85f);

	private GridShowInfo<UI_GameItem, ItemData> m_GridShowInfo;

	public void ShowSuitDetail(List<ItemData> items, BagCtrl bagCtrl)
	{
		InitField();
		base.gameObject.SetActive(true);
		// With null items the grid is not refilled, but the panel still opens and tweens in.
		if (items != null)
		{
			m_GridShowInfo.InitCallback = delegate(UI_GameItem ctrl, ItemData tmpData)
			{
				if (ctrl != null)
				{
					SItemData item = new SItemData
					{
						ItemName = tmpData.name,
						StarLevel = tmpData.level,
						Atals = tmpData.atlas,
						ItemSpriteName = tmpData.icoName
					};
					ctrl.InitItem(item);
					ctrl.transform.localScale = m_ItemScale;
				}
			};
			UI_CommonLogic.ShowScrollGrid(m_GridShowInfo, items);
		}
		TweenControlTips.ShowTweenControl(m_ScaleObject);
	}

	public void ShowVerSuitDetail(List<ItemData> items, BagCtrl bagCtrl)
	{
		InitField();
		base.gameObject.SetActive(true);
		if (items != null)
		{
			m_GridShowInfo.InitCallback = delegate(UI_GameItem ctrl, ItemData tmpData)
			{
				if (ctrl != null)
				{
					SItemData item = new SItemData
					{
						ItemName = tmpData.name,
						StarLevel = tmpData.level,
						Atals = tmpData.atlas,
						ItemSpriteName = tmpData.icoName
					};
					ctrl.InitItem(item);
					ctrl.transform.localScale = m_ItemScale;
				}
			};
			UI_CommonLogic.ShowScrollGrid(m_GridShowInfo, items);
		}
		TweenControlTips.ShowTweenControl(m_ScaleObject);
	}

	public void OnClickBlock()
	{
		// Deactivation waits for the hide tween's callback, so the tween plays while the object is
		// still active.
		TweenControlTips.HideTweenControl(m_ScaleObject, delegate
		{
			base.gameObject.SetActive(false);
		});
	}

	private void InitField()
	{
		// Built once and reused, so both show methods share one helper and the most recently set
		// callback.
		if (m_GridShowInfo == null)
		{
			m_GridShowInfo = new GridShowInfo<UI_GameItem, ItemData>(m_ItemPrefab, m_LayoutGrid, m_ScrollView);
		}
	}
}

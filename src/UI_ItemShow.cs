/*
 * Drives one cell of the bag's item grid. It fills the name, icon, index, star level and a lost
 * marker from an ItemData, marks the cell as used when the fitting actor wears the item, and
 * forwards input to the BagCtrl. InitItemInfo must run first, because it stores the controller,
 * item and fitting info that the click, press and lost checks read. A tap goes through OnItemClick
 * behind a half-second debounce shared by all cells. Holding for m_WaitTime runs PressTimekeeping,
 * which opens details and clears the new flag, and a release or drag cancels it. Suit cells skip
 * the star, new-marker and details paths and act on m_SuitID instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_ItemShow : MonoBehaviour, IWrapGridItem<ItemData>
{
	[SerializeField]
	private UILabel m_ItemName;
	[SerializeField]
	private UISprite m_ItemIcon;
	[SerializeField]
	private GameObject m_ItemUsedBg;
	[SerializeField]
	private GameObject m_ItemSelectBg;
	[SerializeField]
	public float m_WaitTime = 0.2f;
	[SerializeField]
	private UILabel m_ItemIndex;
	[SerializeField]
	private GameObject m_LostBG;
	[SerializeField]
	private UIGrid m_StarGrid;
	[SerializeField]
	public GameObject IsNew;
	[SerializeField]
	private UILabel m_Number;
	[SerializeField]
	private SpriteShowInfo SpriteShow;
	[SerializeField]
	private Vector3 GridPosition;
	private BagCtrl m_LogicCtrl;
	private ItemData m_CurItemData;
	private FittingItemInfo m_FittingInfo;
	private int m_SuitID;
	private bool m_IsSuit;

	/// <summary>
	/// Shared by every cell; the cell stored here is the only one whose select background
	/// UpdateItemUsedState turns on.
	/// </summary>
	private static UI_ItemShow SelectItem;

	/// <summary>
	/// Time.unscaledTime of the last accepted click, shared by all cells, so a tap on any cell also
	/// blocks taps on the others for 0.5 s.
	/// </summary>
	private static float prevClickTime;

	public ItemData InitData
	{
		get
		{
			return CurItemData;
		}
	}

	public void Show(ItemData itemData)
	{
		// Runs before the null check, so a cell with a star grid is activated even when itemData
		// is null.
		InitStarSprites();
		if (itemData == null)
		{
			return;
		}
		base.gameObject.name = itemData.name;
		if (m_ItemName)
		{
			m_ItemName.text = itemData.name;
		}
		if (m_ItemIcon)
		{
			m_ItemIcon.atlas = itemData.atlas;
			m_ItemIcon.spriteName = itemData.icoName;
		}
		if (m_LostBG)
		{
			m_LostBG.SetActive(ItemIsLost(itemData));
		}
		if (m_ItemIndex)
		{
			m_ItemIndex.text = itemData.index.ToString();
		}

		// m_IsSuit is set by InitItemInfo before Show, so suit cells leave their stars and new
		// marker untouched.
		if (!m_IsSuit)
		{
			ShowStarLevel(true);
			SpriteShow.Level = itemData.level;
			UI_CommonLogic.TwoStateSprites(SpriteShow);

			if (GlobalFunc.IsNewItem(itemData.id))
			{
				// ShowStaus shows the marker only for 1 and only when a controller is set; -1
				// hides it.
				ShowStaus(1);
			}
			else
			{
				ShowStaus(-1);
			}
			
		}
	}

	public ItemData CurItemData
	{
		get
		{
			return m_CurItemData;
		}
	}

	public FittingItemInfo CurFittingInfo
	{
		get
		{
			return m_FittingInfo;
		}
	}

	public void InitItemInfo(iData itemData, BagCtrl bagCtrl, RoleCreation.Actor fitting, bool isSuit = false)
	{
		m_IsSuit = isSuit;
		// Input that is not an ItemData changes only the suit flag and the controller.
		ItemData data = itemData as ItemData;
		// A null bagCtrl keeps the controller from an earlier call.
		if (bagCtrl != null)
		{
			m_LogicCtrl = bagCtrl;
		}
		if (data != null)
		{
			m_CurItemData = data;
			Show(data);
			// Without a fitting actor, m_FittingInfo keeps its previous value and the used
			// background is left as it was.
			if (fitting == null)
			{
				return;
			}
			m_FittingInfo = new FittingItemInfo(data.id);
			UpdateItemUsedState(fitting.IsOnCloth(m_FittingInfo));
		}
	}

	public void UpdateItemUsedState(bool isUsed)
	{
		if (m_ItemUsedBg)
		{
			m_ItemUsedBg.SetActive(isUsed);
		}
		if (m_ItemSelectBg)
		{
			if (SelectItem == this)
			{
				m_ItemSelectBg.SetActive(true);
			}
			else
			{
				m_ItemSelectBg.SetActive(false);
			}
		}
	}

	public void ShowStarLevel(bool isShow)
	{
		if (m_StarGrid)
		{
			m_StarGrid.gameObject.SetActive(isShow);
		}
		if (m_CurItemData != null && m_StarGrid)
		{
			// Each missing star shifts the grid 11 units along x from GridPosition. For example,
			// level 3 gives 11 * (5 - 3) = 22, and level 5 gives no offset.
			m_StarGrid.transform.localPosition = GridPosition + new Vector3(11f * (float)(5 - m_CurItemData.level), 0f, 0f);
		}
	}

	public void SetItemName(string name)
	{
		m_ItemName.text = name;
	}

	public void SetSuitID(int id)
	{
		m_SuitID = id;
	}

	public void OnItemClick()
	{
		// Example: a click at 10.3 s after one accepted at 10.0 s is dropped; a click at 10.6 s
		// passes and becomes the new reference, even when no controller is set.
		if (Time.unscaledTime - prevClickTime < 0.5f)
		{
			return;
		}
		prevClickTime = Time.unscaledTime;
		if (m_LogicCtrl != null)
		{
			if (m_IsSuit)
			{
				m_LogicCtrl.ProcessSuit(m_SuitID);
				m_LogicCtrl.ChangeIsSuitOpenState();
				m_LogicCtrl.RefreshSuitItemGrid(m_SuitID);
			}
			else
			{
				// An item that is missing from the package or has a count of zero or less ignores
				// the tap, and its new marker stays.
				if (ItemIsLost(m_CurItemData))
				{
					return;
				}
				m_LogicCtrl.ProcessItemUse(m_FittingInfo);
			}
		
			ShowStaus(-1);
		}
		else
		{
			Logger.LogError("m_LogicCtrl is null in UI_ItemShow.");
		}
	}

	public void OnItemPress()
	{
		if (null == m_LogicCtrl)
		{
			Logger.LogError("LogicCtrl is null");
		}
		else
		{
			if (null == m_LogicCtrl.UiCtrl)
			{
				Logger.LogError("LogicCtrl Ui Ctrl is null");
				return;
			}
			if (!m_LogicCtrl.UiCtrl.IsTilingOpen)
			{
				// Started by name so that OnItemRelease can stop it with the same string.
				StartCoroutine("PressTimekeeping");
			}
		}
	}

	private void OnPressNoticeClear(ItemData item)
	{
		if (GlobalFunc.IsNewItem(item.id))
		{
			// Clears the flag in the package data before hiding the marker, so later IsNewItem
			// checks also report it as seen.
			GameMainController.Instance.GetPackageNetData.UseNewItem(item.id);
			ShowStaus(-1);
		}
	}

	public void OnItemRelease()
	{
		StopCoroutine("PressTimekeeping");
	}

	public void OnDragEvent()
	{
		OnItemRelease();
	}

	protected virtual IEnumerator PressTimekeeping()
	{
		yield return new WaitForSeconds(m_WaitTime);
		// Suit cells never open details from a hold.
		if (m_LogicCtrl != null && !m_IsSuit)
		{
			m_LogicCtrl.UiCtrl.ShowDetails(m_CurItemData);
			OnPressNoticeClear(m_CurItemData);
			// Runs after the flag is cleared, so the controller's new-item tips reflect this item
			// as seen.
			m_LogicCtrl.ItemNewTipsUpdate();
		}
	}

	private void InitStarSprites()
	{
		if (!(m_StarGrid == null))
		{
			base.gameObject.SetActive(true);
			List<Transform> list = new List<Transform>();
			for (int i = 0; i < m_StarGrid.transform.childCount; i++)
			{
				Transform child = m_StarGrid.transform.GetChild(i);
				list.Add(child);
			}
		}
	}

	public void ShowStaus(int index)
	{
		if (index == 1 && m_LogicCtrl != null)
		{
			if (IsNew)
			{
				IsNew.SetActive(true);
			}
		}
		else if (IsNew)
		{
			IsNew.SetActive(false);
		}
	}

	private bool ItemIsLost(ItemData item)
	{
		// With no GameMainController instance, every item counts as present.
		if (null == GameMainController.Instance)
		{
			return false;
		}
		Item itemById = GameMainController.Instance.GetPackageNetData.GetItemById(item.id);
		// Both a missing package entry and a count of zero or less count as lost.
		if (itemById == null || itemById.Count <= 0)
		{
			return true;
		}
		return false;
	}
}

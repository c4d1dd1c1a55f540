/*
 * Shows one exchangeable item of a suit: its icon, its cost in the suit's consume item with that
 * item's icon, and how many of the item the player holds. A click checks the held consume count
 * against the cost, asks for confirmation and checks again. It then hands itself to the callback
 * given by the suit display, and UpdateDisplayPanel afterwards raises the shown held count by one.
 */
using UnityEngine;
using System;

public class Template_SuitExchangeDisplayItem : NetworkBehaviour
{
	internal enum DisplayType
	{
		Item = 0,
		Token = 1
	}

	public UILabel nameLabel;

	public UISprite itemIcon;

	public UILabel GetitemsNumLab;

	public GameObject GetIcon;

	public GameObject NotGetIcon;

	public int GetItemId;

	public int SuitId;

	private int ComsumItemNum;

	private int ExchangeNum;

	private int ConsumeItemId;

	private Action<Template_SuitExchangeDisplayItem> action;

	private int itemID;

	private DisplayType displayType;

	private UIAtlas defaultAtlas;

	[SerializeField]
	private UISprite toolsIcon;

	public void InitItem(DisplayItemInfo info, SuitExchangeData suitExchangeData, Action<Template_SuitExchangeDisplayItem> action)
	{
		ConsumeItemId = suitExchangeData.ConsumeItemId;
		this.action = action;
		base.gameObject.SetActive(true);
		GetItemId = info.itemId;
		NotGetIcon.SetActive(false);
		GetIcon.SetActive(false);
		SuitId = suitExchangeData.SuitId;
		base.gameObject.SetActive(true);
		if (defaultAtlas == null)
		{
			defaultAtlas = (UIAtlas)itemIcon.atlas;
		}
		InitItemInfo(info.itemId, info.Count);
		Item itemById = GameMainController.Instance.GetPackageNetData.GetItemById(info.itemId);
		// This is the held count of the target item, 0 when the player has none, and it picks
		// which of the got and not-got icons shows.
		int num = (itemById != null) ? itemById.Count : 0;
		// Both icons were hidden above, so without this label neither one shows.
		if ((bool)GetitemsNumLab)
		{
			if (num == 0)
			{
				NotGetIcon.SetActive(true);
			}
			if (num > 0)
			{
				GetIcon.SetActive(true);
				GetitemsNumLab.text = string.Format(GameConstDB.Instance.GetConstByKey("LevelFallExchangeNumber"), num);
			}
		}
		if ((bool)nameLabel)
		{
			// The cost is looked up per target item, so items of one suit can cost different
			// amounts.
			ComsumItemNum = suitExchangeData.GetConsumeItems(info.itemId);
			nameLabel.text = ComsumItemNum.ToString();
		}
		ExchangeNum = num;
		if ((bool)toolsIcon)
		{
			ItemData consumeItemData = ItemDB.Instance.GetItemById(suitExchangeData.ConsumeItemId);
			if (consumeItemData != null)
			{
				UIAtlas atlas = AtlasHolder.GetAtlas(consumeItemData.atlasName);
				if (atlas != null)
				{
					toolsIcon.atlas = atlas;
					toolsIcon.spriteName = consumeItemData.icoName;
				}
				else
				{
					Logger.LogError("[LevelFall] Load atlas failed the name is " + consumeItemData.atlasName);
				}
			}
		}
	}

	private void InitItemInfo(int itemId, int itemCount)
	{
		displayType = DisplayType.Item;
		ItemData itemById = ItemDB.Instance.GetItemById(itemId);
		itemID = itemId;
		if (itemById != null)
		{
			itemIcon.atlas = itemById.atlas;
			itemIcon.spriteName = itemById.icoName;
		}
		UpdateItemIconSize();
	}

	private void UpdateItemIconSize()
	{
		// Objects whose name contains "Bigger" get 110-pixel icons, and all others get 70.
		if (base.transform.name.Contains("Bigger"))
		{
			itemIcon.width = 110;
			itemIcon.height = 110;
		}
		else
		{
			itemIcon.width = 70;
			itemIcon.height = 70;
		}
	}

	public void OnItemClick()
	{
		string str = string.Format(GameConstDB.Instance.GetConstByKey("LevelFallExchangeTips"), ComsumItemNum);
		Item itemById = GameMainController.Instance.GetPackageNetData.GetItemById(ConsumeItemId);
		int num = 0;
		string empty = string.Empty;
		if (itemById != null)
		{
			num = itemById.Count;
			empty = itemById.ItemData.name + string.Format(GameConstDB.Instance.GetConstByKey("LevelFallExchangeTipsInfo"));
		}
		// Holding fewer than the cost shows a shortage tip and no dialog. If the player holds none
		// of the consume item, the name part stays empty.
		if (num < ComsumItemNum)
		{
			TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("LevelFallExchangeNotItems"));
			return;
		}
		ItemData getItemData = ItemDB.Instance.GetItemById(GetItemId);
		TipsManager.Instance.ShowTips(TipsType.YesNo, str + empty + getItemData.name, OnToChargeClick);
	}

	private void OnToChargeClick()
	{
		// Holdings are read again here so that the check reflects what the player holds at the
		// moment of confirming.
		Item itemById = GameMainController.Instance.GetPackageNetData.GetItemById(ConsumeItemId);
		int num = 0;
		if (itemById != null)
		{
			num = itemById.Count;
		}
		if (num < ComsumItemNum)
		{
			TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("LevelFallExchangeNotItems"));
		}
		else if (action != null)
		{
			action(this);
		}
	}

	public void UpdateDisplayPanel()
	{
		// This assumes one exchange succeeded, so the count goes up by one without re-reading the
		// package.
		ExchangeNum++;
		NotGetIcon.SetActive(false);
		GetIcon.SetActive(true);
		GetitemsNumLab.text = string.Format(GameConstDB.Instance.GetConstByKey("LevelFallExchangeNumber"), ExchangeNum);
	}
}

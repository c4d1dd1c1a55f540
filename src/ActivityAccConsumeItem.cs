/*
 * Shows one reward tier of the accumulated-consume activity: the consumption it requires, a grid
 * of reward items, an optional suit-collection note and a draw button. DisplayItemInfo fills the
 * tile, and the owner sets DrawHandler. While the tile is enabled it listens for the draw-callback
 * broadcast and refreshes its state whenever the broadcast id matches its own tier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityAccConsumeItem : MonoBehaviour {
	public UILabel rechedLab;
	public UISprite IsOwn;
	public GameObject LastPartGameobject;
	public UILabel LastPartLabel;
	public UIGrid itemGrid;
	public UI_CommonDisplayItem itemPrefab;
	public UIScrollView scorllView;
	public UIButton DrawBtn;
	public GameObject IsownBg;

	private ActivityAccConsumeData AccConsumeData;
	private GridShowInfo<UI_CommonDisplayItem, Protocols.RewardItem> gridItems;
	private List<UI_CommonDisplayItem> cachedItems = new List<UI_CommonDisplayItem>();

	private ActivityAccConsumeData.DrawStateEnum itemState;

	public Action<int> DrawHandler;

	/// <summary>
	/// The listener is added on enable and removed on disable, so an inactive tile does not react
	/// to broadcasts.
	/// </summary>
	void OnEnable()
	{
		Messenger<ConsumeMsgs>.Listen<int>(ConsumeMsgs.DrawAccConsumeCallBack,UpdateState);
	}

	void OnDisable()
	{
		Messenger<ConsumeMsgs>.RemoveListener<int>(ConsumeMsgs.DrawAccConsumeCallBack,UpdateState);
	}
	
	public void DisplayItemInfo(ActivityAccConsumeData accData)
	{
		AccConsumeData = accData;
		rechedLab.text = string.Format(GameConstDB.Instance.GetConstByKey("AccConsumeDES"),accData.Consume);

		ShowItems();
		// Passing the tile's own ID makes UpdateState apply the current state right away.
		UpdateState(AccConsumeData.ID);
	}

	void ShowItems()
	{
		InitGrid();

		UI_CommonLogic.ShowScrollGrid<UI_CommonDisplayItem,Protocols.RewardItem>
			(gridItems,AccConsumeData.AwardRewardItems);
	}

	void InitGrid()
	{
		if(gridItems == null)
		{
			gridItems = new GridShowInfo<UI_CommonDisplayItem , Protocols.RewardItem>(itemPrefab, itemGrid, cachedItems);
			gridItems.InitCallback = delegate(UI_CommonDisplayItem item, Protocols.RewardItem rewardItem) {
				item.InitItem(rewardItem);
			};
		}
	}

	void UpdateState(int itemId)
	{
		// Broadcasts for other tiers are ignored.
		if(itemId != AccConsumeData.ID)
		{
			return;
		}
		itemState = AccConsumeData.DrawState;

		IsOwn.enabled = itemState == ActivityAccConsumeData.DrawStateEnum.HasDraw;

		IsOwn.enabled = itemState == ActivityAccConsumeData.DrawStateEnum.HasDraw;
		DrawBtn.enabled = itemState == ActivityAccConsumeData.DrawStateEnum.CanDraw;

		var isCanDraw = itemState == ActivityAccConsumeData.DrawStateEnum.CanDraw;

		DrawBtn.collider.enabled = isCanDraw;

		// When the tier cannot be drawn, the button loses its collider and shows the disabled
		// look; once drawn it is hidden entirely.
		DrawBtn.SetState(isCanDraw ?UIButtonColor.State.Normal:UIButtonColor.State.Disabled,true);
		
		DrawBtn.gameObject.SetActive(itemState != ActivityAccConsumeData.DrawStateEnum.HasDraw);

		// A tier with a non-zero RewardSuitId shows the background and a line naming the suit;
		// otherwise both are hidden.
		if(AccConsumeData.RewardSuitId != 0)
		{
			IsownBg.SetActive(true);
			LastPartGameobject.SetActive(true);
			SuitData suitData = SuitdataDB.Instance.GetSuitData(AccConsumeData.RewardSuitId);

			if(suitData != null)
			{
				LastPartLabel.text = string.Format(GameConstDB.Instance.GetConstByKey("SuitCollect"),suitData.SuitName);
			}
		}else{
			IsownBg.SetActive(false);
			LastPartGameobject.SetActive(false);
		}
	}
	
	public void OnShowDetailClick()
	{
		if(AccConsumeData.IconItemId != 0)
		{
			DetailController.ShowItemDetail(AccConsumeData.IconItemId);
		}
	}

	public void OnDrawItemClick()
	{
		AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);

		// The state is checked again here, so a click on a tier that is not CanDraw sends no
		// request.
		if(DrawHandler != null && itemState == ActivityAccConsumeData.DrawStateEnum.CanDraw)
		{
			DrawHandler(AccConsumeData.ID);
		}
	}
}

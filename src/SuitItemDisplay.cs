/*
 * Shows one suit in an exchange list: its image, its name and up to one item per template slot.
 * Each item's count comes from the exchange data for that suit, or 0 when there is none. Opening
 * and closing animate a clip panel by widening or narrowing its clip region by MoveSpeed on each
 * timer call until it passes fixed bounds, and the inner table is repositioned at each step. The
 * forward and reverse timers cancel each other, and both are removed on disable.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;
using System;

public class SuitItemDisplay : NetworkBehaviour
{
	[SerializeField]
	private UITexture suitTexture;

	[SerializeField]
	private UIGrid suitItemGrid;

	[SerializeField]
	private Template_SuitExchangeDisplayItem[] SuitExchangeDisplayItem;

	[SerializeField]
	private UILabel SuitName;

	public float RefreshSpeed = 1f;

	private bool isShow;

	private Action<SuitItemDisplay> action;

	public AotoSpringPosition MoveAction;

	private bool isOpen;

	[SerializeField]
	private UIPanel moveDisplayPanel;

	private float MoveSpeed = 40f;

	private Timer.TimerHandler timerHandlerForward;

	private Timer.TimerHandler timerHandlerReserve;

	private bool isLastItem;

	[SerializeField]
	private UIScrollView scrollView;

	[SerializeField]
	private UITable table;

	/// <summary>
	/// Records the loaded texture names so OnDestroy can unload them together.
	/// </summary>
	private AssetNameCache assetCache = new AssetNameCache();

	public override void OnDisableEx()
	{
		base.OnDisableEx();
		if (timerHandlerForward != null)
		{
			timerHandlerForward.RemoveTimer();
		}
		if (timerHandlerReserve != null)
		{
			timerHandlerReserve.RemoveTimer();
		}
	}

	private void OnDestroy()
	{
		assetCache.UnloadAll();
	}

	private void RegisterTimerForward()
	{
		// The schedule value is Time.deltaTime at registration times RefreshSpeed, so it depends
		// on the frame in which it is registered.
		timerHandlerForward = Timer.RegSchedule(0f, -1, Time.deltaTime * RefreshSpeed, delegate
		{
			DisplayItemForward();
		});
	}

	private void RegisterTimerReserve()
	{
		timerHandlerReserve = Timer.RegSchedule(0f, -1, Time.deltaTime * RefreshSpeed, delegate
		{
			DisplayItemReserve();
		});
	}

	public void InitSuitItem(SuitExchangeData suitExchangeData, Dictionary<int, List<ActivitySuitExchange>> ExchangeGoods, Action<SuitItemDisplay> action, Action<Template_SuitExchangeDisplayItem> GetReward)
	{
		this.action = action;
		Template_SuitExchangeDisplayItem[] suitExchangeDisplayItem = SuitExchangeDisplayItem;
		for (int i = 0; i < suitExchangeDisplayItem.Length; i++)
		{
			suitExchangeDisplayItem[i].gameObject.SetActive(false);
		}
		List<ActivitySuitExchange> list = null;
		// A suit missing from the exchange map leaves every item count at 0.
		if (ExchangeGoods.ContainsKey(suitExchangeData.SuitId))
		{
			list = ExchangeGoods[suitExchangeData.SuitId];
		}
		if ((bool)suitTexture)
		{
			Texture texture = ResourceMgr.LoadAsset<Texture>(AssetManage.AssetType.Texture, suitExchangeData.DesSpriteName);
			assetCache.Cache(AssetManage.AssetType.Texture, suitExchangeData.DesSpriteName);
			if ((bool)texture)
			{
				suitTexture.mainTexture = texture;
			}
			else
			{
				Logger.LogError("[LOAD RES FAILED] name is " + suitExchangeData.DesSpriteName);
			}
		}
		if ((bool)SuitName)
		{
			SuitName.text = SuitdataDB.Instance.GetSuitData(suitExchangeData.SuitId).SuitName;
		}
		if (ActivitySuitExchangeDB.Instance.JudgeLast(suitExchangeData))
		{
			isLastItem = true;
		}
		List<DisplayItemInfo> displayItems = new List<DisplayItemInfo>();
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		if (list != null)
		{
			foreach (ActivitySuitExchange item in list)
			{
				// Dictionary.Add throws if the same item id appears twice for this suit.
				dictionary.Add(item.ItemId, item.ExchangeCount);
			}
		}
		for (int j = 0; j < suitExchangeData.ItemsList.Count; j++)
		{
			DisplayItemInfo displayItem = default(DisplayItemInfo);
			displayItem.RewardType = RewardType.Item;
			displayItem.itemId = suitExchangeData.ItemsList[j];
			if (dictionary.ContainsKey(suitExchangeData.ItemsList[j]))
			{
				displayItem.Count = dictionary[suitExchangeData.ItemsList[j]];
			}
			else
			{
				displayItem.Count = 0;
			}
			displayItems.Add(displayItem);
		}
		// Items beyond the template count are not shown, and unused templates stay hidden from the
		// loop above.
		for (int k = 0; k < displayItems.Count && k < SuitExchangeDisplayItem.Length; k++)
		{
			SuitExchangeDisplayItem[k].gameObject.SetActive(true);
			SuitExchangeDisplayItem[k].InitItem(displayItems[k], suitExchangeData, GetReward);
		}
		suitItemGrid.Reposition();
		// The expandable panel starts hidden until PlayForward.
		moveDisplayPanel.gameObject.SetActive(false);
	}

	public void PlayForward()
	{
		isOpen = true;
		moveDisplayPanel.gameObject.SetActive(true);
		moveDisplayPanel.depth = 26;
		if (timerHandlerReserve != null)
		{
			timerHandlerReserve.RemoveTimer();
		}
		RegisterTimerForward();
	}

	public void PlayReserve()
	{
		isOpen = false;
		if (timerHandlerForward != null)
		{
			timerHandlerForward.RemoveTimer();
		}
		moveDisplayPanel.depth = 27;
		RegisterTimerReserve();
	}

	public void OnSuitItemClick()
	{
		if (action != null)
		{
			action(this);
		}
	}

	private void DisplayItemForward()
	{
		// Each axis moves only while it is inside its bound, so the two axes finish independently.
		// For example, x starting at -200 reaches 0 after five steps of 40, and the call after
		// both axes pass their bounds stops the timer.
		if (moveDisplayPanel.baseClipRegion.x > -5f && moveDisplayPanel.baseClipRegion.z > 255f)
		{
			timerHandlerForward.RemoveTimer();
			MoveAction.MoveToBegain();
			return;
		}
		if (moveDisplayPanel.baseClipRegion.x <= -5f)
		{
			moveDisplayPanel.baseClipRegion += new Vector4(MoveSpeed, 0f, 0f, 0f);
		}
		if (moveDisplayPanel.baseClipRegion.z <= 255f)
		{
			moveDisplayPanel.baseClipRegion += new Vector4(0f, 0f, MoveSpeed, 0f);
		}
		table.Reposition();
	}

	private void DisplayItemReserve()
	{
		// Mirrors the forward check with bounds -195 and 105, and hides the panel when done. For
		// the last suit, the scroll view position is updated at each step.
		if (moveDisplayPanel.baseClipRegion.x < -195f && moveDisplayPanel.baseClipRegion.z < 105f)
		{
			timerHandlerReserve.RemoveTimer();
			moveDisplayPanel.gameObject.SetActive(false);
			return;
		}
		if (moveDisplayPanel.baseClipRegion.x > -195f)
		{
			moveDisplayPanel.baseClipRegion -= new Vector4(MoveSpeed, 0f, 0f, 0f);
		}
		if (moveDisplayPanel.baseClipRegion.z > 105f)
		{
			moveDisplayPanel.baseClipRegion -= new Vector4(0f, 0f, MoveSpeed, 0f);
		}
		table.Reposition();
		if (isLastItem)
		{
			scrollView.UpdatePosition();
		}
	}
}

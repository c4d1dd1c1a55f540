/*
 * Offers one small purchase inside an activity. The pay item id comes from the activity's first
 * parameter, and its treasure-box data supplies the title price and the reward grid. Clicking buy
 * calls the pay helper with the price and product id. The trade response handler, registered at
 * init, shows the rewards when the returned order matches this product, then closes the panel and
 * flags the activity list for refresh.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class ActivityMiniPayCtrl : ActivityItem
{
	private OtomeVipData.PayItemTreasureBoxData payinfoData;

	public UILabel titleLab;

	public UILabel desLab;

	public UIScrollView scrollView;

	public UI_CommonDisplayItem displayItemPrefab;

	public UIGrid itemgGrid;

	private GridShowInfo<UI_CommonDisplayItem, DisplayItemInfo> itemGridInfos;

	private List<UI_CommonDisplayItem> cachedItems;

	protected override void InitItem()
	{
		InitViewPage();
		AddNetworkHandler(ProtoID.CMD_PAY_TRADE_RSP, OnTradeRsp);
	}

	protected override void Show()
	{
		payinfoData = GetMiniPurchaseData();
		if (payinfoData != null)
		{
			DisplayPage();
		}
	}

	private OtomeVipData.PayItemTreasureBoxData GetMiniPurchaseData()
	{
		// A missing or non-numeric first parameter leaves the id at 0, and that 0 is still passed
		// to the lookup.
		int result = 0;
		int.TryParse(base.localData.Param1, out result);
		OtomeVipData.PayItemInfoData payInfoDataById = SingletonVirtualDataBase<PayInfoDB>.Instance.GetPayInfoDataById(result);
		return OtomeVipData.PayItemTreasureBoxData.CreateTreasureBoxDataByPayData(payInfoDataById);
	}

	private void InitViewPage()
	{
		InitGrid();
	}

	private void InitGrid()
	{
		if (itemGridInfos == null)
		{
			// The grid wrapper is built once and reused by later calls, and each cell is activated
			// before it is filled.
			itemGridInfos = new GridShowInfo<UI_CommonDisplayItem, DisplayItemInfo>(displayItemPrefab, itemgGrid, cachedItems);
			itemGridInfos.InitCallback = delegate(UI_CommonDisplayItem ctrl, DisplayItemInfo data)
			{
				ctrl.gameObject.SetActive(true);
				ctrl.InitItem(data);
			};
		}
	}

	private void DisplayPage()
	{
		if (!string.IsNullOrEmpty(base.localData.Param2))
		{
			desLab.text = base.localData.Param2;
		}
		titleLab.text = string.Format(GameConstDB.Instance.GetConstByKey("MiniPayTitle"), payinfoData.Price);
		TweenControlTips.ShowTweenControl(base.gameObject);
		if (payinfoData != null)
		{
			UI_CommonLogic.ShowScrollGrid(itemGridInfos, payinfoData.DisplayItems);
		}
		else
		{
			Logger.LogError("[MiniPay]  paydata is Null");
		}
	}

	private void OnTradeRsp(Protocol proto)
	{
		if (payinfoData != null)
		{
			TradeRsp tradeRsp = proto.GetBody() as TradeRsp;
			// Zero means success. A successful trade for another product is ignored here, while
			// any failure shows the purchase-failed tip.
			if (tradeRsp.isSuccess == 0)
			{
				if (tradeRsp.orderInfo == payinfoData.ProductId.ToString())
				{
					AwardItemController.Show(payinfoData.GetAllRewardItem(), delegate
					{
						HidePanel(true);
					}, true, 6, false);
				}
			}
			else
			{
				TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("PurchaseFailed"));
			}
		}
	}

	public void OnDrawMiniPayClick()
	{
		AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
		if (payinfoData != null)
		{
			PCommonLogic.Pay(payinfoData.Price, payinfoData.ProductId);
		}
	}

	private void HidePanel(bool isReset)
	{
		// This is true only after a completed purchase and false when the user closes the panel.
		IsRefreshActivityList = isReset;
		TweenControlTips.HideTweenControl(base.gameObject, Hide);
	}

	public void OnHideClick()
	{
		HidePanel(false);
	}
}

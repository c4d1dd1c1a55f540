/*
 * Shows a usable item slot. The slot displays the owned count, the item's icon and a selection
 * marker. Show stores the item's config and a callback, and works out the item's diamond price. A
 * click either offers to buy the item when none is owned, or toggles the selection. Each selection
 * change reports the chosen item id to the callback, or 0 when the slot is deselected.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocols;

public class UsedItemShow : MonoBehaviour {

    public UILabel Count;
    public GameObject Selected;
    public UISprite Icon;

    /// <summary>
    /// Receives mData.id when the slot is selected and 0 when it is deselected.
    /// </summary>
    Action<int> onUsed;

    bool isSelected = false;

    bool needBuy = false;

    ItemData mData;

    UsedItemConfig config;

    /// <summary>
    /// The diamond price for one unit. It stays 0 when the item has no mall entry.
    /// </summary>
    int costNumber;

    public void Show(UsedItemConfig config, Action<int> onClick)
    {
        this.config = config;
        onUsed = onClick;

        int itemId = config.ItemId;

        mData = ItemDB.Instance.GetItemById(itemId);

        ItemMallData mall = SingletonVirtualDataBase<ItemMallDB>.Instance.GetItemMallDataById(itemId);
        if(mall!=null)
        {
            // Price divided by 100, times Discount, then rounded half up. For example, Price 333
            // and Discount 90 give 299.7 + 0.5, which truncates to 300.
            costNumber = (int)(mall.Price / 100f * mall.Discount + 0.5f);
        }

        if (Count && Selected && Icon)
        {
            Item packageItem = GameMainController.Instance.GetPackageNetData.GetItemById(itemId);
            // A purchase is needed when the item is missing from the package or its count is zero
            // or less.
            needBuy = packageItem == null ? true:false;
            if(packageItem != null)
            {
                needBuy = packageItem.Count <= 0 ? true : false;
            }

            Count.text = packageItem != null ? "x "+packageItem.Count :"x 0";
            Icon.spriteName = config.SpriteName;
            Selected.SetActive(false);
        }
    }

    /// <summary>
    /// Matches the single unit that the purchase request asks for. The slot shows "x 1" and can be
    /// selected afterwards.
    /// </summary>
    public void UpdateBuySuccess()
    {
        if (Count != null)
        {
            Count.text = "x 1";
        }

        needBuy = false;
    }

    public void UpdateSelectState(bool isSelected)
    {
        // The state is stored and the callback runs only when the Selected marker exists.
        if (Selected)
        {
            this.isSelected = isSelected;

            Selected.SetActive(isSelected);

            if (onUsed != null)
            {
                onUsed.Invoke(!isSelected ? 0 : mData.id);
            }
        }
    }

    public void OnItemClick()
    {
        if (mData == null)
        { return; }

        // With nothing owned, a click only opens the buy prompt and returns, so the selection does
        // not change. On confirm, one unit is bought for costNumber diamonds if the balance
        // allows. Otherwise the not-enough handler runs.
        if (needBuy)
        {
            TipsManager.Instance.ShowTips(TipsType.YesNo, string.Format(GameConstDB.Instance.GetConstByKey("BuyGoodsByDiamond"),
                                                                                                        mData.name, costNumber), delegate 
                                                                                                        {
                                                                                                            if (GlobalFunc.CheckTokenBalance(RewardType.Diamond, costNumber))
                                                                                                            {
                                                                                                                List<BuyGoodsItem> buyItems = new List<BuyGoodsItem>();
                                                                                                                buyItems.Add(new BuyGoodsItem { id = mData.id, count = 1 });
                                                                                                                PlayerBuyMerchandiseReq req = new PlayerBuyMerchandiseReq();
                                                                                                                req.items = buyItems;
                                                                                                                NetworkLogic.SendProto(req, false);
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                GlobalFunc.DoTokenNotEnough(RewardType.Diamond);
                                                                                                            }
                                                                                                        
                                                                                                        }, null,true);

            return;
        }

        isSelected = !isSelected;
        UpdateSelectState(isSelected);
    }
}

/*
 * Runs the wish selection popup for the evolution panel. Awake registers handlers for the buy-wish
 * response and for item updates. Show builds the wish list for one level below the current
 * evolution's EvolveLevel, sorts it and binds each entry to a slot with use and buy callbacks.
 * Using a wish reports it to EvolutionShow. Buying goes from ShowSure to the confirmation view,
 * then to OnSureBuyClick. The next item update notification then closes the confirmation and
 * rebuilds the list.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class EvolutionWishCtrl : NetworkBehaviour
{
    public EvolutionShow ShowCtrl;
    public EvolutionWishItem[] Wishs;
    public TweenControlTips ShowTween;
    public TweenControlTips SureTween;
    public UILabel CostValue;
    public UISprite CostIcon;
    public UILabel UiName;


    List<EvolutionWishData> wishs;

    void Awake()
    {
        AddNetworkHandler(ProtoID.CMD_MANUFACTURE_BUY_WISHING_RSP, OnManufactureBuyWishingRsp);
        AddNetworkHandler(ProtoID.CMD_ITEM_UPDATE_NTF, OnItemUpdateNtf);
    }

    public void Show()
    {
        OpenShow();
        UpdateView();
    }

    void UpdateView()
    {
        // Wishes come from the level one below the dress's EvolveLevel.
        int level = ShowCtrl.CurEvolutionData.EvolveLevel - 1;
        wishs = SingletonVirtualDataBase<EvolutionWishDB>.Instance.GetWishsByLevel(level);
        wishs.Sort(SortWish);
        // Slots beyond the list length are hidden.
        for (int i = 0; i < Wishs.Length; i++)
        {
            if (wishs.Count > i)
            {
                Wishs[i].gameObject.SetActive(true);
                Wishs[i].Show(wishs[i], UseItem, ShowSure, ShowCtrl.CurWishData);
            }
            else
            {
                Wishs[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Comparer: wishes the player holds sort before ones they don't, then by Percent, highest
    /// first. For example, holding 0 of m and 2 of n returns 1, so m goes after n; if both are held
    /// with 30 and 50, it returns 20 and m goes after n.
    /// </summary>
    int SortWish(EvolutionWishData m, EvolutionWishData n)
    {
        int countM = GetCount(m.Id);
        int countN = GetCount(n.Id);
        if (countM == 0 && countN != 0)
        {
            return 1;
        }
        else if (countM != 0 && countN == 0)
        {
            return -1;
        }
        return n.Percent - m.Percent;
    }

    int GetCount(int id)
    {
        int value = 0;
        Item item = GameMainController.Instance.GetPackageNetData.GetItemById(id);
        if (item != null)
        {
            value = item.Count;
        }
        return value;
    }

    public void ShowSure(EvolutionWishItem item)
    {
        if (item != null && item.CurData != null)
        {
            // Opens the confirmation only for a positive BuyCount the player can afford.
            // Otherwise, if the Recharge module is shielded, a tip is shown; if not, the popup
            // hides and then asks about paying.
            if (item.BuyCount > 0 && CheckCanBuy(item.CurData, item.BuyCount))
            {
                curBuyItem = item;
                if (CostIcon)
                {
                    CostIcon.spriteName = item.UiCostIcon.spriteName;
                }
                CostValue.SetText(item.UiCostValue.text);
                UiName.SetText(string.Format(GameConstDB.Instance.GetConstByKey("EvolutionBuySue"),item.BuyCount,item.CurData.Name));
                OpenSure();
            }
            else
            {
                if (SystemShield.CheckMoudleIsShield(GameMoudle.Recharge))
                {
                    TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("DiamondNotEnough"));
                }
                else
                {
                    if (ShowTween)
                    {
                        ShowTween.HideTweenControl(ShowPay);
                    }
                }
            }
        }
    }

    void ShowPay()
    {
        // Show is passed for both choices so the wish list can reopen afterwards.
        TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("NotEnoughDiamondsBuy"), () => { UIPayCtrl.ShowPayInfoPanel(Show); }, Show, true);
    }

    bool CheckCanBuy(EvolutionWishData curData, int buyCount)
    {
        // A diamond price takes precedence over gold, and the total is price times count, e.g. 20
        // × 3 checks 60 diamonds; with neither price set, buying is refused.
        if (curData.Diamond > 0)
        {
            return GlobalFunc.CheckTokenBalance(RewardType.Diamond, curData.Diamond * buyCount);
        }
        else if (curData.Gold > 0)
        {
            return GlobalFunc.CheckTokenBalance(RewardType.Gold, curData.Gold * buyCount);
        }
        return false;
    }

    /// <summary>
    /// IsUse true selects this wish and false clears it. Every other slot's use button is switched
    /// off so that only one wish stays selected.
    /// </summary>
    void UseItem(EvolutionWishItem item)
    {
        if (item != null && item.CurData != null)
        {
            if (item.IsUse)
            {
                ShowCtrl.SetUseResult(item.CurData);
            }
            else
            {
                ShowCtrl.SetUseResult(null);
            }
        }
        for (int i = 0; i < Wishs.Length; i++)
        {
            if (Wishs[i] != item)
            {
                Wishs[i].SetUseBtn(false);
            }
        }
    }

    public void OnSureBuyClick()
    {
        ManufactureBuyWishingReq req = new ManufactureBuyWishingReq();

        // Relies on curBuyItem having been stored by ShowSure before the confirm button is
        // pressed.
        req.itemId = curBuyItem.CurData.Id;
        req.itemCount = curBuyItem.BuyCount;

        NetworkLogic.SendProto(req, false);
        // Marks that the next item update belongs to this purchase.
        isBuy = true;
    }

    public void OpenShow()
    {
        gameObject.SetActive(true);
        if (CheckTween())
        {
            ShowTween.gameObject.SetActive(true);
            SureTween.gameObject.SetActive(false);
            ShowTween.ShowTweenControl();
        }
    }

    public void CloseShow()
    {
        if (CheckTween())
        {
            // The object is deactivated only once the hide tween finishes.
            ShowTween.HideTweenControl(() => { gameObject.SetActive(false); });
        }
    }
    public void OpenSure()
    {
        if (CheckTween())
        {
            // Swaps from the list to the confirmation view after the list's hide tween completes;
            // CloseSure reverses the swap.
            ShowTween.HideTweenControl(() => {
                ShowTween.gameObject.SetActive(false);
                SureTween.gameObject.SetActive(true);
                SureTween.ShowTweenControl();
            });
        }
    }
    public void CloseSure()
    {
        if (CheckTween())
        {
            SureTween.HideTweenControl(() => {
                SureTween.gameObject.SetActive(false);
                ShowTween.gameObject.SetActive(true);
                ShowTween.ShowTweenControl();
            });
        }
    }

    bool CheckTween()
    {
        if (ShowTween != null && SureTween != null)
        {
            return true;
        }
        return false;
    }

    public void OnManufactureBuyWishingRsp(Protocol proto)
    {
        var body = (ManufactureBuyWishingRsp)proto.GetBody();
        // Error code 0 means success; the view refresh then comes from OnItemUpdateNtf, not from
        // here.
        if ((uint)body.errorCode == 0)
            return;

        GlobalFunc.ShowNetworkError(body.errorCode);
    }

    void OnItemUpdateNtf(Protocol proto)
    {
        // Item updates without a pending purchase are ignored; after one purchase the flag is
        // cleared so later updates are not handled.
        if (isBuy)
        {
            CloseSure();
            UpdateView();
            isBuy = false;
        }
    }

    EvolutionWishItem curBuyItem;
    bool isBuy = false;
}

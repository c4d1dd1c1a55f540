/*
 * Shows the evolution panel for one dress. Show loads EvolutionData by id and fills the material
 * slots, the cloth slot, the gold cost, the success rates and the button pulse. It also clears any
 * selected wish. OnEvolutionClick checks gold and materials, sends the evolve request with the
 * selected wish id, and blocks further clicks until EndEvolution is called. EvolutionWishCtrl
 * reports wish choices through SetUseResult, which recalculates the displayed rates. A separate
 * used-item choice from UsedItemShow is stored by id and reported by IsUsedItem.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// Matched by UsedLevel in GetUsedItemByLevel; the first match wins.
/// </summary>
[System.Serializable]
public class UsedItemConfig
{
    public int UsedLevel;
    public int ItemId;
    public string SpriteName;
}

public class EvolutionShow : MonoBehaviour
{
    public List<UsedItemConfig> UsedItems = new List<UsedItemConfig>();

    public EvolutionWishCtrl WishCtrl;

    public UILabel CostGold;

    public ManufactureMaterialShow[] Materials;

    public ManufactureMaterialShow Cloth;

    public GameObject Evolution;
    TweenScale canDrawAnim;

    public EvolutionData CurEvolutionData
    {
        get { return mEvoData; }
    }

    public void Show(int itemId)
    {
        // An unknown id leaves the panel and mEvoData as they were.
        EvolutionData data = ManufactureEvolutionDB.Instance.GetEvolutionDataById(itemId);
        if (data != null)
        {
            mEvoData = data;

            for( int i = 0; i < Materials.Length; ++i )
            {
                // Each slot is hidden first, so slots beyond the material count stay hidden.
                Materials[i].gameObject.SetActive(false);
                if (data.Materials.Count > i)
                {
                    Materials[i].ShowMaterial(data.Materials[i].ItemId, data.Materials[i].Count, false);
                }
            }

            int tail = data.Materials.Count;
            if (Cloth && tail != 0)
            {
                // The last material is also shown in the Cloth slot, with the final flag set to
                // true.
                Cloth.ShowMaterial(data.Materials[tail - 1].ItemId, data.Materials[tail - 1].Count, true);
            }
            if (CostGold)
            {
                CostGold.text = data.CostGold.ToString();
            }
            // Any earlier wish is cleared for each new dress; SetUseResult already calls
            // SetPercent, so the next line repeats it.
            SetUseResult(null);
            SetPercent();
            UpdateEvolutionBtnState(data);
            gameObject.SetActive(true);
        }

    }

    void UpdateEvolutionBtnState(EvolutionData data)
    {
        // The scale is reset so the pulse starts from normal size. When upgrading is not possible,
        // the previous pulse tween is only disabled.
        Evolution.transform.localScale=Vector3.one;
        if (CanUpgrade(data,false))
        {
            canDrawAnim = GlobalFunc.ShowScaleEffect(Evolution);
            canDrawAnim.enabled = true;
        }
        else
        {
            if (canDrawAnim != null)
                canDrawAnim.enabled = false;
        }
    }

    bool CanUpgrade(EvolutionData data,bool showTips)
    {
        // Gold is checked before materials, and the first failure returns, so at most one tip is
        // shown.
        if (GameMainController.Instance.MainActor.RoleAttribute.Gold < data.CostGold)
        {
            if (showTips)
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("NotEnoughGold"));
            }
            return false;
        }
        foreach (MaterialEntry materialEntry in data.Materials)
        {
            if(!CheckMaterial(materialEntry.ItemId,materialEntry.Count))
            {
                if (showTips)
                {
                    TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("MaterialNotEnough"));
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// An item missing from the package counts as none held; a held stack below needCount also fails.
    /// </summary>
    bool CheckMaterial(int itemId, int needCount)
    {
        Item item = GameMainController.Instance.GetPackageNetData.GetItemById(itemId);
        if (item != null)
        {
            if (item.Count < needCount)
            {
                return false;
            }
            return true;
        }
        return needCount <= 0;
    }

    public void OnEvolutionClick()
    {
        // Set after the request is sent and cleared only by EndEvolution, so repeat clicks while a
        // request is waiting are ignored.
        if (isEvolutioning)
        {
            return;
        }
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        if (!CanUpgrade(mEvoData, true))
        {
            return;
        }
        ManufactureEvolveDressReq manuReq = new ManufactureEvolveDressReq();
        manuReq.productDressId = mEvoData.Id;
        // 0 is sent when no wish is selected.
        manuReq.supplicationId = (curWishData != null) ? curWishData.Id : 0;
        NetworkLogic.SendProto(manuReq, false);
        AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger7);
        isEvolutioning = true;
    }

    public void EndEvolution()
    {
        isEvolutioning = false;
    }

    public bool IsUsedItem()
    {
        return usedItemId != 0 ? true : false;
    }

    public void UpdateUsedItem(int level)
    {
        UsedItemConfig usedItem = GetUsedItemByLevel(level);
        if (usedItem != null && UsedItem)
        {
            UsedItem.Show(usedItem, OnUsedItem);
        }
    }

    public void UseItem(int level)
    {
        UpdateUsedItem(level);
        UsedItem.UpdateSelectState(true);
    }

    public void UpdateBuySuccess()
    {
        if (UsedItem)
        {
            UsedItem.UpdateBuySuccess();
            UsedItem.UpdateSelectState(true);
        }
    }

    UsedItemConfig GetUsedItemByLevel(int level)
    {
        return UsedItems.Find(m => m.UsedLevel == level);
    }

    void OnUsedItem(int itemId)
    {
        usedItemId = itemId;
    }

    public EvolutionWishData CurWishData
    {
        get { return curWishData; }
        set { curWishData = value; }
    }

    /// <summary>
    /// Set by Show; SetPercent reads it, so Show with a valid id must come before any call that
    /// needs rates.
    /// </summary>
    EvolutionData mEvoData;
    bool isEvolutioning = false;

    public UsedItemShow UsedItem;
    int usedItemId = 0;

    public UISprite UiWishIcon;
    EvolutionWishData curWishData;

    public UILabel UiLowPercent;
    public UILabel UiHighPercent1;
    public UILabel UiHighPrecent2;

    public GameObject LowGo;
    public GameObject HighGo;

    public void OnWishItemClick()
    {
        if (WishCtrl)
        {
            WishCtrl.Show();
        }
    }

    public void SetUseResult(EvolutionWishData data)
    {
        curWishData = data;
        if (curWishData != null)
        {
            ItemData itemData = ItemDB.Instance.GetItemById(curWishData.Id);
            if (itemData != null)
            {
                UiWishIcon.gameObject.SetActive(true);
                UiWishIcon.atlas = itemData.atlas;
                UiWishIcon.spriteName = itemData.icoName;
            }
        }
        else
        {
            UiWishIcon.gameObject.SetActive(false);
        }
        SetPercent();
    }

    void SetPercent()
    {
        // The bonus is the wish percent scaled by the base rate, using integer division. For
        // example, base 40 with wish 50 gives 20, for a total of 60. Base 33 with wish 10 gives 3,
        // since 330/100 is cut down to 3.
        int lowPercent = mEvoData.Percent;
        int highPercent = 0;
        if (curWishData != null)
        {
            highPercent = curWishData.Percent * lowPercent / 100;
        }
        int realPercent = lowPercent + highPercent;

        if (LowGo && HighGo)
        {
            // A bonus that rounds to 0 (e.g. base 5 with wish 10) shows the plain layout even
            // though a wish is selected.
            if (highPercent != 0)
            {
                UiHighPercent1.gameObject.SetActive(true);
                UiHighPrecent2.gameObject.SetActive(true);
                UiLowPercent.gameObject.SetActive(false);
                // The first high label shows the base rate and the second shows the bonus.
                UiHighPercent1.SetText(mEvoData.Percent.ToString() + "%");
                UiHighPrecent2.SetText(highPercent.ToString()+"%");
            }
            else
            {
                UiLowPercent.gameObject.SetActive(true);
                UiHighPercent1.gameObject.SetActive(false);
                UiHighPrecent2.gameObject.SetActive(false);
                UiLowPercent.SetText(mEvoData.Percent.ToString() + "%");
            }

            // For example, base 60 with wish 80 gives 60+48 = 108, so HighGo is shown. Labels and
            // objects change only when both LowGo and HighGo are assigned.
            LowGo.SetActive((realPercent < 100) ? true : false);
            HighGo.SetActive((realPercent >= 100) ? true : false);
        }
    }
}

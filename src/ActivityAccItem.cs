/*
 * Binds one cumulative-recharge reward tier to a list row. DisplayItemInfo stores the tier data,
 * fills the threshold label and the reward grid, then refreshes the draw state. UpdateState sets
 * the owned marker, the draw button's visibility and clickability, and the suit-part banner from
 * the tier's DrawState and RewardSuitId. A click on the draw button while the stored state is
 * CanDraw is passed up as the tier ID through DrawHandler, which the owning list assigns. That
 * list later calls UpdateState with the same ID to refresh the row.
 */
using Protocols;
using System.Collections.Generic;
using UnityEngine;

public class ActivityAccItem : MonoBehaviour
{
    public UILabel rechedLab;
    public UISprite IsOwn;
    public GameObject LastPartGameobject;
    public UIButton DrawBtn;
    public GameObject IsownBg;
    public UILabel LastPartLabel;

    /// <summary>
    /// Tier data set by DisplayItemInfo; UpdateState and OnShowDetailClick dereference it, so
    /// DisplayItemInfo must run before them.
    /// </summary>
    OtomeVipData.PayAccountRechargeData payAccData;
    /// <summary>
    /// Snapshot of DrawState taken in UpdateState; OnDrawItemClick checks this copy, so a change in
    /// the data only affects clicks after UpdateState runs again.
    /// </summary>
    OtomeVipData.PayAccountRechargeData.DrawStateEnum itemState;

    public System.Action<int> DrawHandler;

    public int DrawItemId
    {
        // Returns 0 while no tier is bound, so pooled rows that were never filled report 0 instead
        // of throwing.
        get { if (payAccData == null) return 0; else return payAccData.ID; }
    }

    #region GridItems

    List<UI_CommonDisplayItem> cachedItems = new List<UI_CommonDisplayItem>();
    public UIGrid itemGrid;

    public UI_CommonDisplayItem itemPrefab;
    public UIScrollView scorllView;

    GridShowInfo<UI_CommonDisplayItem, RewardItem> gridItems;
    #endregion


    /// <summary>
    /// 活动信息
    /// </summary>
    public void DisplayItemInfo(OtomeVipData.PayAccountRechargeData accData)
    {
        payAccData = accData;
        rechedLab.text = string.Format(GameConstDB.Instance.GetConstByKey("AccRechargeDes"), accData.Recharge);
        ShowItems();
        UpdateState(payAccData.ID);
    }
    private void ShowItems()
    {
        InitGrid();
        UI_CommonLogic.ShowScrollGrid<UI_CommonDisplayItem, Protocols.RewardItem>(gridItems, payAccData.AwardRewardItems);
    }

    private void InitGrid()
    {
        if (gridItems == null)
        {
            // Built once; the same prefab, grid and cachedItems list are handed over on every
            // later display.
            gridItems = new GridShowInfo<UI_CommonDisplayItem, Protocols.RewardItem>(itemPrefab, itemGrid, cachedItems);
            gridItems.InitCallback = (item, rewardItem) =>
            {
                item.InitItem(rewardItem);
            };
        }
    }

    public void UpdateState(int itemId)
    {
        // Only the row bound to this tier reacts; other IDs leave it unchanged.
        if (itemId != payAccData.ID) return;
        itemState = payAccData.DrawState;
        IsOwn.enabled = itemState == OtomeVipData.PayAccountRechargeData.DrawStateEnum.HasDraw;
        DrawBtn.gameObject.SetActive(itemState != OtomeVipData.PayAccountRechargeData.DrawStateEnum.HasDraw);

        // Example: CanDraw gives a visible, enabled button in Normal state; CannotDraw keeps it
        // visible but Disabled with its collider off so no click arrives; HasDraw hides it and
        // shows the owned marker.
        var drawBtnAvaliable = (itemState == OtomeVipData.PayAccountRechargeData.DrawStateEnum.CanDraw);
        DrawBtn.enabled = drawBtnAvaliable;
        DrawBtn.collider.enabled = drawBtnAvaliable;
        DrawBtn.SetState(drawBtnAvaliable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);

        // A nonzero RewardSuitId means this tier grants a suit part, so the banner is shown; the
        // label is only rewritten when the suit lookup succeeds, otherwise it keeps its previous
        // text.
        if (payAccData.RewardSuitId != 0)
        {
            IsownBg.SetActive(true);
            LastPartGameobject.SetActive(true);
            SuitData partData = SuitdataDB.Instance.GetSuitData(payAccData.RewardSuitId);
            if (partData != null)
            {
                LastPartLabel.text = string.Format(GameConstDB.Instance.GetConstByKey("SuitCollect"), partData.SuitName);
            }
        }
        else
        {
            IsownBg.SetActive(false);
            LastPartGameobject.SetActive(false);
        }
    }

    #region 按钮点击

    public void OnShowDetailClick()
    {
        if (payAccData.IconItemId != 0)
        {
            DetailController.ShowItemDetail(payAccData.IconItemId, new string[0]);
        }
    }
    public void OnDrawItemClick()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        // The click sound plays even when the tier cannot be drawn; the request is only forwarded
        // while the snapshot state is CanDraw.
        if (DrawHandler != null && itemState == OtomeVipData.PayAccountRechargeData.DrawStateEnum.CanDraw)
        {
            DrawHandler(payAccData.ID);
        }

    }
    #endregion
}

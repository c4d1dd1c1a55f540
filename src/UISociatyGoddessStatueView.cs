/*
 * Fills the statue page's price, gain and count labels, and turns button clicks into calls on
 * handlers that a controller assigns. InitDonatePriceInfoData stores the two donation entries in a
 * fixed order: clean at index 0 and repair at index 1. The label arrays and UpdateTimesInfoLab's
 * used counts are read with those same indexes. UpdateTimesInfoLab reads its counts from the
 * shared SociatyNetDatas, so it can run again after a donation or wish without being passed any
 * data. Stone donation goes to the StoneDonate panel inherited from the base view.
 */
using System;
using Otome.SocialDatas;
using UnityEngine;

/// <summary>
/// The goddess statue: the two kinds of worship with their prices and gains, the wish whose
/// blessing lasts until its end time, the statue's level, and the stone donation.
/// </summary>
public class UISociatyGoddessStatueView : UISociatyBuildingView
{
    public UILabel[] PriceLabels;
    public UILabel[] BenefitLabels;
    public UILabel[] TimesLabels;
    public UILabel WishTimesLabel;
    public UILabel WishCostLabel;
    public UILabel DurationLabel;
    public Action<SociatyGoddessStatueCtrl.WishCostType> DoDonateHandler;
    public Action PrayHandler;
    public Action DonateStoneHistoryHandler;
    public Action ShowDonateStoneHandler;
    /// <summary>
    /// Index 0 is the clean entry and index 1 the repair entry. It stays null until
    /// InitDonatePriceInfoData runs, and UpdateTimesInfoLab checks for that.
    /// </summary>
    private SociatyDonateData[] m_DonateDatas;

    public void InitDonatePriceInfoData(SociatyDonateData cleanData, SociatyDonateData repairData)
    {
        m_DonateDatas = new SociatyDonateData[] { cleanData, repairData };
        for (int i = 0; i < m_DonateDatas.Length; ++i)
        {
            // A missing entry leaves that slot's price and gain labels as they were.
            if (m_DonateDatas[i] == null)
            {
                continue;
            }
            PriceLabels[i].text = m_DonateDatas[i].Price.ToString();
            BenefitLabels[i].text = m_DonateDatas[i].GetBenefitInfoText;
        }
        UpdateTimesInfoLab();
    }

    public void UpdateDruationTimeInfo(DateTime endTime)
    {
        // The label shows only while the end time is still ahead of server time. The text is
        // written either way, so an end time an hour past keeps its text but is hidden.
        bool active = endTime > SyncTime.CurServerTime;
        DurationLabel.gameObject.SetActive(active);
        DurationLabel.text = endTime.ToString("MM-dd HH:mm");
    }

    public void UpdateTimesInfoLab()
    {
        SociatyNetDatas netDatas = NetDataMgr.GetNetData<SociatyNetDatas>();
        int[] used = new int[] { netDatas.CleanDonateTimes, netDatas.RepariDonateTimes };
        // The loop stops at the shorter of TimesLabels and the stored entries, and fills no rows
        // before the first InitDonatePriceInfoData call. The wish labels below are still filled.
        for (int i = 0; i < TimesLabels.Length && m_DonateDatas != null && i < m_DonateDatas.Length; ++i)
        {
            if (m_DonateDatas[i] != null)
            {
                // Shows uses so far over the daily cap: 2 clean donations against a DailyCount of
                // 5 read "2/5".
                TimesLabels[i].text = string.Format("{0}/{1}", used[i], m_DonateDatas[i].DailyCount);
            }
        }
        // Wish count over the daily wish cap, both read from the net data.
        WishTimesLabel.text = string.Format("{0}/{1}", netDatas.WishTimes, netDatas.DailyMaxCanWishTime);
        WishCostLabel.text = netDatas.WishCostDiamond.ToString();
    }

    public void RegDonateConfrimAction(Action<int> confirmAction)
    {
        // Confirming in the stone panel calls this action with the chosen count.
        StoneDonate.ConfirmAction = confirmAction;
    }

    public void ShowDonateStoneView()
    {
        StoneDonate.ShowDonate();
    }

    /// <summary>
    /// The clean button pays with gold and the repair button with diamonds.
    /// </summary>
    public void OnClickClean() { DoDonate(SociatyGoddessStatueCtrl.WishCostType.Gold); }
    public void OnClickRepair() { DoDonate(SociatyGoddessStatueCtrl.WishCostType.Diamond); }
    public void OnClickPray() { GlobalFunc.InvokeDelegate(PrayHandler); }
    public void OnClickHistory() { GlobalFunc.InvokeDelegate(DonateStoneHistoryHandler); }
    public void OnClickDonateStone() { GlobalFunc.InvokeDelegate(ShowDonateStoneHandler); }

    private void DoDonate(SociatyGoddessStatueCtrl.WishCostType type)
    {
        if (DoDonateHandler != null)
        {
            DoDonateHandler(type);
        }
    }
}

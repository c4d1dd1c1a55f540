using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The guild mall's hall: its level and stones, the ways to its two shops, and the stone
/// donation.
/// </summary>
public class UISociatyMallMainView : MonoBehaviour
{
    public GameObject MainPage;
    public UILabel LevelLabel;
    public UILabel StoneLabel;
    public UISociatyStoneDonate StoneDonate;
    public Action BackHandler;
    public Action OnToRecordHandler;
    public Action ShowDonateHandler;
    public Action ToJumboCourtHandler;
    public Action ToTaoleleHandler;

    public void DisplayMainPage()
    {
        gameObject.SetActive(true);
        MainPage.SetActive(true);
    }

    public void HideMainPage()
    {
        MainPage.SetActive(false);
    }

    public void UpdateMainPageLab(BuildingInfo info)
    {
        if (info == null)
        {
            return;
        }
        LevelLabel.text = info.level.ToString();
        StoneLabel.text = info.stone.ToString();
    }

    public void RegDonateAction(Action<int> donateAction)
    {
        StoneDonate.ConfirmAction = donateAction;
    }

    public void ShowDonateView()
    {
        StoneDonate.ShowDonate();
    }

    public void ShowDonateStoneRecord(List<BuildingRecord> records)
    {
        StoneDonate.ShowRecord(records);
    }

    public void ShowUpgradeInfo(UISociatyBuildingUpgradeView upgradeView, BuildingLevelupRecord record)
    {
        upgradeView.ShowBuildingUpgradeView(record);
    }

    public void OnClickBack() { GlobalFunc.InvokeDelegate(BackHandler); }
    public void OnClickRecord() { GlobalFunc.InvokeDelegate(OnToRecordHandler); }
    public void OnClickDonate() { GlobalFunc.InvokeDelegate(ShowDonateHandler); }
    public void OnClickJumboCourt() { GlobalFunc.InvokeDelegate(ToJumboCourtHandler); }
    public void OnClickTaolele() { GlobalFunc.InvokeDelegate(ToTaoleleHandler); }
}

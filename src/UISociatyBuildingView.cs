using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// What the guild's buildings show alike: the building's level and stones, its stone donation with
/// the donors' record, the level-up record and the way back.
/// </summary>
public class UISociatyBuildingView : MonoBehaviour
{
    public UILabel LevelLabel;
    public UILabel StoneLabel;
    public UISociatyStoneDonate StoneDonate;
    public Action BackHandler;

    public void UpdateMainPageLab(BuildingInfo info)
    {
        if (info == null)
        {
            return;
        }
        LevelLabel.text = info.level.ToString();
        StoneLabel.text = info.stone.ToString();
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
}

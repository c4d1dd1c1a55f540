/*
 * Fills the building level-up notice from one record and shows it; closing only hides it.
 */
using Protocols;
using UnityEngine;

/// <summary>
/// Tells that a guild building went up a level.
/// </summary>
public class UISociatyBuildingUpgradeView : MonoBehaviour
{
    public UILabel BuildingLabel;
    public UILabel LevelLabel;
    public UILabel TimeLabel;

    public void ShowBuildingUpgradeView(BuildingLevelupRecord record)
    {
        BuildingLabel.text = record.type.ToString();
        LevelLabel.text = record.level.ToString();
        // The format gives year, month, day, hours and minutes, with no seconds.
        TimeLabel.text = record.t.ToString("yyyy-MM-dd HH:mm");
        gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Shows one member's figures and keeps the given MemberNetInfo in InitData. A listener that
 * receives the item through the ClickMemberItem message can read which member was clicked, and the
 * member list finds items by role id through it. The selected mark is optional and is skipped when
 * unassigned.
 */
using Protocols;
using UnityEngine;

/// <summary>
/// One guild member: name, level, position and activity.
/// </summary>
public class UISociatyMemberItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel PositionLabel;
    public UILabel WeeklyActLabel;
    public UILabel GrossActLabel;
    public GameObject SelectedMark;

    public MemberNetInfo InitData { get; private set; }

    public void ShowItem(MemberNetInfo info)
    {
        InitData = info;
        NameLabel.text = info.RawInfo.name;
        LevelLabel.text = info.RawInfo.level.ToString();
        PositionLabel.text = info.Position;
        WeeklyActLabel.text = info.RawInfo.weeklyAct.ToString();
        GrossActLabel.text = info.RawInfo.grossAct.ToString();
        gameObject.SetActive(true);
    }

    public void SetSelected(bool isSelected)
    {
        if (SelectedMark != null)
        {
            SelectedMark.SetActive(isSelected);
        }
    }

    public void OnClickItem()
    {
        Messenger<MsgSociaty>.Broadcast<UISociatyMemberItem>(MsgSociaty.ClickMemberItem, this);
    }
}

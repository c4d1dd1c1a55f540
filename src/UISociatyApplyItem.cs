/*
 * Shows one join request and keeps it as InitData. Clicks are broadcast on the MsgSociaty
 * messenger: the item itself for selection, and the requester's role id with true or false for
 * agree or refuse.
 */
using Protocols;
using UnityEngine;

/// <summary>
/// One request to join the guild, with agree and refuse.
/// </summary>
public class UISociatyApplyItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel VipLabel;
    public UILabel ClothesLabel;
    public GameObject SelectedMark;

    public ApplyInfo InitData { get; private set; }

    public void ShowItem(ApplyInfo info)
    {
        // Stored first because the agree and refuse broadcasts read roleId from it; before any
        // ShowItem call it is null.
        InitData = info;
        NameLabel.text = info.name;
        LevelLabel.text = info.level.ToString();
        VipLabel.text = info.vip.ToString();
        ClothesLabel.text = info.clothesCount.ToString();
        gameObject.SetActive(true);
    }

    public void SetSelected(bool isSelected)
    {
        // SelectedMark is optional; without it, selection shows nothing.
        if (SelectedMark != null)
        {
            SelectedMark.SetActive(isSelected);
        }
    }

    public void OnClickItem()
    {
        Messenger<MsgSociaty>.Broadcast<UISociatyApplyItem>(MsgSociaty.ClickApplyItem, this);
    }

    public void OnClickAgree()
    {
        Messenger<MsgSociaty>.Broadcast<ulong, bool>(MsgSociaty.ProcApply, InitData.roleId, true);
    }

    public void OnClickRefuse()
    {
        Messenger<MsgSociaty>.Broadcast<ulong, bool>(MsgSociaty.ProcApply, InitData.roleId, false);
    }
}

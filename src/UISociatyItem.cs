/*
 * Shows one guild row and reports clicks through the MsgSociaty messenger. The apply button sends
 * the item itself, so a listener can read SociatyId and later switch CanApply. A click on the row
 * sends the stored guild info. The apply controls show only for a player without a guild.
 */
using UnityEngine;

/// <summary>
/// One guild in the rank or search list; a player without a guild may apply to it.
/// </summary>
public class UISociatyItem : MonoBehaviour
{
    public UILabel RankLabel;
    public UILabel NameLabel;
    public UILabel IdLabel;
    public UILabel LevelLabel;
    public UILabel MemberLabel;
    public UISprite BadgeSprite;
    public UIButton ApplyButton;
    public GameObject AppliedMark;
    private SociatyNetInfo m_Info;

    public int SociatyId
    {
        // Returns 0 before the first Show call.
        get { return m_Info != null ? m_Info.RawInfo.id : 0; }
    }

    public bool CanApply
    {
        set
        {
            // False greys out the button and shows the applied mark; true does the reverse.
            ApplyButton.isEnabled = value;
            AppliedMark.SetActive(!value);
        }
    }

    public void Show(SociatyNetInfo info, bool hasSociaty)
    {
        m_Info = info;
        RankLabel.text = info.RawInfo.rank.ToString();
        NameLabel.text = info.RawInfo.name;
        IdLabel.text = info.ShowId.ToString();
        LevelLabel.text = info.RawInfo.level.ToString();
        MemberLabel.text = string.Format("{0}/{1}", info.RawInfo.member, info.MaxMember);
        BadgeSprite.spriteName = info.BadgeName;
        // A player in a guild sees neither the button nor the mark. Otherwise, a guild already
        // applied to shows the mark and a disabled button.
        ApplyButton.gameObject.SetActive(!hasSociaty);
        AppliedMark.SetActive(!hasSociaty && info.RawInfo.apply);
        ApplyButton.isEnabled = !info.RawInfo.apply;
        gameObject.SetActive(true);
    }

    public void OnClickApply()
    {
        Messenger<MsgSociaty>.Broadcast<UISociatyItem>(MsgSociaty.ApplySociaty, this);
    }

    public void OnClickItem()
    {
        Messenger<MsgSociaty>.Broadcast<SociatyNetInfo>(MsgSociaty.ShowSociatyDetail, m_Info);
    }
}

/*
 * Fills the detail panel of one guild from a SociatyNetInfo. It mixes raw network fields with
 * derived ones such as ShowId, MaxMember and BadgeName.
 */
using UnityEngine;

/// <summary>
/// The details of one guild.
/// </summary>
public class UISociatyDetailItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel IdLabel;
    public UILabel LevelLabel;
    public UILabel MemberLabel;
    public UILabel PresidentLabel;
    public UILabel ActLabel;
    public UILabel SummaryLabel;
    public UISprite BadgeSprite;

    public void Show(SociatyNetInfo info)
    {
        NameLabel.text = info.RawInfo.name;
        IdLabel.text = info.ShowId.ToString();
        LevelLabel.text = info.RawInfo.level.ToString();
        // Members against the limit; for example, 12 members of 30 reads 12/30.
        MemberLabel.text = string.Format("{0}/{1}", info.RawInfo.member, info.MaxMember);
        PresidentLabel.text = info.RawInfo.president;
        ActLabel.text = info.RawInfo.weeklyAct.ToString();
        SummaryLabel.text = info.RawInfo.summary;
        BadgeSprite.spriteName = info.BadgeName;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

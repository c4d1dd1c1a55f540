using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The stamina friends sent: one row per gift and the draws left today; a click draws the gift,
/// sending one back when the toggle says so.
/// </summary>
public class UIFriendDrawView : MonoBehaviour
{
    public UILabel RemainLabel;
    public UIToggle FeedbackToggle;
    public UILabel GiftPrefab;
    public UIGrid GiftGrid;
    private List<UILabel> m_Rows = new List<UILabel>();

    public void Show(int staminaRemain, List<Protocols.GiftInfo> gifts)
    {
        RemainLabel.text = staminaRemain.ToString();
        List<string> texts = new List<string>();
        foreach (Protocols.GiftInfo gift in gifts)
        {
            texts.Add(string.Format("{0} {1:MM-dd HH:mm}", gift.name, gift.giftTime));
        }
        UILabelRows.Show(GiftPrefab, GiftGrid, m_Rows, texts, index =>
            Messenger<MsgFriends>.Broadcast<Protocols.GiftInfo, bool>(MsgFriends.DrawStamina, gifts[index], FeedbackToggle.value));
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

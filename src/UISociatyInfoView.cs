/*
 * Fills the guild card from a SociatyNetInfo and a log list, and broadcasts the player's edits and
 * leave requests over the MsgSociaty messenger instead of acting on them. The IsMaster and
 * CanModify setters only switch controls, so the caller decides who may disband or edit.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The guild's card and notice board: name, level, members and summary, which the president and
/// vice president may edit, and the guild's log. The president may disband, the others quit.
/// </summary>
public class UISociatyInfoView : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel IdLabel;
    public UILabel LevelLabel;
    public UILabel ExpLabel;
    public UILabel MemberLabel;
    public UISprite BadgeSprite;
    public UIInput SummaryInput;
    public GameObject DisbandButton;
    public GameObject QuitButton;
    public UILabel LogPrefab;
    public UIGrid LogGrid;
    /// <summary>
    /// Passed to UILabelRows.Show on each log update and kept for the view's whole life.
    /// </summary>
    private List<UILabel> m_LogRows = new List<UILabel>();

    public bool IsMaster
    {
        set
        {
            // Disband and quit never show together: true shows only disband, false shows only
            // quit.
            DisbandButton.SetActive(value);
            QuitButton.SetActive(!value);
        }
    }

    public bool CanModify
    {
        // With the input's collider off, the summary takes no clicks and cannot be edited.
        set { SummaryInput.GetComponent<Collider>().enabled = value; }
    }

    public void Show(SociatyNetInfo info, List<GuildPost> logs)
    {
        gameObject.SetActive(true);
        NameLabel.text = info.RawInfo.name;
        IdLabel.text = info.ShowId.ToString();
        LevelLabel.text = info.RawInfo.level.ToString();
        ExpLabel.text = string.Format("{0}/{1}", info.Exp, info.MaxExp);
        MemberLabel.text = string.Format("{0}/{1}", info.RawInfo.member, info.MaxMember);
        BadgeSprite.spriteName = info.BadgeName;
        SetSummary(info.RawInfo.summary);
        UpdateLog(logs);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetSummary(string summary)
    {
        // A null summary is shown as an empty string.
        SummaryInput.value = summary ?? string.Empty;
    }

    public void UpdateLog(List<GuildPost> logs)
    {
        List<string> texts = new List<string>();
        foreach (GuildPost log in logs)
        {
            // Each row reads month-day hour:minute, then the post's content.
            texts.Add(string.Format("{0:MM-dd HH:mm} {1}", log.t, log.content));
        }
        UILabelRows.Show(LogPrefab, LogGrid, m_LogRows, texts, null);
    }

    public void OnSummarySubmit()
    {
        // Sends the input's text as it stands, without trimming.
        Messenger<MsgSociaty>.Broadcast<string>(MsgSociaty.AdjustSummary, SummaryInput.value);
    }

    public void OnClickDisband()
    {
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.DisbandSociaty);
    }

    public void OnClickQuit()
    {
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.QuitSociaty);
    }
}

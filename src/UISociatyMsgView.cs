/*
 * Shows the guild message board as one label row per message, and sends new messages through the
 * MsgSociaty messenger.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The guild's message board and the box to write on it.
/// </summary>
public class UISociatyMsgView : MonoBehaviour
{
    public UIInput MsgInput;
    public UILabel MsgPrefab;
    public UIGrid MsgGrid;
    private List<UILabel> m_Rows = new List<UILabel>();

    public void Show(List<GuildMessage> messages)
    {
        gameObject.SetActive(true);
        List<string> texts = new List<string>();
        foreach (GuildMessage msg in messages)
        {
            // Each row reads month-day hour:minute, then the sender's name, a colon and the
            // message.
            texts.Add(string.Format("{0:MM-dd HH:mm} {1}: {2}", msg.t, msg.name, msg.message));
        }
        UILabelRows.Show(MsgPrefab, MsgGrid, m_Rows, texts, null);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickSend()
    {
        // Surrounding spaces are trimmed. An empty or all-space message is dropped, and the input
        // keeps its text.
        string msg = MsgInput.value.Trim();
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        // The box is cleared before the broadcast.
        MsgInput.value = string.Empty;
        Messenger<MsgSociaty>.Broadcast<string>(MsgSociaty.SendMsg, msg);
    }
}

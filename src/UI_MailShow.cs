/*
 * A list row for one mail summary. ShowDetailMail fills the row and keeps the mail, and a click
 * passes that mail to ShowMailHandler.
 */
using Protocols;
using System;
using UnityEngine;

public class UI_MailShow : NetworkBehaviour
{
    private const int MAIL_TITLE_LENGTH = 12;
    private const int MAIL_SENDER_LENGTH = 7;

    #region Field

    public UILabel Name;
    public UISprite Icon;
    public UILabel Time;
    public UILabel Title;
    public UILabel Remainder;

    private MailBriefBody mailInfo;

    public Action<MailBriefBody> ShowMailHandler;
    #endregion

    #region Function

    public void ShowDetailMail(MailBriefBody mail)
    {
        mailInfo = mail;
        // Titles over 12 characters are cut to their first 12, and sender names over 7 to their
        // first 7, with no ellipsis.
        if (mail.mailTitle.Length > MAIL_TITLE_LENGTH)
        {
            Title.text = mail.mailTitle.Substring(0, MAIL_TITLE_LENGTH);
        }
        else
        {
            Title.text = mail.mailTitle;
        }
        if (mail.senderName.Length > MAIL_SENDER_LENGTH)
        {
            Name.text = mail.senderName.Substring(0, MAIL_SENDER_LENGTH);
        }
        else
        {
            Name.text = mail.senderName;
        }
        Time.text = mail.time;

        // validDuration is divided by 24 and rounded up: 25 gives 2 days, and 24 gives 1.
        int days = Mathf.CeilToInt(mail.validDuration / 24f);
        Remainder.SetText(string.Format(GameConstDB.Instance.GetConstByKey("MailRemainder"), days));
    }


    public void OnClickMailDetail()
    {
        // Nothing opens until both ShowDetailMail and the handler have been set. Otherwise the
        // case is only logged.
        if (mailInfo != null && ShowMailHandler != null)
        {
            AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
            ShowMailHandler(mailInfo);
        }
        else
        {
            Logger.Log("Mail details is null");
        }
    }
    #endregion
}

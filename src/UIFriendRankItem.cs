/*
 * A ranking row. On top of the base row fields it shows rank, a crown sprite, and either the
 * player id for the current player or a stamina send control for others. When sending is on
 * cooldown, a one-second timer counts down the label and re-enables the send button at zero. The
 * timer is stopped before each new countdown and when the row is disabled.
 */
using UnityEngine;
using System;

public class UIFriendRankItem : UIFriendItem
{
    [SerializeField]
    private UISpriteNumber rankCtrl;
    [SerializeField]
    private UISprite topMark;
    [SerializeField]
    private UILabel sendCD;
    [SerializeField]
    private GameObject sendStaminaBtn;
    [SerializeField]
    private GameObject sendStaminaParnet;
    [SerializeField]
    private UILabel idLabel;

    /// <summary>
    /// The running cooldown timer, if any. It is replaced on each SetSendCD call.
    /// </summary>
    private Timer.TimerHandler handler;

    /// <summary>
    /// Null info hides the row. The crown sprite name is "huangguan-" followed by the rank, so rank
    /// 2 uses "huangguan-2".
    /// </summary>
    public void Show(FriendNetInfo info)
    {
        if (info == null)
        {
            Logger.LogWarning("UIFriendRankItem.Show:info is null.");
            gameObject.SetActive(false);
            return;
        }

        this.RoleId = info.RawInfo.roleId;
        Show(info.RawInfo);
        gameObject.SetActive(true);
        rankCtrl.ShowNumber(info.Rank.ToString());
        topMark.spriteName = "huangguan-" + info.Rank;
        // The current player's row never offers sending; it shows its own id instead.
        sendStaminaParnet.SetActive(!info.IsCurRole);
        idLabel.SetText(info.PlayerId.ToString());
        idLabel.gameObject.SetActive(info.IsCurRole);

        // The branch only runs for other players, so the current player's send controls are left
        // untouched.
        if (!info.IsCurRole)
        {
            if (info.CanSendStamina)
            {
                SetSendState(true);
            }
            else
            {
                SetSendCD(info.SendCDSpan);
            }
        }
    }

    private void SetSendState(bool canSend)
    {
        sendStaminaBtn.SetActive(canSend);
        sendCD.gameObject.SetActive(!canSend);
    }

    /// <summary>
    /// Shows the countdown label in place of the button and stops any previous timer, so only one
    /// countdown drives the label.
    /// </summary>
    public void SetSendCD(TimeSpan timeCD)
    {
        SetSendState(false);

        StopTimer();
        handler = Timer.RegFixedSchedule(0f, (int)timeCD.TotalSeconds + 1, 1f, () =>
        {
            // Each tick subtracts one second and clamps at zero, which re-enables sending.
            // Example: starting at 3.4s, the ticks show 2.4, 1.4, 0.4, then 0 with the button
            // back.
            timeCD -= TimeSpan.FromSeconds(1);
            if (timeCD <= TimeSpan.Zero)
            {
                timeCD = TimeSpan.Zero;
                SetSendState(true);
            }

            // The first 8 characters of TimeSpan.ToString give "hh:mm:ss", so 2.4s shows
            // "00:00:02".
            sendCD.SetText(timeCD.ToString().Substring(0, 8));
        });
    }

    private void StopTimer()
    {
        if (handler != null)
        {
            handler.RemoveTimer();
        }
    }

    /// <summary>
    /// Clicking an already selected row broadcasts nothing.
    /// </summary>
    public void OnClickItem()
    {
        if (IsSelected)
            return;

        Messenger<MsgFriends>.Broadcast(MsgFriends.ClickRankItem, this);
    }

    public void OnClickSend()
    {
        Messenger<MsgFriends>.Broadcast(MsgFriends.SendStamina, this.RoleId);
    }

    /// <summary>
    /// Stops the countdown so it does not keep updating a hidden row.
    /// </summary>
    void OnDisable()
    {
        StopTimer();
    }
}

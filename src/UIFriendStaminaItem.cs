/*
 * Displays one received stamina gift: the sender's name and a relative time, with a draw button
 * that broadcasts the gift. ShowStaminaTime writes the time text and returns how long to wait
 * before it should change. OnEnable starts RefreshTime, which waits on the interval field and then
 * refreshes the text once.
 */
using Protocols;

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIFriendStaminaItem : MonoBehaviour, IWrapGridItem<Protocols.GiftInfo>
{
    public Protocols.GiftInfo InitData { get; private set; }

    [SerializeField]
    private UILabel playerName;

    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UILabel staminaTime;

    /// <summary>
    /// Sent with the draw broadcast unchanged; it is not read anywhere else here.
    /// </summary>
    public bool Feedback;

    /// <summary>
    /// Starts at 60 s. Afterwards it holds the wait returned by the last refresh, which the next
    /// OnEnable uses.
    /// </summary>
    private WaitForSeconds interval = new WaitForSeconds(60);

    public void Show(Protocols.GiftInfo info)
    {
        InitData = info;

        gameObject.SetActive(true);
        playerName.SetText(info.name);
        ShowStaminaTime();
    }

    public void OnClickDrawBtn()
    {
		Messenger<MsgFriends>.Broadcast<Protocols.GiftInfo, bool>(MsgFriends.DrawStamina, InitData, this.Feedback);
    }

    private WaitForSeconds ShowStaminaTime()
    {
        // With no gift shown, nothing is written and a 60 s wait is returned.
        if (null == InitData)
            return new WaitForSeconds(60);

        DateTime curServerTime = SyncTime.CurServerTime;
        TimeSpan interval = curServerTime - InitData.giftTime;

        string strTime = null;
        WaitForSeconds nextInterval = null;
        if (interval < TimeSpan.FromHours(1))
        {
            // Minutes are clamped to 1..60, so a gift 20 seconds old shows 1 minute. The next
            // refresh comes after 60 s.
            strTime = string.Format(GameConstDB.Instance.GetConstByKey("BeforeMinute"), Mathf.Clamp(interval.Minutes, 1, 60));
            nextInterval = new WaitForSeconds(60);
        }
        else if (interval < TimeSpan.FromDays(1))
        {
            // Hours are clamped to 1..23 and refreshed hourly; older gifts show a date and wait
            // ten days.
            strTime = string.Format(GameConstDB.Instance.GetConstByKey("BeforeHour"), Mathf.Clamp(interval.Hours, 1, 23));
            nextInterval = new WaitForSeconds(3600);
        }
        else
        {
            strTime = InitData.giftTime.ToString("yyyy-MM-dd");
            nextInterval = new WaitForSeconds(10 * 3600 * 24);
        }
        staminaTime.SetText(strTime);

        return nextInterval;
    }

    private IEnumerator RefreshTime()
    {
        // One wait and one refresh per enable. The coroutine does not loop.
        yield return interval;
        interval = ShowStaminaTime();
    }

    private void OnEnable()
    {
        StartCoroutine(RefreshTime());
    }
}

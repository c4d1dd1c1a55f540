/*
 * Shows a friend ranking list, the player's own rank row and a send-all-stamina button, and tracks
 * which list row is selected. Rows are filled through FriendsRankTable's init callback. Selection
 * arrives as ClickRankItem messages, which are heard only while the view is enabled. Deletion and
 * sending are broadcast as MsgFriends messages for other code to act on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIFriendRankView : MonoBehaviour
{
    [SerializeField]
    private UIFriendSelfRank selfRankInfo;

    [SerializeField]
    private FriendsRankTable tableInfo;

    [SerializeField]
    private UIShowTarget showTarget;

    [SerializeField]
    private OtomeButton sendAllBtn;

    private UIFriendRankItem curSelectedItem;

    public void Show(IList<FriendNetInfo> infos, FriendNetInfo selfInfo)
    {
        // The callback is assigned before ShowScrollTable so that rows created by the table are
        // filled from their data; null rows or data are skipped.
        tableInfo.InitCallback = delegate (UIFriendRankItem item, FriendNetInfo info)
        {
            if (null == item || null == info) return;

            item.Show(info);
        };

        gameObject.SetActive(true);
        UI_CommonLogic.ShowScrollTable(tableInfo, infos);
        // update self rank
        selfRankInfo.Show(selfInfo);

        #region 一键赠送体力按钮
        // The button reference is optional; when it is not assigned, this block is skipped.
        if (sendAllBtn)
        {
            // The button is hidden outright when the VIP module is shielded.
            if (SystemShield.CheckMoudleIsShield(GameMoudle.Vip))
            {
                sendAllBtn.gameObject.SetActive(false);
            }
            else
            {
                //需求要改为用vip级别来判断，战斗力的功能还没做，策划把原来的img弃用了
                sendAllBtn.SetSwitchState(selfInfo.RawInfo.vip > 0);
            }
        }
        #endregion
    }

    public void UpdateView(List<FriendNetInfo> infos)
    {
        if (null == infos) return;

        // Refills only rows already cached, up to the shorter of the two counts. Extra infos are
        // ignored, and extra rows keep their old data.
        for (int i = 0, end = Mathf.Min(tableInfo.CachedItemCtrls.Count, infos.Count); i < end; i++)
        {
            tableInfo.CachedItemCtrls[i].Show(infos[i]);
        }

        // Marks the remembered selection again after the refill.
        if (null != curSelectedItem)
        {
            curSelectedItem.IsSelected = true;
        }
    }

    /// <summary>
    /// Unlike Hide, this keeps the current selection.
    /// </summary>
    public void Reshow()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (null != curSelectedItem)
        {
            curSelectedItem.IsSelected = false;
        }

        // Forgetting the selection makes OnClickDelete a no-op until a row is clicked again.
        curSelectedItem = null;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Acts on the first cached row whose RoleId matches. It triggers that row's own click
    /// handling, re-lays out the table and, if requested, scrolls the row into view. If no row
    /// matches, nothing happens.
    /// </summary>
    public void SelectItem(ulong roleId, bool isCenterItem)
    {
        UIFriendRankItem item = null;
        for (int i = 0, end = tableInfo.CachedItemCtrls.Count; i < end; i++)
        {
            item = tableInfo.CachedItemCtrls[i];
            if (null == item) continue;

            if (item.RoleId == roleId)
            {
                item.OnClickItem();
                tableInfo.Reposition();
                if (isCenterItem)
                {
                    showTarget.ShowUiElement(item.transform);
                }
                break;
            }
        }
    }

    public void OnClickDelete()
    {
        if (null == curSelectedItem) return;

        // Only the role id is broadcast; removing the row is left to the listener.
        Messenger<MsgFriends>.Broadcast<ulong>(MsgFriends.RemoveFriend, curSelectedItem.RoleId);
    }

    public void OnClickSendAll()
    {
        // Zero is passed as the role id for the send-to-all case.
        Messenger<MsgFriends>.Broadcast<ulong>(MsgFriends.SendStamina, 0);
    }

    private void OnEnable()
    {
        // Listening is tied to the enabled state, and OnDisable removes the same handler, so a
        // hidden view never reacts to row clicks.
        Messenger<MsgFriends>.Listen<UIFriendRankItem>(MsgFriends.ClickRankItem, OnClickRankItem);
    }

    private void OnDisable()
    {
        Messenger<MsgFriends>.RemoveListener<UIFriendRankItem>(MsgFriends.ClickRankItem, OnClickRankItem);
    }

    private void OnClickRankItem(UIFriendRankItem item)
    {
        // Keeps the selection exclusive by clearing the previous row's highlight first.
        if (null != curSelectedItem)
        {
            curSelectedItem.IsSelected = false;
        }

        curSelectedItem = item;
        item.IsSelected = true;
    }
}

[Serializable]
public class FriendsRankTable : TableShowInfo<UIFriendRankItem, FriendNetInfo>
{
    public FriendsRankTable(UIFriendRankItem itemPrefab, UITable layoutTable, IList<UIFriendRankItem> cachedItemCtrls)
        : base(itemPrefab, layoutTable, cachedItemCtrls) { }

    public FriendsRankTable(UIFriendRankItem itemPrefab, UITable layoutTable, UIScrollView scrollView, IList<UIFriendRankItem> cachedItemCtrls = null)
        : base(itemPrefab, layoutTable, scrollView, cachedItemCtrls) { }

    /// <summary>
    /// The parameterless constructor starts with a null prefab and layout table and an empty cache
    /// list.
    /// </summary>
    public FriendsRankTable() : base(null, null, new List<UIFriendRankItem>()) { }
}

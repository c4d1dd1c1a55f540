/*
 * Runs the add-friend screen, which has two scroll tables: incoming friend applications and
 * recommended players. Show fills both tables through UI_CommonLogic.ShowScrollTable, using
 * per-row init callbacks, and then repositions the layouts. Rows broadcast click messages, and
 * this view listens for them only while enabled. At most one row across both tables is selected;
 * OnClickItem moves the highlight, and Hide or CancelSelect clears it. SelectItem picks a row by
 * role id by triggering that row's own click. FriendApplyTable and FriendRecommendTable bind each
 * table to its row type and FriendNetInfo data.
 */
using UnityEngine;
using System.Collections;
using Protocols;
using System.Collections.Generic;

public class UIFriendAddView : MonoBehaviour
{
    [SerializeField]
    private GameObject ApplymainView;
    [SerializeField]
    private GameObject RecommandmainView;
    [SerializeField]
    private UITable ApplylayoutTable;
    [SerializeField]
    private UITable RecommandlayoutTable;
    [SerializeField]
    private UIShowTarget showTarget;
    [SerializeField]
    private GameObject NoApplyTips;

    [SerializeField]
    private FriendApplyTable applyTable;
    [SerializeField]
    private FriendRecommendTable recommendTable;

    /// <summary>
    /// The one highlighted row across both tables, or null when nothing is selected. Only
    /// OnClickItem sets it; CancelSelect clears it.
    /// </summary>
    private UIFriendItem selectedItem;

    /// <summary>
    /// Both tables are filled before any Reposition call, so the layouts are computed over the rows
    /// just shown.
    /// </summary>
    public void Show(IList<FriendNetInfo> applyList, IList<FriendNetInfo> recommendList)
    {
        gameObject.SetActive(true);
        ApplymainView.SetActive(true);
        RecommandmainView.SetActive(true);

        // An empty apply list shows the no-apply tip in place of rows.
        if (applyList.Count < 1)
        {
            NoApplyTips.SetActive(true);
        }
        else
        {
            NoApplyTips.SetActive(false);
        }

        ShowRecommend(recommendList);
        ShowApply(applyList);
        ApplylayoutTable.Reposition();
        RecommandlayoutTable.Reposition();
        // Only the apply table's scroll view is scrolled back to its start; the recommend table
        // keeps its position.
        applyTable.ScrollView.ResetPosition();
    }

    /// <summary>
    /// Deactivates the screen, then drops the highlight so the next Show starts with nothing
    /// selected.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);

        CancelSelect();
    }
    //申请好友、推荐好友界面主界面index
    public void HideMain()
    {
        // Hides only the two list panels. Unlike Hide, the view object stays active and the
        // selection is kept.
        ApplymainView.SetActive(false);
        RecommandmainView.SetActive(false);
    }

    /// <summary>
    /// Turns off the highlight on the selected row, if any, and forgets it. Safe to call when
    /// nothing is selected.
    /// </summary>
    private void CancelSelect()
    {
        if (null != selectedItem)
        {
            selectedItem.IsSelected = false;
        }
        selectedItem = null;
    }

    /// <summary>
    /// Scans the chosen table's cached rows, skipping null slots, for the first row with this role
    /// id and calls its OnClickItem. For apply rows that broadcasts ClickApplyItem, which this
    /// view's OnClickItem handles only while the view is enabled. No match does nothing.
    /// </summary>
    public void SelectItem(FriendsView view, ulong roleId, bool isCenterItem = false)
    {
        if (view == FriendsView.Apply)
        {
            UIFriendApplyItem item = null;
            for (int i = 0, count = applyTable.CachedItemCtrls.Count; i < count; ++i)
            {
                item = applyTable.CachedItemCtrls[i];
                if (null == item)
                {
                    continue;
                }
                if (item.RoleId == roleId)
                {
                    item.OnClickItem();
                    applyTable.Reposition();
                    // When asked, showTarget brings the matched row into view after the table has
                    // been repositioned.
                    if (isCenterItem)
                    {
                        showTarget.ShowUiElement(item.transform);
                    }
                    break;
                }
            }
        }
        else if (view == FriendsView.Recommend)
        {
            UIFriendSearchItem item = null;
            for (int i = 0, count = recommendTable.CachedItemCtrls.Count; i < count; ++i)
            {
                item = recommendTable.CachedItemCtrls[i];
                if (null == item)
                {
                    continue;
                }
                if (item.RoleId == roleId)
                {
                    item.OnClickItem();
                    recommendTable.Reposition();
                    if (isCenterItem)
                    {
                        showTarget.ShowUiElement(item.transform);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The callback is set before ShowScrollTable so that every row built there gets it. A null row
    /// or null info is skipped; otherwise the row shows the raw FriendInfo.
    /// </summary>
    public void ShowApply(IList<FriendNetInfo> datas)
    {
        applyTable.InitCallback = (item, info) =>
        {
            if (null == item || info == null)
            {
                return;
            }

            item.Show(info.RawInfo);
        };

        UI_CommonLogic.ShowScrollTable(applyTable, datas);
    }

    /// <summary>
    /// Same pattern as ShowApply.
    /// </summary>
    public void ShowRecommend(IList<FriendNetInfo> datas)
    {
        recommendTable.InitCallback = (item, info) =>
        {
            if (null == item || info == null)
            {
                return;
            }

            item.Show(info.RawInfo);
            // Each row initialized here starts with adding enabled, even one that
            // DisableRecommendItem switched off earlier.
            item.EnableAdd = true;
        };

        UI_CommonLogic.ShowScrollTable(recommendTable, datas);
    }

    /// <summary>
    /// Turns off the add option on the first cached recommend row whose role id matches. Unmatched
    /// ids and null slots are ignored.
    /// </summary>
    public void DisableRecommendItem(ulong roleId)
    {
        foreach (var item in recommendTable.CachedItemCtrls)
        {
            if (null == item)
            {
                continue;
            }

            if (item.RoleId == roleId)
            {
                item.EnableAdd = false;
                break;
            }
        }
    }

    /// <summary>
    /// Sends a fresh recommendation request to the server. The displayed list changes only when
    /// Show or ShowRecommend is called again.
    /// </summary>
    public void OnClickRefreshBtn()
    {
        NetworkLogic.SendProto(new FriendsRecommendReq(), true);
    }

    /// <summary>
    /// Both row types' click messages go to the same handler. Registering here and unregistering in
    /// OnDisable limits handling to while the view is active.
    /// </summary>
    void OnEnable()
    {
        Messenger<MsgFriends>.Listen<UIFriendApplyItem>(MsgFriends.ClickApplyItem, OnClickItem);
        Messenger<MsgFriends>.Listen<UIFriendSearchItem>(MsgFriends.ClickSearchItem, OnClickItem);
    }

    void OnDisable()
    {
        Messenger<MsgFriends>.RemoveListener<UIFriendApplyItem>(MsgFriends.ClickApplyItem, OnClickItem);
        Messenger<MsgFriends>.RemoveListener<UIFriendSearchItem>(MsgFriends.ClickSearchItem, OnClickItem);
    }

    /// <summary>
    /// Clears the previous highlight before setting the new one. Clicking the already selected row
    /// leaves it selected. All four tables are repositioned afterwards.
    /// </summary>
    private void OnClickItem(UIFriendItem item)
    {
        if (null != selectedItem)
        {
            selectedItem.IsSelected = false;
        }
        selectedItem = item;
        item.IsSelected = true;
        applyTable.Reposition();
        recommendTable.Reposition();
        ApplylayoutTable.Reposition();
        RecommandlayoutTable.Reposition();
    }
    public void SetNoApplyTipsFalse()
    {
        NoApplyTips.SetActive(false);
    }
}

//申请好友
[System.Serializable]
public class FriendApplyTable : TableShowInfo<UIFriendApplyItem, FriendNetInfo>
{
    public FriendApplyTable(UIFriendApplyItem itemPrefab, UITable layoutTable,
        IList<UIFriendApplyItem> cachedItemCtrls = null)
        : base(itemPrefab, layoutTable, cachedItemCtrls)
    { }
    public FriendApplyTable(UIFriendApplyItem itemPrefab, UITable layoutTable, UIScrollView scrollView,
        IList<UIFriendApplyItem> cachedItemCtrls = null)
        :
        base(itemPrefab, layoutTable, scrollView, cachedItemCtrls)
    {

    }

    /// <summary>
    /// Starts with no prefab or layout table and with an empty, non-null cached row list.
    /// </summary>
    public FriendApplyTable() : base(null, null, new List<UIFriendApplyItem>())
    {
    }

}

//推荐好友
[System.Serializable]
public class FriendRecommendTable : TableShowInfo<UIFriendSearchItem, FriendNetInfo>
{
    public FriendRecommendTable(UIFriendSearchItem itemPrefab, UITable layoutTable,
        IList<UIFriendSearchItem> cachedItemCtrls = null)
        : base(itemPrefab, layoutTable, cachedItemCtrls)
    { }
    public FriendRecommendTable(UIFriendSearchItem itemPrefab, UITable layoutTable, UIScrollView scrollView,
        IList<UIFriendSearchItem> cachedItemCtrls = null)
        :
        base(itemPrefab, layoutTable, scrollView, cachedItemCtrls)
    {

    }


    /// <summary>
    /// Starts with no prefab or layout table and with an empty, non-null cached row list.
    /// </summary>
    public FriendRecommendTable() : base(null, null, new List<UIFriendSearchItem>())
    {

    }
}

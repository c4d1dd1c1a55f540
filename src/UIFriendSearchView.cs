/*
 * Provides friend search: a text field that sends a search request for a numeric id, and one
 * reusable result row with an add button. UIFriendSearchItem broadcasts its add and click actions
 * as MsgFriends messages. UIFriendSearchView creates that row on first use and places it in a
 * layout table.
 */
using Protocols;

using UnityEngine;

public class UIFriendSearchItem : UIFriendItem
{
    [SerializeField]
    private OtomeButton addBtn;

    [SerializeField]
    private UILabel addLabel;

    public bool EnableAdd
    {
        set
        {
            // The add button's look, its clickability and its label text change together:
            // "AddFriend" when adding is possible, "WaitForAdd" otherwise.
            addBtn.SetSwitchState(value);
            addBtn.isEnabled = value;
            addLabel.SetText(GameConstDB.Instance.GetConstByKey(value ? "AddFriend" : "WaitForAdd"));
        }
    }

    public void OnClickAdd()
    {
        Messenger<MsgFriends>.Broadcast<ulong>(MsgFriends.AddFriend, RoleId);
    }

    public void OnClickItem()
    {
        Messenger<MsgFriends>.Broadcast<UIFriendSearchItem>(MsgFriends.ClickSearchItem, this);
    }
}

public class UIFriendSearchView : MonoBehaviour
{
    [SerializeField]
    private UIInput input;

    [SerializeField]
    private UITable layoutTable;

    [SerializeField]
    private UIFriendSearchItem prefab;

    private UIFriendSearchItem resultItem;

    public void ClearInput()
    {
        input.value = string.Empty;
    }

    public void OnClickSearch()
    {
        // Empty or non-numeric input is dropped silently and no request is sent.
        if (string.IsNullOrEmpty(input.value)) return;

        ulong roleId;
        if (ulong.TryParse(input.value, out roleId))
        {
            SearchFriendReq req = new SearchFriendReq();
            // The typed number is converted by Trans2RoleId before it goes into the request.
            req.roleId = FriendsNetDatas.Trans2RoleId(roleId);
            NetworkLogic.SendProto(req, true);
        }
    }

    public bool EnableAddResult
    {
        set
        {
            // Before the first result has been shown there is no row, so the setting is ignored.
            if (null != resultItem)
            {
                resultItem.EnableAdd = value;
            }
        }
    }

    public void ShowSearchResult(FriendInfo info)
    {
        // Only one result row is created; later searches reuse it.
        if (null == resultItem)
        {
            resultItem = Instantiate(prefab) as UIFriendSearchItem;
        }
        if (null == resultItem)
        {
            Logger.LogWarning("[UIFriendSearchView.ShowSearchResult] resultItem is null.");
            return;
        }

        layoutTable.gameObject.SetActive(true);

        // Reparents the row under the table and resets its transform before filling it, so the
        // Reposition call lays it out in place.
        resultItem.transform.parent = layoutTable.transform;
        GlobalFunc.ResetTransform(resultItem.transform);

        resultItem.Show(info);
        layoutTable.Reposition();
        resultItem.gameObject.SetActive(true);
    }

    public void HideSearchResult()
    {
        // Only the table is hidden; the row is kept for the next result.
        layoutTable.gameObject.SetActive(false);
    }

    public void OnClickResultBlock()
    {
        Messenger<MsgFriends>.Broadcast(MsgFriends.ClickSearchResultBlock);
    }

    /// <summary>
    /// Selects the result by running the row's own click broadcast, the same path a tap takes.
    /// </summary>
    public void SelectResult()
    {
        if (null != resultItem)
        {
            resultItem.OnClickItem();
        }
    }
}

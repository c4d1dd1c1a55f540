/*
 * An application row: No and Yes broadcast HandleApply with this row's role id and false or true,
 * and a click broadcasts ClickApplyItem with the row.
 */
using UnityEngine;

public class UIFriendApplyItem : UIFriendItem
{
    public void OnClickNo()
    {
        Messenger<MsgFriends>.Broadcast(MsgFriends.HandleApply, this.RoleId, false);
    }

    public void OnClickYes()
    {
        Messenger<MsgFriends>.Broadcast(MsgFriends.HandleApply, this.RoleId, true);
    }

    public void OnClickItem()
    {
        Messenger<MsgFriends>.Broadcast(MsgFriends.ClickApplyItem, this);
    }
}

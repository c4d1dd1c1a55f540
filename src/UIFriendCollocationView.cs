/*
 * Adds a block click that broadcasts ClickCollocationBlock without arguments.
 */
using UnityEngine;

public class UIFriendCollocationView : UICollocationView
{
    public void OnClickBlock()
    {
        Messenger<MsgFriends>.Broadcast(MsgFriends.ClickCollocationBlock);
    }
}

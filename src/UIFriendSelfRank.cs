/*
 * Fills the player's own ranking row: the base row data, the rank digits, the displayed ID and a
 * crown sprite chosen by rank. The row's vertical position depends on VIP status.
 */
using UnityEngine;

public class UIFriendSelfRank : UIFriendItem
{
    [SerializeField]
    private UISpriteNumber rankCtrl;

    [SerializeField]
    private UISprite topMark;

    [SerializeField]
    private UILabel idLabel;

    [SerializeField]
    private Vector2 posSwitch;

    public void Show(FriendNetInfo info)
    {
        if (null == info)
        {
            Logger.LogWarning("UIFriendSelfRank.Show:info is null.");
            return;
        }

        // The base Show runs first, before IsVIP is read below.
        Show(info.RawInfo);
        gameObject.SetActive(true);
        rankCtrl.ShowNumber(info.Rank.ToString());
        idLabel.SetText(string.Format("ID:{0}", info.PlayerId));
        // The sprite name is built from the rank, so rank 2 gives "huangguan-2".
        topMark.spriteName = "huangguan-" + info.Rank;

        // 调整UI位置
        Vector3 pos = transform.localPosition;
        // posSwitch holds two y positions: x is used for VIPs and y for everyone else.
        pos.y = IsVIP ? posSwitch.x : posSwitch.y;
        transform.localPosition = pos;
    }
}

/*
 * UIFriendDrawGrid binds stamina rows to GiftInfo data in a wrap grid. UIFriendItem is the base
 * row shared by friend lists. It fills name, clothes count, level and VIP number from a
 * FriendInfo, and switches between normal and VIP backgrounds. Its selection and VIP properties
 * show or hide their marker objects as they are set.
 */
using System;
using UnityEngine;
using Protocols;

[System.Serializable]
public class UIFriendDrawGrid : UIWrapGridInfo<UIFriendStaminaItem, Protocols.GiftInfo>
{
    public UIFriendDrawGrid() 
        : base(null, null, 5)
    {

    }
}

public class UIFriendItem : MonoBehaviour
{
    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UILabel nickname;
    [SerializeField]
    private UILabel clothNum;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private UISpriteNumber vipLevelCtrl;

    [SerializeField]
    private GameObject normalBg;
    [SerializeField]
    private GameObject normalSelect;
    [SerializeField]
    private GameObject vipBg;
    [SerializeField]
    private GameObject vipSelect;

    protected bool isSelected;
    protected bool isVIP;

    public ulong RoleId { get; protected set; }

    /// <summary>
    /// Sets both the normal and the VIP selection markers together; which one is visible depends on
    /// the active background chosen by IsVIP.
    /// </summary>
    public bool IsSelected 
    { 
        get
        {
            return this.isSelected;
        }

        set
        {
            isSelected = value;
            vipSelect.SetActive(value);
            normalSelect.SetActive(value);
        }
    }

    public bool IsVIP
    {
        get
        {
            return this.isVIP;
        }

        set
        {
            isVIP = value;
            normalBg.SetActive(!isVIP);
            vipBg.SetActive(isVIP);
        }
    }

    /// <summary>
    /// Resets the selection, then fills the fields. Counts above 9999 are capped in the text: 12000
    /// shows "9999+", while 9999 shows "9999". IsVIP is set last, from vip &gt; 0, so vip 0 uses
    /// the normal background.
    /// </summary>
    public virtual void Show(FriendInfo info)
    {
        IsSelected = false;
        this.RoleId = info.roleId;
        nickname.SetText(info.name);
        if (info.clothesCount > 9999)
        {
            clothNum.SetText("9999+");
        }
        else
        {
            clothNum.SetText(info.clothesCount.ToString());
        }
        level.SetText(string.Format("Lv.{0}", info.level));
        gameObject.SetActive(true);
        if (null != vipLevelCtrl)
        {
            vipLevelCtrl.ShowNumber(info.vip.ToString());
        }

        IsVIP = info.vip > 0;
    }
}

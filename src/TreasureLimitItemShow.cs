/*
 * Shows one limited-reward item's name and icon from ItemDB, plus a marker for ownership.
 */
using UnityEngine;

public class TreasureLimitItemShow : MonoBehaviour
{
    /// <summary>
    /// 显示名称
    /// </summary>
    [SerializeField]
    private UILabel itemName;

    /// <summary>
    /// 显示图标
    /// </summary>
    [SerializeField]
    private UISprite itemIcon;

    /// <summary>
    /// 显示拥有形象
    /// </summary>
    [SerializeField]
    private GameObject HaveIcon;

    /// <summary>
    /// 显示方法
    /// </summary>
    /// <param name="itmeId">对应物品ID</param>
    public void Show(int itmeId)
    {
        ItemData data = ItemDB.Instance.GetItemById(itmeId);
        // An unknown id changes nothing, so the previous item's name and icon stay visible. Each
        // UI part is optional and is skipped when unassigned.
        if (data != null)
        {
            if (itemName != null)
            {
                itemName.text = data.name;
            }
            if (itemIcon != null)
            {
                itemIcon.atlas = data.atlas;
                itemIcon.spriteName = data.icoName;
            }
            if (HaveIcon != null)
            {
                // The marker shows unless GlobalFunc.ItemIsLost reports true for this id.
                if (GlobalFunc.ItemIsLost(itmeId))
                {
                    HaveIcon.SetActive(false);
                }
                else
                {
                    HaveIcon.SetActive(true);
                }
            }
        }
    }
}

/*
 * Shows one suit item's icon with either a lock or the owned count, and opens the item's details
 * on request.
 */
using UnityEngine;
using Protocols;
public class RandomGiftBagSuitItem : MonoBehaviour
{
    public UISprite UiIcon;
    public UILabel UiCount;
    public GameObject LockGo;
    private ItemData curItem;
    #region AS_方法

    public void Show(ItemData item)
    {
        if(item == null)
        {
            return;
        }
        curItem = item;
        gameObject.SetActive(true);
        if(UiIcon)
        {
            UiIcon.atlas = item.atlas;
            UiIcon.spriteName = item.icoName;
        }
        UpdateCount();
    }
    public void UpdateCount()
    {
        // curItem must be set by Show first; a missing package entry or a count of zero shows the
        // lock and hides the count.
        var netItem = GameMainController.Instance.GetPackageNetData.GetItemById(curItem.id);
        if (netItem == null || netItem.Count <= 0)
        {
            LockGo.SetActive(true);
            UiCount.gameObject.SetActive(false);
        }
        else
        {
            LockGo.SetActive(false);
            UiCount.gameObject.SetActive(true);
            UiCount.SetText(string.Format(GameConstDB.Instance.GetConstByKey("HasGotItemNumber"), netItem.Count));
        }
    }
    public void OnShowDes()
    {
        // Uses the item stored by Show.
        DetailController.ShowItemDetail(curItem.id);
    }
    #endregion
}

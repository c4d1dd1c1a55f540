/*
 * Shows one cloth slot. Show looks up the item and displays its icon and the count the player
 * owns. The Black overlay appears when that count is zero. SetPickState shows or hides the Pick
 * marker, which other code reads to learn which slot is selected. A click on the slot opens the
 * item's detail view.
 */
using UnityEngine;

public class UIManufactureClothShow : MonoBehaviour {

    public UISprite Icon;
    public UILabel Number;
    public GameObject Black;
    public GameObject Pick;

    bool isAmple;
    public bool IsAmple
    {
        get
        {
            return isAmple;
        }
    }

    public int ItemNumber=0;

    ItemData mData;
    public ItemData MData
    {
        get
        {
            return mData;
        }
    }

    /// <summary>
    /// When the item id is unknown, the error is logged and the slot keeps whatever it showed
    /// before.
    /// </summary>
    public void Show(int itemID)
    {
        ItemData item = ItemDB.Instance.GetItemById(itemID);

        if (item != null)
        {
            mData = item;

            Icon.atlas = item.atlas;
            Icon.spriteName = item.icoName;

            Item packageItem = GameMainController.Instance.GetPackageNetData.GetItemById(item.id);

            if (packageItem != null)
            {
                ItemNumber = packageItem.Count;
                Number.text = Number.text = string.Format("{0}",packageItem.Count);
                // Any owned count above zero makes the slot sufficient. The Black overlay is shown
                // exactly when it is not.
                isAmple = (packageItem.Count > 0);

                Black.SetActive(!isAmple);
            }
            else
            {
                ItemNumber = 0;
                Number.text = Number.text = string.Format("{0}", 0);
                isAmple = false;
                Black.SetActive(!isAmple);
            }
        }
        else
        {
            Logger.LogError(string.Format("not found Item id is {0}", itemID));
        }

    }

    public void SetPickState(bool isPick)
    {
        if(Pick)
        {
            Pick.SetActive(isPick);
        }
    }

    public void OnClickSource()
    {
        if(mData != null)
        {
            // The single "true" argument is passed to the detail view. The material slot passes
            // the same value plus the missing count.
            DetailController.ShowItemDetail(mData.id, new string[] { "true" });
        }
    }
}

/*
 * Displays one map award item: its name, its icon, an S-level marker and how many the player owns.
 * The owned count starts from the package data and is refreshed by bag update events for the same
 * item id.
 */
using UnityEngine;

public class UI_MapItem : MonoBehaviour
{
    /// <summary>
    /// Owned counts above this are not printed as a number; the configured ItemOwnMaxCount text is
    /// shown instead.
    /// </summary>
    private const int MaxCount = 999;

    [SerializeField]
    private UILabel ItemName;
    [SerializeField]
    private UILabel ownCount;
    [SerializeField]
    private UISprite itemIcon;
    [SerializeField]
    private GameObject isSCanGet;

    private int curItemId;

    public void OnBagItemUpdate(EventBagItemUpdateInfo info)
    {
        // Example: 1200 owned shows the max-count text, while 999 still shows "999".
        if (curItemId == info.ItemId)
            ownCount.text = string.Format(GameConstDB.Instance.GetConstByKey("HasGotItemNumber"), info.ItemCount > MaxCount ? GameConstDB.Instance.GetConstByKey("ItemOwnMaxCount") : info.ItemCount.ToString());
    }

    public void InitItemInfo(MapAwardItemData mapAwardItemdata)
    {
        // The id is stored before the lookup, so bag updates keep matching it even when the item
        // is hidden.
        curItemId = mapAwardItemdata.ItemId;

        ItemData item = ItemDB.Instance.GetItemById(mapAwardItemdata.ItemId);

        if (item == null)
        {
            gameObject.SetActive(false);
            return;
        }

        InitOwnInfo();

        if (item != null)
        {
            InitInfo(item, mapAwardItemdata.IsSLevel);
            // Only the consume item of the first suit exchange entry shows its award count, as
            // "name x count".
            int itemNumberId = ActivitySuitExchangeDB.Instance.SuitExchangeDataList[0].ConsumeItemId;
            if (itemNumberId == mapAwardItemdata.ItemId)
            {
                ItemName.text = string.Format("{0} x {1}", item.name, mapAwardItemdata.GetCount);
                return;
            }
            ItemName.text = item.name;
        }
    }

    private void InitOwnInfo()
    {
        Item ownItem = GameMainController.Instance.GetPackageNetData.GetItemById(curItemId);
        // A missing package entry is shown as zero owned.
        int ownCount = 0;
        if (ownItem != null)
            ownCount = ownItem.Count;

        this.ownCount.text = string.Format(GameConstDB.Instance.GetConstByKey("HasGotItemNumber"), ownCount > MaxCount ? GameConstDB.Instance.GetConstByKey("ItemOwnMaxCount") : ownCount.ToString());
    }

    private void InitInfo(ItemData itemData, bool isSlevel)
    {
        if (itemData == null)
            return;

        itemIcon.atlas = itemData.atlas;
        itemIcon.spriteName = itemData.icoName;
        isSCanGet.SetActive(isSlevel);
        // Turns the object back on, since InitItemInfo may have hidden it for a missing item
        // earlier.
        gameObject.SetActive(true);
    }
}

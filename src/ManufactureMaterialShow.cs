/*
 * Shows one required material as an icon, a name and a held/needed count. A click opens the item
 * detail with how many are still lacking.
 */
using UnityEngine;

public class ManufactureMaterialShow : MonoBehaviour
{

    public UISprite Icon;
    public UILabel Name;
    public UILabel Count;
    public GameObject Enough;

    private ItemData mData;
    private int lackCount;

    private void Clear()
    {
        if (Icon && Name && Count)
        {
            Icon.spriteName = string.Empty;
            Name.text = Count.text = string.Empty;
        }
    }

    public void ShowMaterial(int itemId, int needCount, bool isCloth)
    {
        Clear();
        ItemData data = ItemDB.Instance.GetItemById(itemId);

        // An unknown id leaves the object's active state and mData as an earlier call set them.
        if (data != null)
        {
            mData = data;

            if (Icon)
            {
                Icon.atlas = data.atlas;

                Icon.spriteName = data.icoName;
            }

            // Cloth materials get no name; Clear has already emptied the label.
            if (!isCloth && Name)
            {
                Name.text = data.name;
            }

            if (Count)
            {
                Item item = GameMainController.Instance.GetPackageNetData.GetItemById(itemId);
                int cur = item != null ? item.Count : 0;

                Count.text = cur + "/" + needCount;

                if (Enough)
                {
                    // Enough is active when the held count meets or exceeds the needed count.
                    Enough.SetActive(cur < needCount == false);
                }
                // Needing 5 and holding 2 gives 3. Holding 7 still gives 1, so the detail always
                // receives at least 1.
                lackCount = Mathf.Max(1, needCount - cur);
            }
            gameObject.SetActive(true);
        }
    }

    public void OnMaterilaClick()
    {
        if (mData != null)
        {
            DetailController.ShowItemDetail(mData.id, new string[]{"true", lackCount.ToString()});
        }
    }
}

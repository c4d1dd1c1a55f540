/*
 * Shows one recipe material slot. The slot displays the owned count against the needed count, and
 * a marker appears when the owned count is enough. Show also records how many are still missing,
 * and a click passes that number to the detail view.
 */
using UnityEngine;
using Protocols;

public class UIManufactureMaterialShow : MonoBehaviour {

    public UISprite Icon;
    public UILabel Name;
    public UILabel Number;
    public GameObject Ample;

    public bool isAmple;

    ItemData mData;

    int needCount;

    public void Show(MaterialEntry material)
    {
        ItemData item = ItemDB.Instance.GetItemById(material.ItemId);
        
        if(item != null)
        {
            mData = item;

            Icon.atlas = item.atlas;
            Icon.spriteName = item.icoName;
            Name.text = item.name;

            Item packageItem = GameMainController.Instance.GetPackageNetData.GetItemById(item.id);

            if (packageItem != null)
            {
                // For example, owning 3 of 5 shows "3/5", hides the marker, sets isAmple to false
                // and records 2 as missing. Owning 7 of 5 records 0 missing, because of the Max.
                Number.text = string.Format("{0}/{1}", packageItem.Count, material.Count);
                Ample.SetActive((packageItem.Count >= material.Count));
                isAmple = (packageItem.Count >= material.Count);
                needCount = Mathf.Max(0, material.Count - packageItem.Count);
            }
            else
            {
                // When the material is not in the package, the whole required count is missing.
                Number.text = string.Format("{0}/{1}", 0, material.Count);
                Ample.SetActive(false);
                isAmple = false;
                needCount = material.Count;
            }
        }
        else
        {
            // When the item id is unknown, the error is logged and the earlier display and isAmple
            // value stay as they were.
            Logger.LogError(string.Format("not found Item id is {0}", material.ItemId));
        }
    }

    public void OnMaterilaClick()
    {
        if(mData != null)
        {
            DetailController.ShowItemDetail(mData.id, new string[] { "true",needCount.ToString() });
        }
    }
}

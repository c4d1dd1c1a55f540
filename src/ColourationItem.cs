/*
 * Shows a coloration item cell whose marks reflect ownership of the product and its two materials.
 * Show hides the selection mark and passes a null item, so data is looked up by the item id. When
 * all three are owned, AllOwned is shown; when some are owned, neither mark is shown; and when
 * none are, Locked is shown. Unknown coloration data logs an error and shows Locked. The base
 * class updates its own marks afterwards.
 */
using UnityEngine;

public class ColourationItem : ManufactureItem
{
    public GameObject AllOwned;

    public override void Show(ItemData itemData, System.Action<ManufactureItem> onClick)
    {
        base.Show(itemData, onClick);
        if (Selected)
        {
            Selected.SetActive(false);
        }

        UpdateItemSign(null, itemData.id);
    }

    public override void UpdateItemSign(Item item, int itemId)
    {
        ColorationData colorationData;
        if (item != null)
        {
            colorationData = ManufactureColorationDB.Instance.GetDataByID(item.Id);
        }
        else
        {
            colorationData = ManufactureColorationDB.Instance.GetDataByID(itemId);
        }

        if (colorationData != null)
        {
            Item product = GameMainController.Instance.GetPackageNetData.GetItemById(colorationData.ProductId);
            Item Material1 = GameMainController.Instance.GetPackageNetData.GetItemById(colorationData.Material1Id);
            Item Material2 = GameMainController.Instance.GetPackageNetData.GetItemById(colorationData.Material2Id);

            if(product != null && Material1 != null && Material2 != null)
            {
                AllOwned.SetActive(true);
                Locked.SetActive(false);
            }
            else if(product != null || Material1 != null || Material2 != null)
            {
                AllOwned.SetActive(false);
                Locked.SetActive(false);
            }
            else
            {
                AllOwned.SetActive(false);
                Locked.SetActive(true);
            }
        }
        else
        {
            Logger.LogError(string.Format("not found coloration data for id = {0}", item != null ? item.Id : itemId));
            Locked.SetActive(true);
            AllOwned.SetActive(false);
        }
        base.UpdateItemSign(item, itemId);
    }
}

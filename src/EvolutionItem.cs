/*
 * Shows an evolution item cell. Show clears AllOwned, hides the count, and fetches the owned item
 * from package data before updating marks. UpdateItemSign lets the base class set its marks first,
 * then adjusts them. An unowned item is locked unless either predecessor is owned, and an owned
 * item shows AllOwned when both predecessors are owned.
 */
using UnityEngine;

public class EvolutionItem : ManufactureItem
{
    public GameObject AllOwned;
    public GameObject CountObj;

    public override void Show(ItemData itemData, System.Action<ManufactureItem> onClick)
    {
        AllOwned.SetActive(false);

        base.Show(itemData, onClick);
        if(CountObj)
        {
            CountObj.SetActive(false);
        }

        Item item = GameMainController.Instance.GetPackageNetData.GetItemById(itemData.id);
        UpdateItemSign(item, itemData.id);
    }

    public override void UpdateItemSign(Item item, int itemId)
    {
        base.UpdateItemSign(item, itemId);
        if (item == null)
        {
            EvolutionData evolutionData = ManufactureEvolutionDB.Instance.GetEvolutionDataById(itemId);
            if (evolutionData != null)
            {
                if (!GlobalFunc.OwnItem(evolutionData.EvolveItem1) && !GlobalFunc.OwnItem(evolutionData.EvolveItem2))
                {
                    Locked.SetActive(true);
                }
                else
                {
                    Locked.SetActive(false);
                }
            }
        }
        else
        {
            EvolutionData evolutionData = ManufactureEvolutionDB.Instance.GetEvolutionDataById(item.Id);
            if (evolutionData != null && AllOwned)
            {
                if (GlobalFunc.OwnItem(evolutionData.EvolveItem1) && GlobalFunc.OwnItem(evolutionData.EvolveItem2))
                {
                    AllOwned.SetActive(true);
                }
                else
                {
                    AllOwned.SetActive(false);
                }
            }
        }
    }

    public static bool IsItemLocked(int itemId)
    {
        // Returns true when the item itself is owned, or else when either of its two predecessors
        // is owned. It returns false when neither is owned or the item has no evolution data.
        if(GlobalFunc.OwnItem(itemId))
        {
            return true;
        }

        EvolutionData evolutionData = ManufactureEvolutionDB.Instance.GetEvolutionDataById(itemId);
        if(evolutionData != null)
        {
            return GlobalFunc.OwnItem(evolutionData.EvolveItem1) || GlobalFunc.OwnItem(evolutionData.EvolveItem2);
        }
        return false;
    }
}
